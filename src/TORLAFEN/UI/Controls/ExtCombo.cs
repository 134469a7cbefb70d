/*
 * Owner-drawn combo boxes whose rows are the T values in m_Values, drawn as text from a
 * Formatter<T>. Items is copied from m_Values only once the handle exists and the control is in
 * runtime mode, so the two stay index-aligned for OnDrawItem and SelectedValue. ExtListCombo adds
 * type-ahead: typed text becomes m_SearchText, FillItems filters the source list with it into
 * m_Values, and Items is reloaded.
 */
namespace TORLAFEN.UI.Controls {

	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TORLAFEN.UI.Classes;

	using TORLAFEN.UI.View;
	using System.Drawing.Design;
	using BRIRETO.Filtering.Filters;

	[Browsable(false)]
	public class ExtCombo<T> : ComboBox {
		protected Formatter<T> m_Formatter;
		
		public ExtCombo() : this(new List<T>()) { }
		public ExtCombo(IEnumerable<T> list) : this(list, DefaultFormatter) { }
		protected static Formatter<T> DefaultFormatter = Singleton<Formatter<T>>.Instance;
		protected List<T> m_Values = new List<T>();
		protected string _emptyItem = "<...>";

		public ExtCombo(IEnumerable<T> list, Formatter<T> formatter) {
			Load(list, formatter);
			DrawMode = DrawMode.OwnerDrawFixed;
			DropDownHeight = 150;
			DisabledBackColor = Color.FromKnownColor(KnownColor.ButtonFace);
			DisabledForeColor = Color.FromKnownColor(KnownColor.GrayText);
		}
		public virtual void UpdateUI() {
			Refresh();
		}
		protected virtual void Reload(IEnumerable<T> newlist) {
			Load(newlist, m_Formatter);
		}
		public void Load(IEnumerable<T> list) {
			Load(list, DefaultFormatter);
		}
		public void Load(IEnumerable<T> list, Formatter<T> formatter) {
			m_Formatter = formatter;
			m_Values = new List<T>(list);
			// Before the handle exists, only the values are kept, and FillItems fills Items later.
			if (IsHandleCreated) {
				LoadList();
			}
		}
		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
		}
		public override string Text {
			get {
				// Any exception from the base getter yields an empty string.
				try {
					return base.Text;
				} catch {
					return string.Empty;
				}
			}
			set {
				base.Text = value;
			}
		}

		protected void LoadList() {
			Items.Clear();
			if (ControlHelper.IsInRuntimeMode(this)) {
				Items.AddRange(m_Values.ConvertAll(item => (object)item).ToArray());
				AutoResize();
			}
		}
		protected virtual void FillItems() {
			if (IsHandleCreated && Items.Count == 0) {
				LoadList();
			}
		}
		/// <summary>
		/// Widens only the drop-down, to the widest formatted item plus two scroll bar widths,
		/// capped at 512. For example, a Width of 120, a scroll bar of 17 and text 300 wide give
		/// 334. With CheckScreenSize set, it shrinks by however far the right edge passes the
		/// screen width, but not below Width.
		/// </summary>
		public void AutoResize() {
			if (DroppedDown) return;
			int newWidth = Width;
			Font font = Font;
			int wScroll = SystemInformation.VerticalScrollBarWidth * 2;
			foreach (T item in m_Values) {
				Size size2 = TextRenderer.MeasureText(m_Formatter[item], font);
				newWidth = Math.Max(newWidth, size2.Width + wScroll);
			}
			newWidth = Math.Min(512, newWidth);
			if (CheckScreenSize) {
				int screenWidth = Screen.FromControl(this).Bounds.Width;
				Point point = PointToScreen(new Point(Left + newWidth, Top));
				if (screenWidth < point.X) {
					newWidth -= (point.X - screenWidth);
					newWidth = Math.Max(Width, newWidth);
				}
			}
			if (DropDownWidth != newWidth) DropDownWidth = newWidth;
		}
		/// <summary>
		/// Only ever widens, and it measures ToString() rather than the formatter's text.
		/// </summary>
		public void AdjustWidth() {
			int wScroll = SystemInformation.VerticalScrollBarWidth * 2;
			if (SelectedValue == null) return;
			int w = TextRenderer.MeasureText(SelectedValue.ToString(), Font).Width + wScroll;
			if (w > Width) {
				Width = w;
			}
		}
		protected bool CheckScreenSize;
		public Color DisabledForeColor { get; set; }
		public Color DisabledBackColor { get; set; }
		protected override void OnDrawItem(DrawItemEventArgs e) {
			string result;
			// An index outside m_Values, such as -1, draws _emptyItem.
			if (e.Index >= 0 && e.Index < m_Values.Count) {
				result = m_Formatter[m_Values[e.Index]];
			} else {
				result = _emptyItem;
			}
			Color foreColor = e.ForeColor;
			if (!Enabled) {
				Brush brush = new SolidBrush(DisabledBackColor);
				e.Graphics.FillRectangle(brush, e.Bounds);
				brush.Dispose();
				foreColor = DisabledForeColor;
			} else {
				e.DrawBackground();
			}
			e.Graphics.DrawString(result, e.Font, new SolidBrush(foreColor), e.Bounds);
			base.OnDrawItem(e);
		}
		
