/*
 * Handler signature for error events carrying topic, item and data strings.
 */
namespace TORLAFEN.DDE
{
    public delegate void ErrorEventHandler(object sender, string Topic, string Item, string Data);
}
