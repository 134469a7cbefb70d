/*
 * Handler signature that receives a sender and ToolTipEventArgs, with no return value.
 */
namespace TORLAFEN.Chart.Details
{
    public delegate void GetToolTipTextDelegate(object sender, ToolTipEventArgs e);
}
