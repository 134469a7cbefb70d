/*
 * Holds one chart alert: a compare expression, a message, a sound, an optional trade action and
 * the rules for how often it may fire. Alerts.Check calls Check on each poll. Check compiles the
 * expression on first use and evaluates it once the timeout since the last signal has passed; a
 * true result raises Iterations and runs SignalAction. The Iterations setter stamps LastSignal and
 * switches the alert off at its limit. Re-enabling the alert, or changing its lifetime, limit or
 * timeout, resets the count, and most setters report the change to the owning Alerts collection.
 */
using System;
using System.Drawing.Design;

using TORLAFEN.UI;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart.Expressions;

namespace TORLAFEN.Chart.Alerts
{
	public class Alert
	{
		private AlertTradeAction _TradeAction = AlertTradeAction.None;

		private string _Message = string.Empty;
		private string _Sound = string.Empty;
		private bool _Enabled = true;
		private AlertLifetime _Lifetime = AlertLifetime.Repetitive;
		private int _MaxIterations = 10;
		private int _Iterations = 0;
		private int _Timeout = 10;
		private DateTime _LastSignal = DateTime.MinValue;
		private BasicCompareExpression _Expression = new BasicCompareExpression();
		private bool _Signaled = false;
		/// <summary>
		/// Owning collection, used only to forward change notifications; it may be null until
		/// Alerts.Changed gets a subscriber, which assigns it.
		/// </summary>
		internal Alerts _Alerts;


		private Alert()
		{
		}

		public Alert(Alerts Alerts)
		{
			_Alerts = Alerts;
		}

		[XmlSerializable()]
		public string Message
		{
			get
			{
				return _Message;
			}
			set
			{
				_Message = value;

				RaiseChanged();
			}
		}
		[XmlSerializable()]
		public string Sound
		{
			get
			{
				return _Sound;
			}
			set
			{
				_Sound = value;
				RaiseChanged();
			}
		}
		[XmlSerializable()]
		public bool Enabled
		{
			get
			{
				return _Enabled;
			}
			set
			{
				// Only real changes act; enabling clears the count and LastSignal, so an alert
				// that hit its limit starts over and its first check is not held back by the
				// timeout.
				if (_Enabled != value)
				{
					_Enabled = value;
					if (_Enabled)
						ResetIterations();
					
					RaiseChanged();
				}
			}
		}
		[XmlSerializable()]
		public AlertLifetime Lifetime
		{
			get
			{
				return _Lifetime;
			}
			set
			{
				if (_Lifetime != value)
				{
					_Lifetime = value;
					ResetIterations();
				}
			}
		}
		[XmlSerializable()]
		public int MaxIterations
		{
			get
			{
				return _MaxIterations;
			}
			set
			{
				if (_MaxIterations != value)
				{
					_MaxIterations = value;
					ResetIterations();
				}
			}
		}
		[XmlSerializable()]
		public int Timeout
		{
			get
			{
				return _Timeout;
			}
			set
			{
				if (_Timeout != value)
				{
					_Timeout = value;
					ResetIterations();
				}
			}
		}

		[XmlSerializable()]
		public AlertTradeAction TradeAction
		{
			get
			{
				return _TradeAction;
			}
			set
			{
				if (_TradeAction != value)
				{
					_TradeAction = value;
					RaiseChanged();
				}
			}
		}

		/// <summary>
		/// Goes through the Iterations property so the change is raised; LastSignal at MinValue
		/// lets the next Check pass the timeout test at once, and setting 0 does not stamp the
		/// time.
		/// </summary>
		private void ResetIterations()
		{
			Iterations = 0;
			LastSignal = DateTime.MinValue;
		}


		public int Iterations
		{
			get
			{
				return _Iterations;
			}
			private set
			{
				// Only an increase stamps the time, so a reset does not restart the timeout; with
				// MaxIterations 10 the tenth signal disables the alert, and with Lifetime Once the
				// first one does.
				if (_Iterations < value) LastSignal = DateTime.Now;
				_Iterations = value;
				if (_Iterations >= MaxIterations || (_Iterations > 0 && Lifetime == AlertLifetime.Once)) Enabled = false;
				RaiseChanged();
			}
		}
		public DateTime LastSignal
		{
			get
			{
				return _LastSignal;
			}
			private set
			{
				_LastSignal = value;
			}
		}

		[XmlSerializable]
		public BasicCompareExpression Expression
		{
			get
			{
				return _Expression;
			}
			set
			{
				_Expression = value;
			}
		}

		/// <summary>
		/// True after a true evaluation and false after a false one, so a non-Reminder alert fires
		/// once per false-to-true change instead of on every check while the condition holds.
		/// </summary>
		private bool Signaled
		{
			get
			{
				return _Signaled;
			}
			set
			{
				if (_Signaled != value)
				{
					_Signaled = value;
				}
			}
		}

		/// <summary>
		/// Exceptions from compiling or initializing are dropped; Check then evaluates only if the
		/// expression's state ended up Initialized or Calculated.
		/// </summary>
		internal void Compile(ChartProfile Chart)
		{
			try
			{
				Expression.Compile(new ChartCalculator(Chart));
				Expression.Initialize(Chart);
			}
			catch { }
		}

		protected internal virtual void Check(ChartProfile Chart, ExecuteAlertTradeAction execution)
		{
			if (Enabled)
			{
				// Timeout is in seconds: with Timeout 10 and a last signal at 12:00:00, checks
				// before 12:00:10 do nothing, not even update Signaled.
				if (LastSignal < DateTime.Now.AddSeconds(-Timeout))
				{
					if (Expression.State == ExpressionState.None)
						Compile(Chart);

					if (Expression.State == ExpressionState.Initialized
						|| Expression.State == ExpressionState.Calculated)
					{
						try
						{
							bool rslt = Expression.Evaluate();
							if (rslt)
							{
								// Reminder alerts fire on every true evaluation past the timeout;
								// the others need a false result seen since they last fired.
								if (Lifetime == AlertLifetime.Reminder || !Signaled)
								{
									Signaled = true;
									// Incremented before SignalAction so LastSignal, shown in the
									// message, is the current time; this may also disable the
									// alert.
									++Iterations;

									SignalAction(execution);
								}
							}
							else
								Signaled = false;
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Falls back to the expression text for an empty message, plays the sound and appends the
		/// signal time; the text goes to a modeless dialog unless both a trade action and an
		/// execution delegate exist, in which case only the delegate gets it.
		/// </summary>
		protected virtual void SignalAction(ExecuteAlertTradeAction execution)
		{
			string msg = Message;
			if (string.IsNullOrEmpty(msg))
				msg = Expression.Text;

			TORLAFEN.UI.Sound.Play(Sound);
			msg = string.Format("{0} at {1}", msg, LastSignal.ToShortTimeString());

			if (TradeAction == AlertTradeAction.None || execution == null)
			{
				MessageDialog.AlertModeless(OwnerStyle.Default, msg);
			}
			else
				execution(msg, TradeAction);
		}

		public delegate void ExecuteAlertTradeAction(string msg, AlertTradeAction action);

		/// <summary>
		/// Without an owner the change is not reported anywhere.
		/// </summary>
		private void RaiseChanged()
		{
			if (_Alerts != null)
				_Alerts.RaiseChanged(this);
		}
	}
}
