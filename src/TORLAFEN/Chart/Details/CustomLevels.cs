/*
 * CustomLevel is a line style (LineProperties) with a numeric Value. CustomLevels is a list of
 * them, edited through CustomLevelsEditor. Changed is raised only when OnChanged is called; List
 * methods such as Add or Remove do not raise it.
 */
using System;
using System.Collections.Generic;

using TORLAFEN.UI;

using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using TORLAFEN.Chart.Controls;
using System.ComponentModel;
using System.Drawing.Design;

namespace TORLAFEN.Chart.Details
{
	[XmlSerializable()]
	public class CustomLevel : LineProperties
	{
		private double _Value;

		/// <summary>
		/// Black line with Value 0.
		/// </summary>
		public CustomLevel()
			: base(System.Drawing.Color.Black)
		{
		}

		public CustomLevel(double Value, Color Color, int Width, DashStyle Style)
			: base(Color, Width, Style)
		{
			_Value = Value;
		}

		public double Value { get { return _Value; } set { _Value = value; } }
	}

	[Editor(typeof(CustomLevelsEditor), typeof(UITypeEditor))]
	public class CustomLevels : List<CustomLevel>
	{
        public event EventHandler Changed;
        internal void OnChanged()
        {
            // Nothing happens with no subscribers; handlers receive null event args.
            if (Changed != null)
                Changed(this, null);
        }

		public override string ToString()
		{
			// Same text whatever the list holds.
			return "List of Levels";
		}
	}
}
