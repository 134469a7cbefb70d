using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace TORLAFEN.API.UI.Controls
{
	public class KiloNumberEditor: UserControl
	{
		/// <summary>
		/// value always lies in [Minimum, Maximum]; the Minimum and Maximum setters reject a bound
		/// that would cross the other one.
		/// </summary>
		long minimum, value;
		Timer valueChangedTimer;
		IContainer components;
		KiloNumberUpDown nudValue;
		long maximum = 1000000000;

		public KiloNumberEditor()
		{
			InitializeComponent();

			Increment = 1000;
			UpdateText();
		}

		public long Minimum
		{
			get { return minimum; }
			set
			{
				if (value > Maximum)
					throw new ArgumentException();
				minimum = value;
				// Re-clamps the current value to the new bound, which can change Value and raise
				// ValueChanged.
				SetValue(this.value);
			}
		}
		public long Maximum
		{
			get { return maximum; }
			set
			{
				if (value < Minimum)
					throw new ArgumentException();
				maximum = value;
				SetValue(this.value);
			}
		}
		public long Increment { get; set; }
		public event EventHandler ValueChanged;

		private void RaiseValueChanged(EventArgs e)
		{
			var d = ValueChanged;
			if (d != null)
				d(this, e);
		}

		public int? ValueChangedDelay { get; set; }

		/// <summary>
		/// Reading commits any typed text first, so the result matches what the box shows.
		/// </summary>
		public long Value
		{
			get
			{
				EnsureValue();
				return value;
			}
			set { SetValue(value); }
		}
		void EnsureValue()
		{
			// Text that does not parse leaves the value unchanged, and UpdateText then overwrites
			// it with the last valid value.
			long? val = (long?)Strings.KiloNumberFormatter.Parse(nudValue.Text);
			if (val.HasValue)
				SetValue(val.Value);
			UpdateText();
		}
		bool SetValue(long value)
		{
			// Clamping comes before the equality test. With Maximum 1000000000, setting 1500000000
			// while already at the maximum changes nothing and raises no event.
			if (value > Maximum)
				value = Maximum;
			if (value < Minimum)
				value = Minimum;

			if (this.value == value)
				return false;

			this.value = value;
			UpdateText();
			DelayValueChanged(EventArgs.Empty);
			return true;
		}
		void UpdateText()
		{
			nudValue.Text = Strings.KiloNumberFormatter.Format(value);
		}
		void nudValue_Leave(object sender, EventArgs e)
		{
			EnsureValue();
		}
		void nudValue_Up(object sender, EventArgs e)
		{
			// Commits typed text first so the step applies to what the user sees.
			nudValue_Leave(sender, e);
			SetValue(value + Increment);
		}
		void nudValue_Down(object sender, EventArgs e)
		{
			nudValue_Leave(sender, e);
			SetValue(value - Increment);
		}
		void nudValue_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				nudValue_Leave(sender, e);
		}

		void DelayValueChanged(EventArgs e)
		{
			// A null, zero or negative delay raises the event immediately. Otherwise each change
			// restarts the timer, so a burst of changes raises one event after the last.
			if (ValueChangedDelay != null && ValueChangedDelay > 0)
			{
				ResetValueChanged();
				ScheduleValueChanged(ValueChangedDelay.Value, e);
			}
			else
				RaiseValueChanged(e);
		}
		void ScheduleValueChanged(int interval, EventArgs e)
		{
			valueChangedTimer = new Timer
				{
					Enabled = false,
					Interval = interval,
					Tag = e
				};
			valueChangedTimer.Tick += valueChangedTimer_Tick;
			valueChangedTimer.Enabled = true;
		}
		/// <summary>
		/// Cancels a pending notification and returns its arguments, or null if none is pending.
		/// </summary>
		public EventArgs ResetValueChanged()
		{
			EventArgs e = null;
			if (valueChangedTimer != null)
			{
				valueChangedTimer.Enabled = false;
				e = valueChangedTimer.Tag as EventArgs;
				valueChangedTimer.Tag = null;
				valueChangedTimer.Tick -= valueChangedTimer_Tick;
				valueChangedTimer.Dispose();
				valueChangedTimer = null;
			}
			return e;
		}
		void valueChangedTimer_Tick(object sender, EventArgs e)
		{
			// Ignores a tick that arrives after the timer was reset.
			if (valueChangedTimer == null)
				return;
			RaiseValueChanged(ResetValueChanged());
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KiloNumberEditor));
			this.nudValue = new KiloNumberUpDown();
			this.SuspendLayout();
			// 
			// nudValue
			// 
			resources.ApplyResources(this.nudValue, "nudValue");
			this.nudValue.Name = "nudValue";
			this.nudValue.Up += new System.EventHandler<System.EventArgs>(this.nudValue_Up);
			this.nudValue.Down += new System.EventHandler<System.EventArgs>(this.nudValue_Down);
			this.nudValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudValue_KeyDown);
			this.nudValue.Leave += new System.EventHandler(this.nudValue_Leave);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.nudValue);
			this.Name = "KiloNumberEditor";
			this.ResumeLayout(false);
		}
	}

}
