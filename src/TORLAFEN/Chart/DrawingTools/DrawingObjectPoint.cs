/*
 * Anchors one point of a drawing object by timestamp and price. It resolves the timestamp lazily
 * to an index on the chart's master X series and caches that index. Offset counts positions past
 * the master's last point, so IndexX and Physical can place the point beyond the data.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using TORLAFEN.UI;

using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.DrawingTools
{
	public class DrawingObjectPoint
	{
		internal DrawingObject DrawingObject;


		// Store timestamp, keep index. Cause index can change       
		protected IndexPoint _X;

		private int _Offset;
		
		private DateTime _Timestamp = DateTime.MaxValue;
		private double _Y = double.NaN;
		
		[XmlSerializable]
		public DateTime X
		{
			get
			{
				return _Timestamp;
			}
			set
			{
				// Only a changed time drops the cached index, which is then looked up again on the
				// next IndexPoint read.
				if (_Timestamp != value)
				{
					_Timestamp = value;
					_X = null;
				}
			}
		}

		SeriesReference AnchoredSeries
		{
			get
			{
				return DrawingObject.AnchoredSeries;
			}
		}

		public int IndexX
		{
			get
			{
				return (IndexPoint != null ? IndexPoint.X : 0) + Offset;
			}
			set
			{
				AddX(value - IndexX);
			}
		}
		public IndexPoint IndexPoint
		{
			get
			{
				if (DrawingObject != null && _X == null)
					_X = DrawingObject.Owner.Chart.AxisX.MasterSeries.GetIndex(X, false, false);

				return _X;
			}
		}

		[Browsable(false)]
		[XmlSerializable]
		public double Y
		{
			get
			{
				return _Y;
			}
			set
			{
				_Y = value;
			}
		}

		public bool IsUndefined
		{ 
			get
			{
				return double.IsNaN(Y);
			}
		}

		[Browsable(false)]
		public PointF Physical
		{
			get
			{
				AxisY ay = AnchoredSeries != null ? AnchoredSeries.DataSeries.AxisY : DrawingObject.Owner.AxisY;

				return new PointF(DrawingObject.Owner.Chart.AxisX.PositionToPixels(IndexX), ay.ValueToPixels(Y));
			}
		}

		[XmlSerializable]
		public int Offset
		{
			get
			{
				return _Offset;
			}
			set
			{
				_Offset = value;
			}
		}

		public DrawingObjectPoint()
		{
		}


		/// <summary>
		/// Moves the point by delta positions. It clamps at 0 and keeps any overshoot past the last
		/// point in Offset. For example, with 100 master points, IndexX 98 and delta 5 give index
		/// 99 and Offset 4.
		/// </summary>
		public void AddX(int delta)
		{
			IMasterSeries ms = DrawingObject.Owner.Chart.AxisX.MasterSeries;

			int new_index = IndexX + delta;

			if (new_index < 0)
				new_index = 0;

			if (new_index >= ms.Count)
			{
				_Offset = new_index - ms.Count + 1;
				new_index = ms.Count - 1;
			}
			else
				_Offset = 0;

			_X = ms.GetIndex(new_index);
			// The timestamp follows the new index, so the serialized X matches the moved position.
			if (_X != null)
				_Timestamp = _X.Timestamp;
		}

		internal void DetachIndexPoint()
		{
			_X = null;
		}
		
	}
}
