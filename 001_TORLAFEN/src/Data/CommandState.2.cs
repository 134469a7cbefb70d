namespace TORLAFEN.Data
{
}
