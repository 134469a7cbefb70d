using System;
using System.Drawing;
using System.IO;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Alerts;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.UI.Storage;
using System.Windows.Forms;
using Xunit;

namespace TORLAFEN.Tests
{
	public class DrawingToolTests
	{
		[Fact]
		public void DrawingToolAndAlertSurviveProfileStorageRoundTrip()
		{
			var profile = new ChartProfile { Name = "Levels" };
			var area = profile.Areas.CreateNew(AreaScale.Price);
			var line = new HorizontalLine { Text = "support", TextMode = LineTextMode.CustomText };
			line.Corner1.X = new DateTime(2024, 3, 1);
			line.Corner2.X = new DateTime(2024, 3, 8);
			line.Value = 101.25;
			area.DrawingObjects.Add(line);
			var alert = new Alert(profile.Alerts) { Message = "above the level", Lifetime = AlertLifetime.Once };
			alert.Expression.Left = "Close";
			alert.Expression.Sign = ">";
			alert.Expression.Right = "101.25";
			profile.Alerts.Add(alert);

			var storage = new ProfileStorage();
			storage.Save(profile);
			var xml = new StringWriter();
			Serializer.Serialize(xml, storage);
			var loaded = Serializer.Deserialize<ProfileStorage>(new StringReader(xml.ToString())).Find("Levels");

			var drawn = Assert.IsType<HorizontalLine>(Assert.Single(loaded.DrawingObjects));
			Assert.Equal(line.ID, drawn.ID);
			Assert.Equal("support", drawn.Text);
			Assert.Equal(LineTextMode.CustomText, drawn.TextMode);
			Assert.Equal(new DateTime(2024, 3, 1), drawn.Corner1.X);
			Assert.Equal(new DateTime(2024, 3, 8), drawn.Corner2.X);
			Assert.Equal(101.25, drawn.Corner2.Y);
			var stored = Assert.Single(loaded.Alerts.List);
			Assert.Equal("above the level", stored.Message);
			Assert.Equal(AlertLifetime.Once, stored.Lifetime);
			Assert.Equal("Close > 101.25", stored.Expression.Text);
		}

		[Fact]
		public void AlertFiresWhenSeriesCrossesItsLevel()
		{
			var profile = new ChartProfile();
			var series = new HistoryTimeSeries();
			profile.Areas.CreateNew(AreaScale.Price).Add(series);
			series.ContractInfo = new MadeContract();
			var start = new DateTime(2024, 3, 1);
			var bars = new BarList();
			foreach (var close in new[] { 98.0, 99.0, 99.5 })
				bars.Add(new Bar(start.AddDays(bars.Count), close, 100));
			bool processed = false;
			series.HistoryChanged(bars, DataChangedMode.Insert, ref processed);

			var alert = new Alert(profile.Alerts) { Timeout = 0, TradeAction = AlertTradeAction.Cancel };
			alert.Expression.Left = "Close";
			alert.Expression.Sign = ">";
			alert.Expression.Right = "100";
			profile.Alerts.Add(alert);

			profile.Alerts.Check(profile, delegate { });
			Assert.Equal(0, alert.Iterations);

			series.HistoryChanged(new BarList { new Bar(start.AddDays(3), 100.5, 100) }, DataChangedMode.AddTrail, ref processed);
			profile.Alerts.Check(profile, delegate { });
			Assert.Equal(1, alert.Iterations);
		}

		[Fact]
		public void ARayFromOffTheAreaIsDrawnAcrossItWhereItPoints()
		{
			using (var form = new Form { Size = new Size(800, 600) })
			{
				var panel = new SimpleChartPanel { Dock = DockStyle.Fill };
				panel.Profile = ChartProfile.Default();
				form.Controls.Add(panel);
				form.Show();
				var area = panel.chart.Areas[0];
				Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return area.PhisicalHeight > 50; }), "the chart is not laid out");
				var ray = new Line { Owner = area };
				float width = panel.chart.WorkingArea.Width;
				foreach (var pointsLeft in new[] { false, true })
					using (var bitmap = new Bitmap((int)width, (int)area.PhisicalHeight))
					using (var g = Graphics.FromImage(bitmap))
					{
						// As a horizontal ray is drawn: from its start, one pixel towards where it points.
						float start = pointsLeft ? 2 * width : -width;
						ray.Draw(g, Pens.Red, new PointF(start, 20), new PointF(start + (pointsLeft ? -1 : 1), 20), LineMode.Ray);
						Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(1, 20).ToArgb());
						Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel((int)width - 2, 20).ToArgb());
					}
				form.Controls.Remove(panel);
			}
		}
	}
}
