/*
 * Internal enumeration of the mouse interaction modes a chart can be in.
 */
namespace TORLAFEN.Chart.Details
{
    internal enum MouseOperation
    {
        Standard,
        Selection,
        DragChart,
        ResizeArea,
        DragDrawing,
        BeginPlacement
    }
}
