using TORLAFEN.Chart.DrawingTools;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// The chart's drawings (auto annotations left out): edit the properties of one, or remove it.
	/// </summary>
	internal class DrawingObjectListForm : ListForm
	{
		private DrawingObjectListForm(ChartControl chart) : base("Drawing Tools", "Drawing", "Time", "Price")
		{
			// Auto annotations are not listed, so they cannot be removed or edited here.
			foreach (DrawingObject drawing in chart.CurrentProfile.DrawingObjects)
				if (!drawing.AutoAnnotation)
					List.Items.Add(new DrawingListViewItem(drawing));
			AddButton("Remove", (s, e) =>
			{
				DrawingListViewItem item = Selected as DrawingListViewItem;
				if (item != null)
				{
					// Removed through the drawing's own Owner, then redrawn so it disappears from
					// the chart.
					item.DrawingObject.Owner.DrawingObjects.Remove(item.DrawingObject);
					item.Remove();
					chart.InvalidateAll();
				}
			});
			AddButton("Properties", (s, e) =>
			{
				DrawingListViewItem item = Selected as DrawingListViewItem;
				// The chart is redrawn only when the property dialog reports a change.
				if (item != null && PropertyDialog.EditDrawingObject(item.DrawingObject))
					chart.InvalidateAll();
			});
		}

		public static void Execute(ChartControl chart)
		{
			using (DrawingObjectListForm form = new DrawingObjectListForm(chart))
				form.ShowDialog(chart.FindForm());
		}
	}
}
