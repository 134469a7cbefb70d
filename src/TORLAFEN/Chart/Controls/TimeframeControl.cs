/*
 * Edits a Timeframe with four radio buttons, each paired with a spinner that holds that bar type's
 * size. The Timeframe property turns the checked row into a Timeframe and back, and only the
 * checked row's spinner stays enabled.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.Chart.Controls
{
	public partial class TimeframeControl : UserControl
	{
		public TimeframeControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public Timeframe Timeframe
		{
			get
			{
				// Return bars based on selected type and parameter
				if( rbBar.Checked )
					return new Timeframe( BarUnit.Minutes, (int)nudMins.Value );

				if( rbTickBar.Checked )
					return new Timeframe( false, (int)nudTicks.Value );

				if( rbVolumeBar.Checked )
					return new Timeframe( true, (int)nudContracts.Value );

				if( rbRangeBar.Checked )
					return new Timeframe( BarUnit.Range, (int)nudPips.Value );

				// Reached only when no radio button is checked.
				return default(Timeframe);
			}
			set
			{
				// Unit 0 covers both tick and volume bars, which IsVolumeBased tells apart.
				if( (Int32)value.Unit == 0 ) // rbVolumeBar or rbTickBar
				{
					if( value.IsVolumeBased )
					{ // rbVolumeBar
						rbVolumeBar.Checked = true;
						// Sizes below the minimum are raised to it, so a size of 0 becomes 1.
						nudContracts.Value = Math.Max( nudContracts.Minimum, (Decimal)value.Size );
					}
					else // rbTickBar
					{
						rbTickBar.Checked = true;
						nudTicks.Value = Math.Max( nudTicks.Minimum, (Decimal)value.Size );
					}
				}

				else if( value.Unit == BarUnit.Range ) // rbRangeBar
				{
					rbRangeBar.Checked = true;
					nudPips.Value = Math.Max( nudPips.Minimum, (Decimal)value.Size );
				}

				else // rbBar
				{
					rbBar.Checked = true;
					// Minutes are clamped to the 1 to 1440 range, so 2000 becomes 1440.
					nudMins.Value = Math.Min( nudMins.Maximum, Math.Max( nudMins.Minimum, (Decimal)value.Minutes ) );
				}
			}
		}

		/// <summary>
		/// All four buttons share this handler, so it resets every spinner rather than only the
		/// sender's.
		/// </summary>
		private void rbBar_CheckedChanged( Object sender, EventArgs e )
		{
			// Disable NumericUpDown when parent RadioButton is unchecked
			nudMins.Enabled = rbBar.Checked;
			nudTicks.Enabled = rbTickBar.Checked;
			nudContracts.Enabled = rbVolumeBar.Checked;
			nudPips.Enabled = rbRangeBar.Checked;
		}
	}
}
