namespace TORLAFEN.UI.View
{
    public delegate void SimpleDelegate();
}
