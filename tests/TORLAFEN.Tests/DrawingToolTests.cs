/*
 * Checks chart drawing objects and chart alerts with the program's own storage, alert and drawing
 * code. The first test saves a profile holding one horizontal line and one alert into profile
 * storage, writes that storage to XML text and reads it back. The second feeds bars to a history
 * series and counts alert iterations before and after a bar closes above the level. The third lays
 * out a chart panel in a shown form, pumping messages until it has a size and a price axis, and
 * reads what a ray draws into a bitmap.
 */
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
			// The loaded storage is searched by this name, so Find("Levels") only succeeds if the
			// name survives the round trip.
			var profile = new ChartProfile { Name = "Levels" };
			var area = profile.Areas.CreateNew(AreaScale.Price);
			var line = new HorizontalLine { Text = "support", TextMode = LineTextMode.CustomText };
			line.Corner1.X = new DateTime(2024, 3, 1);
			line.Corner2.X = new DateTime(2024, 3, 8);
			// Value is the line's price; after loading it is checked as Corner2.Y, so the price
			// has to come back in the second corner.
			line.Value = 101.25;
			area.DrawingObjects.Add(line);
			var alert = new Alert(profile.Alerts) { Message = "above the level", Lifetime = AlertLifetime.Once };
			alert.Expression.Left = "Close";
			alert.Expression.Sign = ">";
			alert.Expression.Right = "101.25";
			profile.Alerts.Add(alert);

			// The whole storage goes through the serializer, not the profile alone, and the
			// profile is then read back through the storage's lookup by name.
			var storage = new ProfileStorage();
			storage.Save(profile);
			var xml = new StringWriter();
			Serializer.Serialize(xml, storage);
			var loaded = Serializer.Deserialize<ProfileStorage>(new StringReader(xml.ToString())).Find("Levels");

			var drawn = Assert.IsType<HorizontalLine>(Assert.Single(loaded.DrawingObjects));
			// The ID is compared as well as the line's look, so anything that refers to the
			// drawing by its ID still finds it after a load.
			Assert.Equal(line.ID, drawn.ID);
			Assert.Equal("support", drawn.Text);
			Assert.Equal(LineTextMode.CustomText, drawn.TextMode);
			Assert.Equal(new DateTime(2024, 3, 1), drawn.Corner1.X);
			Assert.Equal(new DateTime(2024, 3, 8), drawn.Corner2.X);
			Assert.Equal(101.25, drawn.Corner2.Y);
			var stored = Assert.Single(loaded.Alerts.List);
			Assert.Equal("above the level", stored.Message);
			Assert.Equal(AlertLifetime.Once, stored.Lifetime);
			// The expression's three parts are read back joined by single spaces: "Close", ">" and
			// "101.25" give "Close > 101.25".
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
			// The day offset is the list's count before each add, so the bars fall on consecutive
			// days; all three closes (98, 99, 99.5) stay under the alert's level of 100.
			foreach (var close in new[] { 98.0, 99.0, 99.5 })
				bars.Add(new Bar(start.AddDays(bars.Count), close, 100));
			bool processed = false;
			series.HistoryChanged(bars, DataChangedMode.Insert, ref processed);

			var alert = new Alert(profile.Alerts) { Timeout = 0, TradeAction = AlertTradeAction.Cancel };
			alert.Expression.Left = "Close";
			alert.Expression.Sign = ">";
			alert.Expression.Right = "100";
			profile.Alerts.Add(alert);

			// With no close above 100 yet, checking the alerts leaves the iteration count at zero.
			profile.Alerts.Check(profile, delegate { });
			Assert.Equal(0, alert.Iterations);

			// AddTrail appends a fourth bar one day after the last, closing at 100.5, the first
			// close above 100; the next check counts exactly one iteration.
			series.HistoryChanged(new BarList { new Bar(start.AddDays(3), 100.5, 100) }, DataChangedMode.AddTrail, ref processed);
			profile.Alerts.Check(profile, delegate { });
			Assert.Equal(1, alert.Iterations);
		}

		[Fact]
		public void ARayIsDrawnWhereItPointsWithItsLabelAtItsStart()
		{
			using (var form = new Form { Size = new Size(800, 600) })
			{
				var panel = new SimpleChartPanel { Dock = DockStyle.Fill };
				panel.Profile = ChartProfile.Default();
				form.Controls.Add(panel);
				form.Show();
				var area = panel.chart.Areas[0];
				// Drawing needs a laid-out chart, so the test pumps messages until the area is
				// over 50 pixels high.
				Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return area.PhisicalHeight > 50; }), "the chart is not laid out");
				var ray = new Line { Owner = area };
				float width = panel.chart.WorkingArea.Width;
				foreach (var pointsLeft in new[] { false, true })
					using (var bitmap = new Bitmap((int)width, (int)area.PhisicalHeight))
					using (var g = Graphics.FromImage(bitmap))
					{
						// As a horizontal ray is drawn: from its start, one pixel towards where it points.
						float start = pointsLeft ? 2 * width : -width;
						// Both starts lie outside the bitmap: with a working width of 780, a
						// left-pointing ray starts at 1560 and a right-pointing one at -780. The
						// segment given is one pixel long, so red at one pixel from each edge on
						// row 20 shows the ray was carried across the whole width in the direction
						// it points.
						ray.Draw(g, Pens.Red, new PointF(start, 20), new PointF(start + (pointsLeft ? -1 : 1), 20), LineMode.Ray);
						Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(1, 20).ToArgb());
						Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel((int)width - 2, 20).ToArgb());
					}

				// A labelled ray with both corners on one bar, the second five bars further on (as one placed right
				// of the last bar keeps them): the ray and its label start at the first corner and run right.
				var series = panel.Profile.MasterSeries;
				series.ContractInfo = new MadeContract();
				var bars = new BarList();
				for (int i = 0; i < 40; i++)
					bars.Add(new Bar(new DateTime(2024, 3, 1).AddMinutes(i), 100 + i % 3, 100));
				bool processed = false;
				series.HistoryChanged(bars, DataChangedMode.Insert, ref processed);
				Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return series.MainSeries.Count == 40; }), "no bars in the chart");
				var level = new HorizontalLine { LineMode = LineMode.Ray, TextMode = LineTextMode.CustomText, Text = "LEVEL", Color = Color.Red, Owner = area };
				// Both corners take the eleventh bar's timestamp; Corner2's offset of 5 then
				// places it five bars further right.
				level.Corner1.X = level.Corner2.X = ((StockPoint)series.MainSeries[10]).Timestamp;
				level.Corner2.Offset = 5;
				level.Value = 101;
				panel.chart.InvalidateAll();
				// The corner's physical Y is NaN until the price axis is computed, so the test
				// waits for a number before drawing.
				Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return !float.IsNaN(level.Corner1.Physical.Y); }), "the price axis is not set");
				using (var bitmap = new Bitmap((int)width, (int)area.PhisicalHeight))
				using (var g = Graphics.FromImage(bitmap))
				{
					// The single-argument Draw is not public, so it is found by reflection and
					// called with the bitmap's graphics.
					typeof(HorizontalLine).GetMethod("Draw", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(Graphics) }, null).Invoke(level, new object[] { g });
					// The label sits above the line: count its red pixels left and right of the ray's start.
					int start = (int)level.Corner1.Physical.X, above = (int)level.Corner1.Physical.Y - 1;
					int labelLeft = 0, labelRight = 0;
					for (int x = 0; x < bitmap.Width; x++)
						for (int y = 0; y < above; y++)
						{
							var c = bitmap.GetPixel(x, y);
							if (c.A > 0 && c.R > 150 && c.G < 100)
							{
								if (x < start) labelLeft++; else labelRight++;
							}
						}
					// No label pixel left of the ray's start and at least one right of it means
					// the label begins at the first corner and runs right.
					Assert.Equal(0, labelLeft);
					Assert.True(labelRight > 0, "no label");
				}
				form.Controls.Remove(panel);
			}
		}
	}
}
