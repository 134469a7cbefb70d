/*
 * Wires the chart panel's toolbar and menu actions to the chart. It covers choosing and placing
 * drawing tools, printing, image, XML and profile export, the data box, alerts, zoom, data import,
 * dropping indicators from the tree, and the countdown caption in the header. Each drawing action
 * carries the DrawingObject type it places in its Tag. InitializeDrawingTools sets these tags, and
 * SelectDrawingTool reads them to build an object and start placement. Most other handlers toggle
 * a Profile flag or call into the chart. The countdown timer rewrites m_timeCaption on each tick
 * and refreshes the header only when the text changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Alerts;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.Chart.Expressions;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using Action = TORLAFEN.UI.Actions.Action;
namespace TORLAFEN.Chart {
	public partial class SimpleChartPanel: BasePanel {
		#region Methods
		#region Initializaion
		/// <summary>
		/// Tags must be set before the first click, because SelectDrawingTool reads the type to
		/// create from Tag; an action whose Tag stays null only changes which action is checked.
		/// </summary>
		private void InitializeDrawingTools( ) {
			actCallout.Tag = typeof( Callout );
			actLine.Tag = typeof( Line );
			actTrend.Tag = typeof( Trend );
			actText.Tag = typeof( CAText );
			actHorizontal.Tag = typeof( HorizontalLine );
			actVerticalLine.Tag = typeof( VerticalLine );
			actArrow.Tag = typeof( Arrow );
			actFiboArcs.Tag = typeof( FibonacciArcs );
			actFiboRetracements.Tag = typeof( FibonacciRetracements );
			actFiboFans.Tag = typeof( FibonacciFans );
			actFiboExtension.Tag = typeof( FibonacciExtension );
			actGannLine.Tag = typeof( GannLine );
			actGannFans.Tag = typeof( GannFans );
			actAndrewPitchfork.Tag = typeof( AndrewPitchfork );
			// Every action in groupDrawing shares one click handler, so a new tool only needs a
			// Type tag and membership in the group.
			foreach ( Action Action in groupDrawing.Actions ) {
				Action.Click += new EventHandler( actDrawingTool_Click );
			}
			actPointer.Checked = true;
		}
		#endregion

		#region DrawingTools
		/// <summary>
		/// Checks only the given action in the group; a null argument unchecks all of them. When
		/// the action has a tag, the chart's current drawing selection is cleared first. Saved
		/// default properties for the type are then looked up by its class name, and a fresh
		/// instance is built only when none are stored. The object is passed to
		/// chart.BeginPlacement.
		/// </summary>
		protected void SelectDrawingTool( TORLAFEN.UI.Actions.Action Action ) {
			foreach ( Action a in groupDrawing.Actions ) {
				a.Checked = ( a == Action );
			}
			if( Action != null && Action.Tag != null ) {
				chart.SelectedDrawingTool = null;
				// Tag must hold a Type here; the as-cast gives null for anything else, and
				// DrawingType.Name would then throw.
				Type DrawingType = Action.Tag as Type;
				DrawingObject Obj = ChartConfig.Instance.DefaultSeriesProperties.Load( DrawingType.Name );
				if( Obj == null ) {
					// Activator.CreateInstance needs a public parameterless constructor on each
					// tagged type.
					Obj = Activator.CreateInstance( DrawingType ) as DrawingTools.DrawingObject;
				}
				chart.BeginPlacement( Obj );
			}
		}

		private void actDrawingTool_Click( object sender, EventArgs e ) {
			SelectDrawingTool( sender as Action );
		}

		/// <summary>
		/// The chart repaints only when the property dialog returns true.
		/// </summary>
		private void actDTProperties_Click( object sender, EventArgs e ) {
			DrawingTools.DrawingObject dt = chart.SelectedDrawingTool;
			if( Dialogs.PropertyDialog.EditDrawingObject( dt ) ) {
				chart.InvalidateAll( );
			}
		}

		private void actDTRemove_Click( object sender, EventArgs e ) {
			chart.RemoveSelectedAnnotations( );
		}

		/// <summary>
		/// Activates drawing objects that are neither active nor auto annotations. With an area
		/// selected, only that area's objects are affected; otherwise every object in the profile
		/// is. Auto annotations are never activated here.
		/// </summary>
		private void actDTSelectAll_Click( object sender, EventArgs e ) {
			if( chart.SelectedArea != null ) {
				foreach ( TORLAFEN.Chart.DrawingTools.DrawingObject drawingObject in chart.SelectedArea.DrawingObjects.List ) {
					if( !drawingObject.Active && !drawingObject.AutoAnnotation ) {
						drawingObject.Active = true;
					}
				}
			} else {
				foreach ( TORLAFEN.Chart.DrawingTools.DrawingObject drawingObject in Profile.DrawingObjects ) {
					if( !drawingObject.AutoAnnotation && !drawingObject.Active ) {
						drawingObject.Active = true;
					}
				}
			}
		}

		private void actSelection_Click( object sender, EventArgs e ) {
			chart.Selection.Allow = !chart.Selection.Allow;
		}

		/// <summary>
		/// Works on a copy of the active objects so changes to the source collection do not disturb
		/// the loop. Going from last to first makes the first listed object the last sent back, so
		/// it ends up rearmost. Bring-to-front walks forward for the same reason, keeping the
		/// objects' list order in both cases.
		/// </summary>
		private void actSendToBack_Click( object sender, EventArgs e ) {
			List<TORLAFEN.Chart.DrawingTools.DrawingObject> dt_list = new List<TORLAFEN.Chart.DrawingTools.DrawingObject>( Profile.ActiveDrawingObjects );
			for ( int i = dt_list.Count - 1; i >= 0; i-- ) {
				TORLAFEN.Chart.DrawingTools.DrawingObject item = dt_list[i];
				item.SendToBack( );
			}
		}

		private void actBringToFront_Click( object sender, EventArgs e ) {
			List<TORLAFEN.Chart.DrawingTools.DrawingObject> dt_list = new List<TORLAFEN.Chart.DrawingTools.DrawingObject>( Profile.ActiveDrawingObjects );
			for ( int i = 0; i < dt_list.Count; i++ ) {
				TORLAFEN.Chart.DrawingTools.DrawingObject item = dt_list[i];
				item.BringToFront( );
			}
		}

		private void actDTSelecting_Click( object sender, EventArgs e ) {
			chart.AllowDrawingSelection = !chart.AllowDrawingSelection;
		}
		#endregion

		#region Save
		/// <summary>
		/// Prints only when the dialog returns OK or Yes. Any exception from Print is shown as an
		/// alert instead of propagating.
		/// </summary>
		private void actPrint_Click( object sender, EventArgs e ) {
			PrintDocument pdChart = new PrintDocument( );
			PrintDialog dlgPrint = new PrintDialog( );
			pdChart.PrintPage += new PrintPageEventHandler( PrintDocument_PrintPage );
			dlgPrint.Document = pdChart;
			switch ( dlgPrint.ShowDialog( ) ) {
			case DialogResult.Yes:
			case DialogResult.OK:
				try {
					pdChart.Print( );
				} catch {
					MessageDialog.Alert( FindForm( ), "Cannot print chart. Please check your printer service" );
				}
				break;
			}
		}

		/// <summary>
		/// Fits the panel-sized chart into the page margins with one scale factor, so the aspect
		/// ratio is kept. Example: a client size of 800x600 and margins of 650x900 give ScaleX
		/// 0.8125 and ScaleY 1.5. The smaller value, 0.8125, wins and turns the rectangle into
		/// 650x487.
		/// </summary>
		private void PrintDocument_PrintPage( object sender, PrintPageEventArgs e ) {
			System.Drawing.Rectangle r = new System.Drawing.Rectangle( e.MarginBounds.X, e.MarginBounds.Y, ClientSize.Width, ClientSize.Height );
			{
				float ScaleX = ( float )e.MarginBounds.Width / ( float )r.Width;
				float ScaleY = ( float )e.MarginBounds.Height / ( float )r.Height;
				float Scale = Math.Min( ScaleX, ScaleY );
				// Saving and restoring the graphics state keeps the scale transform from affecting
				// anything drawn on the page afterwards.
				GraphicsState state = e.Graphics.Save( );
				e.Graphics.ScaleTransform( Scale, Scale );
				r.Width = ( int )( r.Width * Scale );
				r.Height = ( int )( r.Height * Scale );
				chart.PrintPaint( e.Graphics, r );
				e.Graphics.Restore( state );
			}
		}

		private void actSaveImage_Click( object sender, EventArgs e ) {
			// Clearing FileName makes the dialog open without the previously chosen name.
			sfdImage.FileName = String.Empty;
			if( sfdImage.ShowDialog( FindForm( ) ) == DialogResult.OK ) {
				// The format follows the file name's ending and defaults to BMP when none matches.
				// EndsWith is case-sensitive, so a name ending in "PNG" is saved as BMP.
				System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Bmp;
				if( sfdImage.FileName.EndsWith( "bmp" ) ) {
					format = System.Drawing.Imaging.ImageFormat.Bmp;
				} else if( sfdImage.FileName.EndsWith( "jpg" ) ) {
					format = System.Drawing.Imaging.ImageFormat.Jpeg;
				} else if( sfdImage.FileName.EndsWith( "emf" ) ) {
					format = System.Drawing.Imaging.ImageFormat.Emf;
				} else if( sfdImage.FileName.EndsWith( "gif" ) ) {
					format = System.Drawing.Imaging.ImageFormat.Gif;
				} else if( sfdImage.FileName.EndsWith( "png" ) ) {
					format = System.Drawing.Imaging.ImageFormat.Png;
				} else if( sfdImage.FileName.EndsWith( "tif" ) ) {
					format = System.Drawing.Imaging.ImageFormat.Tiff;
				}
				// The StreamWriter only opens or creates the file; the chart writes image bytes
				// straight to its BaseStream.
				using ( StreamWriter sw = new StreamWriter( sfdImage.FileName ) ) {
					chart.SaveAsImage( sw.BaseStream, format );
				}
			}
		}

		private void actSaveXML_Click( object sender, EventArgs e ) {
			if( sfdSerialize.ShowDialog( FindForm( ) ) == DialogResult.OK ) {
				using ( StreamWriter sw = new StreamWriter( sfdSerialize.FileName ) ) {
					chart.SaveToXML( sw );
				}
			}
		}

		/// <summary>
		/// Renders the chart as BMP into memory, then builds a Bitmap from that stream for the
		/// clipboard.
		/// </summary>
		private void actCopyToClipboard_Click( object sender, EventArgs e ) {
			MemoryStream ms = new MemoryStream( );
			chart.SaveAsImage( ms, System.Drawing.Imaging.ImageFormat.Bmp );
			Bitmap bmp = new Bitmap( ms );
			Clipboard.SetDataObject( bmp );
		}
		#endregion

		#region DataBox
		/// <summary>
		/// The data box is shown only when the profile asks for it and a master series with points
		/// exists.
		/// </summary>
		private void CheckDataBoxVisibility( ) {
			bool CanBeVisible = Profile.MasterSeries != null && Profile.MasterSeries.HasPoints;
			DataBox.Visible = Profile.DataBoxVisible && CanBeVisible;
		}
		#endregion

		/// <summary>
		/// Case must be a boxed SeriesChartType, and m_TypeImages needs an entry for every
		/// selectable type or the lookup fails. Focus goes back to the chart afterwards.
		/// </summary>
		private void actBarStyle_CaseClick( Action sender, object Case ) {
			Profile.MasterSeries.ChartType = ( SeriesChartType )Case;
			actBarStyle.Image = m_TypeImages[Profile.MasterSeries.ChartType];
			chart.Focus( );
		}

		private void actCrosshair_CaseClick( Action sender, object Case ) {
			Profile.CrosshairOnMouse = ( CrosshairOnMouse )Case;
			chart.Focus( );
		}

		/// <summary>
		/// A string case selects 100 columns; every other case must be a boxed int.
		/// </summary>
		private void actDBColumns_CaseClick( Action sender, object Case ) {
			if( Case is string ) {
				DataBoxColumns = 100;
			} else {
				DataBoxColumns = ( int )Case;
			}
		}

		private void actDBShowOHLC_Click( object sender, EventArgs e ) {
			Profile.DataBoxShowOHLC = !Profile.DataBoxShowOHLC;
		}

		private void actDBVisible_Click( object sender, EventArgs e ) {
			Profile.DataBoxVisible = !Profile.DataBoxVisible;
			// The property grid is refreshed only when it is showing the profile, so it displays
			// the new flag value.
			if( SelectedObject == Profile ) {
				propertyGrid.Refresh( );
			}
		}

		private void actSeriesList_Click( object sender, EventArgs e ) {
			Dialogs.SeriesListForm.Execute( FindForm( ), Profile );
		}

		private void actShowTable_Click( object sender, EventArgs e ) {
			Dialogs.DataTableForm.Execute( this );
		}

		/// <summary>
		/// A selected drawing tool takes precedence over a selected time series; with neither
		/// selected, nothing happens.
		/// </summary>
		private void actProperties_Click( object sender, EventArgs e ) {
			if( chart.SelectedDrawingTool != null ) {
				actDTProperties.Execute( );
			} else if( chart.SelectedTimeSeries != null ) {
				actSeriesProps.Execute( );
			}
		}

		private void actRemove_Click( object sender, EventArgs e ) {
			if( chart.SelectedDrawingTool != null ) {
				actDTRemove.Execute( );
			} else if( chart.SelectedTimeSeries != null ) {
				actSeriesRemove.Execute( );
			}
		}

		private void actAlertList_Click( object sender, EventArgs e ) {
			Dialogs.AlertsForm.Show( this );
		}

		/// <summary>
		/// Builds a starting expression from the current selection and opens the alert editor. The
		/// alert is added to Profile.Alerts only when the editor returns true. The watched value is
		/// the selected series' first Y value. When nothing is selected, or the selection is a
		/// HistoryTimeSeries, the master series' Close is used instead.
		/// </summary>
		private void actCreateAlert_Click( object sender, EventArgs e ) {
			SeriesReference right_item = null;
			Alert alert = new Alert( Profile.Alerts );

			if( chart.SelectedSeries != null && !( chart.SelectedSeries.TimeSeries is HistoryTimeSeries ) ) {
				right_item = chart.SelectedSeries.TimeSeries.GetReference(
					chart.SelectedSeries.YValueNames[0] );
			} else {
				right_item = Profile.MasterSeries.GetReference( "Close" );
			}

			DrawingTools.DrawingObject drawing_object = chart.SelectedDrawingTool;
			// Line and trend conditions apply only to Line or Trend objects with an ID above zero.
			// Every other case falls through to a "differs from the current value" condition.
			if( drawing_object != null && drawing_object.ID > 0
				&& ( drawing_object is DrawingTools.Line || drawing_object is DrawingTools.Trend ) ) {
				double right_value = ( double )right_item;
				if( drawing_object is DrawingTools.Line ) {
					LineReference Line = new LineReference( Profile, drawing_object.ID );
					double line_value = ( double )Line;
					int id = drawing_object.ID;

					if( right_item.DataSeries is RangeSeries ) {
						// Range series compare the last point's Y and Y2 with the line, and the
						// second value's title comes from the main series' second Y name.
						RangePoint rp = ( right_item.DataSeries[right_item.DataSeries.Count - 1] as RangePoint );
						double v1 = rp.Y;
						double v2 = rp.Y2;
						string rp2_title = right_item.TimeSeries.GetReference(
							right_item.TimeSeries.MainSeries.YValueNames[1] ).Title;
						alert.Expression.Right = string.Format( "Line({0})", id );

						// If Y is below the line, the alert waits for Y to rise above it.
						// Otherwise, if Y2 is above the line, it waits for Y2 to fall below it.
						// Only when neither holds is a combined either-side condition written as
						// the full expression text.
						if( v1 < line_value ) {
							alert.Expression.Left = right_item.Title;
							alert.Expression.Sign = ">";
						} else if( v2 > line_value ) {
							alert.Expression.Left = rp2_title;
							alert.Expression.Sign = "<";
						} else {
							alert.Expression.Text = string.Format ( "{0} < Line({2}) || {1} > Line({2})",
								right_item.Title,
								rp2_title,
								id );
						}
					} else {
						alert.Expression.Left = right_item.Title;
						alert.Expression.Sign = "<";
						alert.Expression.Right = string.Format( "Line({0})", id );
						// The sign points across the line. A value of 95 under a line at 100 gives
						// "Title > Line(id)", which fires once the value climbs above the line; at
						// or above the line the sign stays "<".
						if( right_value < line_value ) {
							alert.Expression.Sign = ">";
						}
					}
				} else {
					// A trend has an upper and a lower level, referenced as TrendUp and TrendDown
					// with the object's ID.
					TrendReference up = new TrendReference( Profile, drawing_object.ID, TrendLevel.Up );
					TrendReference down = new TrendReference( Profile, drawing_object.ID, TrendLevel.Down );
					double up_value = ( double )up;
					double down_value = ( double )down;
					int id = drawing_object.ID;

					if( right_item.DataSeries is RangeSeries ) {
						RangePoint rp = ( right_item.DataSeries[right_item.DataSeries.Count - 1] as RangePoint );
						double v1 = rp.Y;
						double v2 = rp.Y2;
						string rp2_title = right_item.TimeSeries.GetReference(
							right_item.TimeSeries.MainSeries.YValueNames[1] ).Title;
						// Same scheme as the line case, but Y is tested against the upper level
						// and Y2 against the lower one.
						if( v1 < up_value ) {
							alert.Expression.Left = right_item.Title;
							alert.Expression.Sign = ">";
							alert.Expression.Right = string.Format( "TrendUp({0})", id );
						} else if( v2 > down_value ) {
							alert.Expression.Left = rp2_title;
							alert.Expression.Sign = "<";
							alert.Expression.Right = string.Format( "TrendDown({0})", id );
						} else {
							alert.Expression.Text = string.Format ( "{0} < TrendUp({2}) || {1} > TrendDown({2})",
								right_item.Title,
								rp2_title,
								id );
						}
					} else {
						// A value strictly inside the channel alerts when it leaves on either
						// side. Otherwise a value above the upper level waits to drop below
						// TrendUp, and any other value waits to rise above TrendDown. Example:
						// with down 90, up 110 and value 120, the result is "Title < TrendUp(id)".
						if( down_value < right_value && right_value < up_value ) {
							alert.Expression.Text = string.Format ( "TrendUp({1}) < {0} || {0} < TrendDown({1})",
								right_item.Title, 
								id );
						} else {
							alert.Expression.Left = right_item.Title;
							if( up_value < right_value ) {
								alert.Expression.Sign = "<";
								alert.Expression.Right = string.Format( "TrendUp({0})", id );
							} else {
								alert.Expression.Sign = ">";
								alert.Expression.Right = string.Format( "TrendDown({0})", id );
							}
						}
					}
					
				}
			} else {
				// The default condition compares against the current value with four decimals; for
				// example, 1.23456 becomes "1.2346".
				alert.Expression.Left = right_item.Title;
				alert.Expression.Sign = "!=";
				alert.Expression.Right = ( ( double )right_item ).ToString( "f4" );
			}
			if( Dialogs.AlertForm.Execute( alert, chart ) ) {
				Profile.Alerts.Add( alert );
			}
		}

		private void actChartProperties_Click( object sender, EventArgs e ) {
			ToolsVisible = !ToolsVisible;
			propertyGrid.Select( );
		}

		/// <summary>
		/// Fills in display details for two special menu cases. The properties entry mirrors
		/// actSeriesList and falls back to actProperties' image. The volume case mirrors actVolume.
		/// </summary>
		private void actIndicatorAdd_CaseDetails( Action sender, ActionCaseDetails Details ) {
			if( Details.Text == PropertiesString ) {
				Details.Tooltip = actSeriesList.ToolTipText;
				Details.Image = actSeriesList.ShownImage;
				if( Details.Image == null ) {
					Details.Image = actProperties.ShownImage;
				}
				Details.Enabled = actSeriesList.Enabled;
			} else if( Details.Case.ToString( ) == actVolume.Text ) {
				Details.Tooltip = actVolume.ToolTipText;
				Details.Image = actVolume.ShownImage;
				Details.Enabled = actVolume.Enabled;
			}
		}

		private void actPredefinedZoom_CaseClick( Action sender, object Case ) {
			// Case must be a boxed Timeframe, and the selection is cleared after zooming.
			Timeframe tf = ( Timeframe )Case;
			Scale( tf );
			actPredefinedZoom.SelectedCase = null;
		}

		/// <summary>
		/// Resizes the X view to cover the given span while keeping the right edge in place. For
		/// intraday data the bar count is the ratio of minutes: a 1440-minute span on 15-minute
		/// bars gives 96 bars, capped at Maximum. With ViewPosition 500 and ViewSize 200, the new
		/// position becomes 500 + 200 - 96 = 604. Otherwise the start is found by timestamp, and
		/// the final position is clamped to the range 0 to Maximum - ViewSize.
		/// </summary>
		private void Scale( Timeframe Timeframe ) {
			int ViewSize = chart.AxisX.ViewSize;
			int NewPosition = chart.AxisX.ViewPosition;
			if( State.Timeframe.Minutes > 0 ) {
				ViewSize = Math.Min( chart.AxisX.Maximum,
					( int )( ( double )Timeframe.Minutes / State.Timeframe.Minutes ) );
				NewPosition = Math.Max( 0, chart.AxisX.ViewPosition + chart.AxisX.ViewSize - ViewSize );
			} else {
				IndexPoint pt = 
					chart.AxisX.MasterSeries.GetIndex( 
						chart.AxisX.ViewPosition + chart.AxisX.ViewSize - 1 );
				// With no bar at the right edge the view is left unchanged.
				if( pt == null ) {
					return;
				}
				pt = chart.AxisX.MasterSeries.GetIndex( 
					pt.Timestamp - Timeframe.TimeSpan, false, false );
				// If no bar exists that far back, the view starts at the first bar.
				if( pt == null ) {
					NewPosition = 0;
				} else {
					NewPosition = pt.X;
				}
				ViewSize  =Math.Min( chart.AxisX.Maximum,
					chart.AxisX.ViewPosition + chart.AxisX.ViewSize - NewPosition );
			}
			chart.AxisX.ViewSize = ViewSize;
			chart.AxisX.ViewPosition = Math.Max( 0,
				Math.Min( NewPosition, chart.AxisX.Maximum - chart.AxisX.ViewSize ) );
		}

		private void actCrosshairProps_Click( object sender, EventArgs e ) {
			ToolsVisible = true;
			SelectedObject = Profile;
			propertyGrid.SelectProperty( Profile, Profile.GetType( ).GetProperty( "Cursor" ) );
			propertyGrid.Select( );
		}

		private void actManageProfiles_Click( object sender, EventArgs e ) {
			Dialogs.ProfileListForm.Execute( this );
		}

		protected void chart_ProfileChanged( object sender, EventArgs e ) {
			CheckDataBoxVisibility( );
		}

		private void actZoomPercents_CaseClick( Action sender, object Case ) {
			if( Case == null ) {
				return;
			}
			// Case text such as "150%" loses its last character, is parsed as 150 and applied as
			// factor 1.5. A null case is ignored, and text that is not a number makes int.Parse
			// throw.
			string val = Case.ToString( );
			val = val.Substring( 0, val.Length - 1 );
			int procent = int.Parse( val );
			chart.Scale( procent / 100.0, false );
			actZoomPercents.SelectedCase = null;
		}

		private void actImportData_Click( object sender, EventArgs e ) {
			if( this.ofdImportData.ShowDialog( ) == DialogResult.OK ) {
				try {
					using ( StreamReader sr = new StreamReader( ofdImportData.FileName ) ) {
						// Imported rows go into the master series' contract info using the current
						// timeframe's span; any exception is reported in an alert.
						Profile.MasterSeries.ContractInfo.Import( sr, State.Timeframe.TimeSpan );
					}
				} catch( Exception ex ) {
					MessageDialog.Alert( FindForm( ), "Cannot import data: " + ex.Message );
				}
			}
		}

		private void actMoveToAnotherArea_CaseClick( Action sender, object Case ) {
			AreaProfile areaProfile = Case as AreaProfile;
			// The master series is never moved. Any other selected series is removed from its
			// current area and then added to the chosen one.
			if( areaProfile != null && chart.SelectedTimeSeries != null
			   && chart.SelectedTimeSeries != Profile.MasterSeries ) {
				TimeSeriesBase series = chart.SelectedSeries.TimeSeries;
				series.AreaProfile.Remove( series, true );
				areaProfile.Add( series );
				actMoveToAnotherArea.SelectedCase = null;
			}
		}

		private void propertyGrid_PropertyValueChanged( object s, PropertyValueChangedEventArgs e ) {
			chart.InvalidateAll( );
		}

		public void ReloadSources( ) {
			// Does nothing without a master series, when status is hidden or when loading is not
			// allowed.
			if( Profile.MasterSeries == null || !ShowStatus || !CanLoadData ) {
				return;
			}
			foreach ( TimeSeriesBase timeSeries in Profile.TimeSeries ) {
				if( timeSeries is HistoryTimeSeries ) {
					( timeSeries as HistoryTimeSeries ).Reload( );
				}
			}
			// A LastRequest of DateTime.MaxValue takes the parameterless load; any other value
			// uses the overload starting at 0.
			if( LastRequest == DateTime.MaxValue ) {
				LoadSourcesAdditionally( );
			} else {
				LoadSourcesAdditionally( 0, DateTime.MaxValue == LastRequest );
			}
		}

		private void chart_XViewChanged( object sender, EventArgs e ) {
			// Scrolling to the leftmost bar requests more data, but only once the axis maximum is
			// above five.
			if( chart.AxisX.ViewPosition == 0 && chart.AxisX.Maximum > 5 ) {
				LoadSourcesAdditionally( );
			}
		}
		#region Form
		private void actDTList_Click( object sender, EventArgs e ) {
			Dialogs.DrawingObjectListForm.Execute( chart );
		}

		private void actOnTop_Click( object sender, EventArgs e ) {
			Form f = ParentForm;
			f.TopMost = !f.TopMost;
		}

		private void actCH_Hidden_Click( object sender, EventArgs e ) {
			// The sender action's Tag holds the CrosshairOnMouse value to apply.
			Profile.CrosshairOnMouse = ( CrosshairOnMouse )( ( Action )sender ).Tag;
		}
		#endregion

		#region Drag & Drop
		private void actIndicatorTree_Click( object sender, EventArgs e ) {
			Dialogs.IndicatorTreeForm.Execute( );
		}

		private void chart_DragDrop( object sender, DragEventArgs e ) {
			// Only indicators dragged from the indicator tree are handled. The drop point is
			// converted from screen to client coordinates to find the area, and null is passed
			// when no area lies under it.
			IndicatorTreeView.DraggedIndicator ind = e.Data.GetData( typeof( IndicatorTreeView.DraggedIndicator ) ) as IndicatorTreeView.DraggedIndicator;
			if( ind != null ) {
				Area A = chart.FindArea( chart.PointToClient( new Point( e.X, e.Y ) ) );
				TimeSeriesBase Series = chart.SelectedTimeSeries;
				AddIndicator( ind.TimeSeriesAttribute, A == null ? null : A.AreaProfile, Series );
			}
		}

		private void chart_DragOver( object sender, DragEventArgs e ) {
			// The Copy effect is set only for indicator payloads; any other drag keeps the default
			// effect.
			if( e.Data.GetDataPresent( typeof( IndicatorTreeView.DraggedIndicator ) ) ) {
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Examples: 45 gives "45 sec", 3600 gives "1 hour", 90 gives "1 min 30 sec", 120 gives "2
		/// mins", and 7325 gives "2 hours 2 mins 5 sec". Any value under 60, negatives included,
		/// takes the first branch.
		/// </summary>
		private string FormatCoundownTime( int sec ) {
			if( sec < 60 ) {
				return sec + " sec";
			} else {
				StringBuilder buf = new StringBuilder( );
				int hours = sec / ( 60 * 60 );
				if( hours > 0 ) {
					buf.Append( hours );
					buf.Append( " hour" );
				}
				if( hours > 1 ) {
					buf.Append( "s" );
				}
				sec -= hours * ( 60 * 60 );

				if( sec == 0 ) {
					return buf.ToString( );
				} else if( hours > 0 ) {
					buf.Append( " " );
				}

				int min = sec / 60;
				int sec_val = sec % 60;
				buf.Append( min );
				buf.Append( " " );
				buf.Append( "min" );
				if( min > 1 ) {
					buf.Append( "s" );
				}
				if( sec_val > 0 ) {
					buf.Append( " " );
					buf.Append( sec_val );
					buf.Append( " " );
					buf.Append( "sec" );
				}

				return buf.ToString( );
			}
		}

		/// <summary>
		/// The caption is cleared at the start of each tick. Every early return therefore leaves it
		/// empty, and the finally block refreshes the header only when the text differs from the
		/// previous tick.
		/// </summary>
		private void countDownTimer_Tick( object sender, EventArgs e ) {
			string oldCaption = m_timeCaption;
			try {
				m_timeCaption = string.Empty;
				if( !Profile.ShowCountdownTimer || this.Profile.MasterSeries == null ||
					this.Profile.MasterSeries.MainSeries == null ||
					this.Profile.MasterSeries.MainSeries.Count == 0) {

					return;
				}

				StockPoint sp = this.Profile.MasterSeries.MainSeries[
					this.Profile.MasterSeries.MainSeries.Count - 1];
				if( sp == null ) {
					return;
				}

				// Tick timeframes that are volume based show the remaining volume. For example, a
				// size of 1000 with 750 traded on the last bar shows "250". A full bar falls
				// through to the time logic.
				bool volumeBased = ( ( Profile.MasterSeries.CurrentTimeframe.Unit == BarUnit.Ticks ) 
					&& Profile.MasterSeries.CurrentTimeframe.IsVolumeBased );

				if( volumeBased ) {
					// Only for "intraday" timeframe.
					var diff = Profile.MasterSeries.CurrentTimeframe.Size - sp.Volume;

					if( diff > 0 ) {
						m_timeCaption = diff.ToString( );
						return;
					} 
				}

				var isIntraday = Profile.MasterSeries.CurrentTimeframe.Minutes > 0;
				var startOfTradingSession = Profile.MasterSeries.ContractInfo.StartTime;
				var endOfTradingSession = Profile.MasterSeries.ContractInfo.StopTime;
				var currentTime = DateTime.Now.TimeOfDay;

				// A session may wrap past midnight. With a start of 22:00 and a stop of 05:00,
				// both 23:00 and 03:00 count as trading hours. Equal start and stop times never
				// count.
				var inTradingHours = ( startOfTradingSession < endOfTradingSession 
					&& startOfTradingSession <= currentTime 
					&& currentTime < endOfTradingSession )
					|| ( startOfTradingSession > endOfTradingSession
						&& ( startOfTradingSession <= currentTime || currentTime < endOfTradingSession ) );

				// A countdown is shown only for timeframes with minutes during the session.
				if( !( isIntraday && inTradingHours) ) {
					m_timeCaption = string.Empty;
				} else {
					TimeSpan t;

					if( Profile.MasterSeries.CurrentTimeframe.IsDaily ) {
						if( inTradingHours ) {
							// For daily bars the countdown runs to the session end; a negative
							// result is moved forward one day.
							t = endOfTradingSession - currentTime;

							if( t.TotalSeconds < 0.0 ) {
								t = t.Add( TimeSpan.FromDays( 1 ) );
							}
						} else {
							t = TimeSpan.FromDays( -1 );
						}
					} else {
						// The bar ends at the last bar's timestamp plus the bar length.
						DateTime eod = sp.Timestamp.AddMinutes( Profile.MasterSeries.CurrentTimeframe.Minutes );

						t = eod - DateTime.Now;

						// An overdue bar is folded back into one bar length. With 300-second bars
						// and t = -420 s, C#'s % keeps the dividend's sign, so -420 % 300 = -120
						// and t becomes 180 s.
						if( t.TotalSeconds < 1.0 ) {
							if( inTradingHours ) {
								int barSizeSeconds = Profile.MasterSeries.CurrentTimeframe.Minutes * 60;

								t = TimeSpan.FromSeconds( barSizeSeconds + t.TotalSeconds % barSizeSeconds );
							}
						}
					}

					// Casting to int drops fractional seconds.
					m_timeCaption = FormatCoundownTime( ( int )t.TotalSeconds );
				}
			} finally {
				if( oldCaption != m_timeCaption ) {
					this.UpdateHeader( );
				}
			}
		}
		#endregion

		private void actDTSnapLines_Click( object sender, EventArgs e ) {
			Profile.SnapLines = !Profile.SnapLines;
			// The action's check state is synced with the new profile flag.
			actSnapLines.Checked = Profile.SnapLines;
		}

		private void actExport_Click( object sender, EventArgs e ) {
			if( sfdSerialize.ShowDialog( FindForm( ) ) == DialogResult.OK ) {
				SaveToFile( sfdSerialize.FileName );
			}
		}

		private void actImport_Click( object sender, EventArgs e ) {
			if( ofdImportFile.ShowDialog( FindForm( ) ) == DialogResult.OK ) {
				ApplyProfile( ofdImportFile.FileName );
			}
		}

		public void MoveTo( DateTime dateTime, double Y ) {
			chart.MoveTo( dateTime, Y );
		}

		private void actLockUnlock_Click( object sender, EventArgs e ) {
			if( chart.SelectedDrawingTool != null ) {
				chart.SelectedDrawingTool.Locked = !chart.SelectedDrawingTool.Locked;
			}
		}

		public override void WriteState( XmlWriter State ) {
			// Cleanup runs on the first area's drawing objects before the base class writes the
			// state.
			chart.Areas[0].DrawingObjects.Cleanup( );
			base.WriteState( State );
		}

		protected override void Dispose( bool disposing ) {
			// Disposes the designer-created components only on explicit disposal.
			if( disposing && components != null ) {
				components.Dispose( );
			}
			base.Dispose( disposing );
		}
		#endregion
	}
}
