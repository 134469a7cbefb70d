namespace TORLAFEN.UI
{
	public delegate void SimpleDelegate();
}
