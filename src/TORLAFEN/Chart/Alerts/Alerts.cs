/*
 * Keeps the alert list, polls every alert in list order and funnels their changes into one Changed
 * event whose sender is the changed alert, or null when the list itself changed.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Alerts
{
	public class Alerts
	{
		[XmlSerializable()]
		public List<Alert> List = new List<Alert>();

		public void Add(Alert Alert)
		{
			List.Add(Alert);
			RaiseChanged(null);
		}

		public void Remove(Alert Alert)
		{
			List.Remove(Alert);
			RaiseChanged(null);
		}

		public void Check(ChartProfile Chart, Alert.ExecuteAlertTradeAction execution)
		{
			foreach (Alert alert in List)
				alert.Check(Chart, execution);
		}

		#region Events

		private event EventHandler _Changed;
		internal void RaiseChanged(Alert Alert)
		{
			if (_Changed != null) _Changed(Alert, EventArgs.Empty);
		}
		/// <summary>
		/// Adding a handler links every alert now in List back to this collection, so alerts put
		/// into List without an owner start reporting; alerts added later through Add keep the
		/// owner they already had.
		/// </summary>
		public event EventHandler Changed
		{
			add
			{
				foreach (Alert alert in List)
					alert._Alerts = this;
				_Changed += value;
			}
			remove
			{
				_Changed -= value;
			}
		}

		#endregion Events
	}
}
