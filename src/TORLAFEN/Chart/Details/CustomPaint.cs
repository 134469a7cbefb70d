/*
 * Handler signature that receives a sender and CustomPaintArgs, with no return value.
 */
namespace TORLAFEN.Chart.Details
{
    public delegate void CustomPaintEvent (object sender, CustomPaintArgs e);
}
