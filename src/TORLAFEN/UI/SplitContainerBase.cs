using System;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Two panels with a splitter between them. Vertical orientation puts them side by side.
	/// Ratio is Panel1's share of the room beside the splitter and is kept when the control
	/// resizes.
	/// </summary>
	public class SplitContainerBase : Control
	{
		public readonly Panel Panel1 = new Panel();
		public readonly Panel Panel2 = new Panel();
		protected readonly Splitter splitter = new Splitter();
		private Orientation _orientation = Orientation.Horizontal;
		private double _ratio = 0.5;
		private bool _applying;

		public SplitContainerBase()
		{
			Panel2.Dock = DockStyle.Fill;
			Controls.Add(Panel2);
			Controls.Add(splitter);
			Controls.Add(Panel1);
			splitter.SplitterMoved += (s, e) => { if (!_applying) _ratio = ComputeRatio(); };
			ApplyOrientation();
		}

		public Orientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; ApplyOrientation(); }
		}

		public double Ratio
		{
			get { return _ratio; }
			set { _ratio = value; ApplyRatio(); }
		}

		private int Room
		{
			get
			{
				return (_orientation == Orientation.Vertical ? ClientSize.Width - splitter.Width : ClientSize.Height - splitter.Height);
			}
		}

		private double ComputeRatio()
		{
			int room = Room;
			if (room <= 0) return _ratio;
			return 1.0 * (_orientation == Orientation.Vertical ? Panel1.Width : Panel1.Height) / room;
		}

		private void ApplyOrientation()
		{
			var dock = _orientation == Orientation.Vertical ? DockStyle.Left : DockStyle.Top;
			Panel1.Dock = dock;
			splitter.Dock = dock;
			ApplyRatio();
		}

		private void ApplyRatio()
		{
			int room = Room;
			if (room <= 0) return;
			_applying = true;
			try
			{
				int size = (int)Math.Round(room * _ratio);
				if (_orientation == Orientation.Vertical) Panel1.Width = size;
				else Panel1.Height = size;
			}
			finally
			{
				_applying = false;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			ApplyRatio();
		}
	}
}
