/*
 * Wraps chart objects so a combo can show a readable label for each and match items by the wrapped
 * object. The combo refills from the panel's Objects when a panel is assigned and again before
 * each drop-down, restoring the previous selection.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.UI.Controls;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Controls {
	public class EditableObject: IComparable
	{
		public object obj;

		public EditableObject(object obj) {
			this.obj = obj;
		}
		/// <summary>
		/// Checks run in order: a profile gets fixed text, then series and areas give their titles,
		/// annotation providers give their names, and anything else uses its own ToString.
		/// </summary>
		public override string ToString()
		{
			if(obj is ChartProfile)
				return "Current Profile";
		
			if (obj is TimeSeriesBase)
				return (obj as TimeSeriesBase).Title;

			if (obj is AreaProfile)
				return (obj as AreaProfile).Title;

			if (obj is IAutoAnnotationProvider)
				return (obj as IAutoAnnotationProvider).Name;
			
			return obj.ToString();
		}
		
		/// <summary>
		/// Equality and hashing defer to the wrapped object, so a fresh wrapper made on refill
		/// matches the earlier selection.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is EditableObject && 
				this.obj.Equals((obj as EditableObject).obj);
		}
	
		public override int GetHashCode()
		{
			return obj.GetHashCode();
		}

		public int CompareTo(object obj)
		{
			return 0;
		}
	}
	class ComboBoxEditObjects : ExtCombo<EditableObject>
	{
		SimpleChartPanel _Panel;
		public ComboBoxEditObjects()
		{
			this.CheckScreenSize = true;
		}
		public SimpleChartPanel Panel
		{
			get { return _Panel; }
			set { 
				_Panel = value;
				if (_Panel != null)
				{
					FillItems();
					
				}
			}
		}
		protected override void OnDropDown(EventArgs e)
		{
			// Refilling replaces the items. The saved wrapper is set back afterwards and is found
			// through wrapped-object equality.
			EditableObject Selected = this.SelectedValue;
			FillItems();
			this.SelectedValue = Selected;
			base.OnDropDown(e);
		}
		protected override void FillItems()
		{
			// A panel's objects can hold null entries (nothing to edit), which a combo cannot list.
			this.Load(System.Linq.Enumerable.Where(Panel.Objects, o => o != null), DefaultFormatter);
			base.FillItems();
		}
	}
}