		public virtual T SelectedValue {
			get {
				if (SelectedIndex >= 0 && SelectedIndex < m_Values.Count)
					return m_Values[SelectedIndex];
				else 
					return default(T);
			}
			set {
				if (value != null) {
					// A non-null value may need the list filled first so that IndexOf can find it.
					if (m_Values.Count == 0 || Items.Count == 0) FillItems();
				}
				int index = m_Values.IndexOf(value);
				// A value that is not found gives -1 and clears the selection. The clamp keeps the
				// index within Items, so index 3 with Items empty becomes -1.
				SelectedIndex = Math.Min(index, Items.Count - 1);
			}
		}
	}

	[Browsable(false)]
	public class ExtListCombo<T, ListT> : ExtCombo<T> where ListT : FilteredExtList<T>, new() {
		public ExtListCombo() : this(new ListT(), DefaultFormatter, true) { }
		public ExtListCombo(Formatter<T> formatter)
			: this(new ListT(), formatter, true) {
		}
		
		public ExtListCombo(ListT list) : this(list, DefaultFormatter) { }
		public ExtListCombo(ListT list, Formatter<T> formatter)
			: this(list, formatter, false) {
		}
		public ExtListCombo(ListT list, Formatter<T> formatter, bool listOwned) :
				base(list, formatter) {
			m_List = list;
			m_Column = new ThisColumn<T>(formatter);
			DropDownStyle = ComboBoxStyle.DropDown;
			ListOwned = listOwned;
		}

		/// <summary>
		/// True only when the constructor created the list itself, and only then does Dispose
		/// dispose m_List.
		/// </summary>
		private readonly bool ListOwned;

		protected ListT m_List;
		protected string m_SearchText = "";
		protected int m_MaxItems = 1000000;
		protected ThisColumn<T> m_Column;
		protected bool m_Anywhere = false;
		protected override void Dispose(bool disposing) {
			if (disposing && ListOwned)	m_List.Dispose();
			base.Dispose(disposing);
		}
		protected override void OnDropDown(EventArgs e) {
			base.OnDropDown(e);
			FillItems();
		}
		protected override void OnDropDownClosed(EventArgs e) {
			base.OnDropDownClosed(e);
			// With a selection, Text is synced to it and the change is raised. Otherwise an item
			// whose ToString() equals the typed text is selected.
			if (SelectedValue != null) {
				string v = SelectedValue.ToString();
				if (v != Text) {
					Text = v;
					OnSelectedValueChanged(EventArgs.Empty);
				}
			} else {
				foreach (T item in m_Values) {
					if (item.ToString() == Text) {
						SelectedValue = item;
						break;
					}
				}
			}
			m_SearchText = "";
		}
		protected override void OnSelectedIndexChanged(EventArgs e) {
			base.OnSelectedIndexChanged(e);
			m_SearchText = "";
		}
		protected override void OnTextUpdate(EventArgs e) {
			base.OnTextUpdate(e);
			FindText(Text);
		}
		void FindText(string value) {
			m_SearchText = value;
			FillItems();
			// In prefix mode, typing "Ab" with a first match of "Abbey" shows "Abbey" with "bey"
			// selected, so the next key replaces the completion.
			if (!m_Anywhere && m_Values.Count > 0 && !string.IsNullOrEmpty(value)) {
				Text = m_Values[0].ToString();
				// Restored because setting Text can change the selection, and
				// OnSelectedIndexChanged clears m_SearchText.
				m_SearchText = value;
				Select(value.Length, Text.Length - value.Length);
			} else {
				// With no completion, the typed text is kept, the selection cleared and the caret
				// put at the end.
				if (Text != value) Text = value;
				SelectedIndex = -1;
				Select(value.Length, 0);
			}
		}
		protected override void OnKeyPress(KeyPressEventArgs e) {
			try {
				// A printable key with the list closed clears Text and opens the list, and the
				// base handler then enters the key.
				if (!DroppedDown && !char.IsControl(e.KeyChar)) {
					Text = "";
					DroppedDown = true;
				} else {
					// Backspace searches again with the text before the caret minus one character,
					// so "Abbey" with the caret at 2 searches "A".
					if (e.KeyChar == 8 && SelectionStart > 0) {
						FindText(Text.Substring(0, SelectionStart - 1));
						e.Handled = true;
						return;
					} else if (e.KeyChar == '\r' || e.KeyChar == 27) {
						DroppedDown = false;
						e.Handled = true;
						return;
					}
				}
			} catch { }
			base.OnKeyPress(e);
		}
		/// <summary>
		/// Unlike the base version, this always rebuilds m_Values from m_List using the search
		/// filter and-ed with the list's own Filter, passed through Tools.Head with m_MaxItems.
		/// </summary>
		protected override void FillItems() {
			Filter<T> filter = new ColumnStringFilter<T>(m_Column, new SearchFilter<string>(m_SearchText, m_Anywhere));
			if (m_List.Filter != null) {
				filter = filter.And(m_List.Filter);
			}
			m_Values = new List<T>(Tools.Head<T>(Tools.Filter<T>(m_List, filter.Test), m_MaxItems));
			LoadList();
		}
	}

	/// <summary>
	/// Fixes the list type to ExtList&lt;T&gt;. Its lists come from the caller, so they are not
	/// disposed with the control.
	/// </summary>
	[Browsable(false)]
	public class ExtListCombo<T> : ExtListCombo<T, ExtList<T>> {
		public ExtListCombo(ExtList<T> list) : this(list, DefaultFormatter) { }
		public ExtListCombo(ExtList<T> list, Formatter<T> formatter)
			: base(list, formatter) {
		}
	}
}
