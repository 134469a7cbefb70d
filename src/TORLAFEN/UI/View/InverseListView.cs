using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using TORLAFEN.UI.Layout;
using System.ComponentModel;
using System.Globalization;

namespace TORLAFEN.UI.View
{
  /// <summary>
  /// This class control inverse viewing of the list. Attributes are rows. list items - columns
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <typeparam name="ListT"></typeparam>
  /// <typeparam name="ViewT"></typeparam>
  public class InverseListView<T, ListT, ViewT> : ListView, IColumnSetupSupport, IListViewExport, IColumnAutoWidthSupport
    where T : class 
    where ListT : BaseExtList<T>, new()
    where ViewT : ExtView<T>, new()
  {

    /// <summary>
    /// Constructor
    /// </summary>
    public InverseListView()
      : this(new ListT(), new ViewT())
    {
    }

    /// <summary>
    /// Internal instance of a T-list
    /// </summary>
    protected ListT m_List;

    /// <summary>
    /// Constrols internals
    /// </summary>
    /// <param name="list">List instance</param>
    /// <param name="columnView">View instance</param>
    private InverseListView(ListT list, ViewT  columnView)
    {
      // The list's change event is hooked before the first refresh so later adds, removes and
      // edits reach the view; Dispose unhooks it.
      m_List = list;
      m_List.ListChanged += new ListEvent<T>(m_List_ListChanged);

      m_ColumnView = columnView;

      //Init the list parameters
      View = System.Windows.Forms.View.Details;
      // Virtual mode means rows are built on demand through OnRetrieveVirtualItem, so
      // VirtualListSize must always equal the number of non-hidden column states.
      VirtualMode = true;
      DoubleBuffered = true;
      FullRowSelect = true;
      AllowColumnReorder = false;

      // Column states must exist before RefreshList, which counts the visible ones to size the
      // rows.
      _ColumnStates = new ColumnStatesT<T, InverseColumnState>(m_ColumnView);

      RefreshList();

      // Widths gathered while building rows are applied on this 100 ms tick, not during the build
      // itself, so resizing never happens inside item retrieval.
      m_Timer.Tick += new EventHandler(m_Timer_Tick);
      m_Timer.Interval = 100;
      m_Timer.Start();
    }

    /// <summary>
    /// Disposing
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      // The timer and the list are released only on an explicit dispose; the finalizer path leaves
      // managed objects alone.
      if (disposing)
      {
        m_Timer.Dispose();
        m_Timer = null;
        m_List.ListChanged -= new ListEvent<T>(m_List_ListChanged);
        m_List.Dispose();
        m_List = null;
      }

      base.Dispose(disposing);
    }

    public new int VirtualListSize
    {
      get
      {
        return base.VirtualListSize;
      }
      set
      {
        base.VirtualListSize = value;
      }
    }

    private Timer m_Timer = new Timer();
    void m_Timer_Tick(object sender, EventArgs e)
    {
      UpdateWidths();
    }
    [Browsable(false)]
    public ListT List
    {
      get
      {
        return m_List;
      }
    }

    protected ExtView<T> m_ColumnView = null;
    public ExtView<T> ColumnView
    {
      get
      {
        return m_ColumnView;
      }
    }
    protected void m_List_ListChanged(BaseExtList<T> sender, ListEventAction<T> action)
    {
      // A Change action keeps the item count, so the cached rows are dropped and redrawn; any
      // other action may add or remove items, which means columns, so the whole layout is rebuilt.
      if (action.Type == ListActionType.Change)
      {
        // List changed, but number of items wasn't changed
        ClearCache();
        // With zero visible rows there is nothing to redraw.
        if (VirtualListSize > 0)
          RedrawItems(0, VirtualListSize - 1, false);
      }
      else
      {
        RefreshList();
      }
    }

    /// <summary>
    /// Built rows are kept by visible row index; every path that changes data or layout must clear
    /// this cache first.
    /// </summary>
    SortedList<int, ListViewItem> m_LICache = new SortedList<int, ListViewItem>();

    /// <summary>
    /// Rebuilds the layout: one row per visible attribute and one column per list item, plus column
    /// 0 for the row titles. For example, 5 states with 1 hidden and 3 items give 4 rows and 4
    /// columns.
    /// </summary>
    void RefreshList()
    {
      ClearCache();

      //Determine list capacity
      int capacity = 0;
      foreach (InverseColumnState state in ColumnStates)
      {
	      if (state.Visibility != "Hidden") capacity++;
      }

      VirtualListSize = capacity;

      // First item of the header is empty, as an overlay for a row names
      int i = 0;
      ColumnHeader header = new ColumnHeader();
      header.Text = "";
      // Existing headers are reused and only retitled, so user-set widths survive a refresh.
      CheckHeader(i++, header);

      foreach (T item in m_List)
      {
        header = new ColumnHeader();
        header.Text = m_ColumnView.DefaultColumn.GetString(item);
        header.TextAlign = m_ColumnView.DefaultColumn.Align;
        CheckHeader(i++, header);
      }
      // Trim the rest from the tail
      while (Columns.Count > i)
      {
        Columns.RemoveAt(i);
      }
    }

    private void CheckHeader(int index, ColumnHeader header)
    {
      if (Columns.Count <= index)
      {
        Columns.Add(header);
      }
      else
      {
        Columns[index].Text = header.Text;
        Columns[index].TextAlign = header.TextAlign;
      }
    }

    /// <summary>
    /// Retrieving an item 
    /// </summary>
    /// <param name="e"></param>
    protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
    {
      e.Item = GetItem(e.ItemIndex);
    }

    /// <summary>
    /// Returns a list item for the index
    /// </summary>
    /// <param name="index">Index</param>
    /// <returns>List view item for the index</returns>
    protected virtual ListViewItem GetItem(int index)
    {
      // A cached row is returned as it is; it stays stale until ClearCache runs.
      if (m_LICache.ContainsKey(index))
      {
        return m_LICache[index];
      }
      // Find a visible column for the index
      InverseColumnState state = GetVisibleColumn(index);
      if (state != null)
      {
        return m_LICache[index] = GetListViewItem(state);
      }
      else
      {
        // A placeholder is returned when the index is past the visible states, and it is not
        // cached.
        return GetDummyItem(index);
      }
    }

    private ListViewItem GetDummyItem(int index)
    {
      ListViewItem LI = new ListViewItem();
      foreach (ColumnHeader header in Columns)
      {
        LI.SubItems.Add("?");
      }
      return LI;
    }

    protected void ClearCache()
    {
      m_LICache.Clear();
    }

    /// <summary>
    /// Returns a column state for a given visible index
    /// </summary>
    /// <param name="index">Visible index</param>
    /// <returns></returns>
    protected InverseColumnState GetVisibleColumn(int index)
    {
      // Maps a visible row index to a state by skipping hidden states. For example, with
      // visibilities Normal, Hidden, Bold, index 1 gives the third state. This is linear in the
      // number of states.
      int visindex = -1;
      foreach (InverseColumnState state in ColumnStates)
      {
	      if (state.Visibility != "Hidden") visindex++;

	      if (visindex == index)
        {
          return state;
        }
      }
      return null;
    }

    /// <summary>
    /// Returns a list item based on a column state
    /// </summary>
    /// <param name="state">State</param>
    /// <returns></returns>
    protected virtual ListViewItem GetListViewItem(InverseColumnState state)
    {
      ListViewItem item = new ListViewItem(state.LocalizedTitle);
      if (state.Visibility == "Bold")
        item.Font = Tools.CreateNewFont(this.Font, System.Drawing.FontStyle.Bold);

      IColumn<T> c = m_ColumnView[state.Title];
      // An attribute with no matching view column still gets one empty cell per item column, so
      // the row has the same cell count as the header.
      if (c == null)
      {
        // This needs to be done for proper exception rendering
        for (int i = 1; i < Columns.Count; i++)
        {
          item.SubItems.Add(string.Empty);
        }
        return item;
      }

      // Widths are only recorded here; the timer applies them later.
      CheckColumnWidth(Columns[0], item.Text);

      // This must be false, or the per-cell fonts and colors below are ignored.
      item.UseItemStyleForSubItems = false;
      // For each columns check out values
      for (int i = 1; i < Columns.Count; i++)
      {
        T t;
        // Column i shows list item i-1; if the list is shorter than the columns, null is passed to
        // the column.
        if (m_List.Count < i) t = null;
        else t = m_List[i - 1];
        
        ListViewItem.ListViewSubItem li = item.SubItems.Add(c.GetString(t));
        if (state.Visibility == "Bold")
          li.Font = Tools.CreateNewFont(this.Font, System.Drawing.FontStyle.Bold);
        CheckColumnWidth(Columns[i], li.Text);

        // CustomColor.None falls through both branches and leaves default cell colors.
        if (_CustomColor == CustomColor.Fore)
        {
          li.ForeColor = GetColor(c.GetColor(t), this.ForeColor);
        }
        else if (_CustomColor == CustomColor.Back)
        {
          li.BackColor = GetColor(c.GetColor(t), this.BackColor);
        }
      }
      return item;
    }

    private Color GetColor(Color col, Color def)
    {
      // Color.Empty from a column means no custom color, so the grid's own color is used.
      if (col == Color.Empty) return def;
      return col;
    }

    protected CustomColor _CustomColor = CustomColor.Fore;
    /// <summary>
    /// This property allows different sort of customization of the rows and cells
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(typeof(CustomColor), "None")]
    public CustomColor CustomColor
    {
      get
      {
        return _CustomColor;
      }
      set
      {
        _CustomColor = value;
        RefreshList();
      }
    }

    protected virtual int MeasureColumnWidth(ColumnHeader header, string text, Font font)
    {
      // The 18 pixels are added padding beyond the measured text width.
      return TextRenderer.MeasureText(text, this.Font).Width + 18;
    }

    /// <summary>
    /// Checks to see if the column wider than it's width
    /// </summary>
    /// <param name="ch">Column header</param>
    /// <param name="text">Text to measure</param>
    private void CheckColumnWidth(ColumnHeader ch, string text)
    {
      // Keeps the largest width seen per column index since the last timer tick; a column only
      // grows here.
      int width = MeasureColumnWidth(ch, text, this.Font);

      int currwidth = ch.Width;
      if (m_Widths.ContainsKey(ch.Index))
      {
        currwidth = m_Widths[ch.Index];
      }
      if (currwidth < width)
        m_Widths[ch.Index] = width;

    }
    /// <summary>
    /// Autosizeing columns in backgroud
    /// </summary>
    private SortedList<int, int> m_Widths = new SortedList<int, int>();
    private void UpdateWidths()
    {
      // The pending widths are copied and cleared before the update, so widths recorded while this
      // runs wait for the next tick.
      if (m_Widths.Count == 0) return;
      SortedList<int, int> widths = new SortedList<int, int>(m_Widths);
      m_Widths.Clear();

      BeginUpdate();
      foreach (KeyValuePair<int, int> pair in widths)
      {
        // A column may be removed between recording its width and applying it.
        if (pair.Key >= Columns.Count) continue;
	      ColumnHeader CH = Columns[pair.Key];
	      CH.Width = pair.Value;
      }
      widths.Clear();
      EndUpdate();
    }

    /// <summary>
    /// Interactive column setup. Returns true if user exited with OK
    /// </summary>
    /// <returns></returns>
    public bool Execute()
    {
      bool SaveAll;
      return Execute(Resources.Localize("Row Setup"), false, out SaveAll);
    }

    public bool Execute(string Title, bool ShowSaveAll, out bool SaveAll)
    {
      SaveAll = false;

      ViewT def = new ViewT();

      // The view is rebuilt only when the selector returns true; otherwise it stays as it was.
      if (InverseColumnSelector.Execute(ColumnStates, m_ColumnView, Title))
      {
        ResetView();
        return true;
      }

      return false;
    }

    public ColumnStates ColumnStatesBase
    {
      get
      {
        return ColumnStates;
      }
    }

    protected ColumnStatesT<T, InverseColumnState> _ColumnStates;

    public ColumnStatesT<T, InverseColumnState> ColumnStates
    {
      get
      {
        // The states are checked against the current view before each read.
        _ColumnStates.CheckCurrentViewBeforeRead();
        return _ColumnStates;
      }
    }



    public void ResetView()
    {
      RefreshList();
    }




    #region IListViewExport Members

    /// <summary>
    /// This methos copies CSV of the current list to clipboard
    /// </summary>
    /// <param name="ToFile">Copy to fiel</param>
    public void ExportToCSV(bool ToFile)
    {
      if (ToFile)
      {
        ExportToCSV(List);
      }
      else
      {
        // For the clipboard, all CSV text is built in memory first.
        StringWriter writer = new StringWriter();
        ExportToCSV(writer, List);
        Clipboard.SetText(writer.ToString());
      }
    }

    public void ExportToCSV(IEnumerable<T> collection)
    {
      SaveFileDialog SFD = new SaveFileDialog();

      string defName = string.Empty;
      // The default file name comes from the nearest enclosing BasePanel header or, failing that,
      // Form title.
      for (Control parent = this.Parent; parent != null; parent = parent.Parent)
      {
        if (parent is BasePanel)
        {
          defName = (parent as BasePanel).HeaderText;
          break;
        }
        else if (parent is Form)
        {
          defName = (parent as Form).Text;
          break;
        }
      }

      // Removing prohibited charcters
      defName = defName.Replace(@"/", " ");
      defName = defName.Replace(@"\", " ");
      defName = defName.Replace(@"'", " ");
      defName = defName.Replace(@"""", " ");
      // Characters not allowed in Windows file names are replaced before the name is put in the
      // dialog.
      defName = defName.Replace(@"|", "I");
      defName = defName.Replace(@"<", " ");
      defName = defName.Replace(@">", " ");
      defName = defName.Replace(@":", " ");

      SFD.FileName = defName;
      SFD.Filter = Resources.Localize("CSV files|*.csv|All files|*.*");

      if (SFD.ShowDialog() == DialogResult.OK)
      {
        StreamWriter writer = null;
        try
        {
          writer = new StreamWriter(SFD.FileName);
        }
        catch (Exception x)
        {
          // When the file cannot be opened, the user is alerted and nothing is written.
          MessageDialog.AlertLocalized(FindForm(), "Cannot access file: {0}", x.Message);
        }
        if (writer != null)
        {
          try
          {
            ExportToCSV(writer, collection);
          }
          finally
          {
            // The writer is closed even if the export throws partway through.
            writer.Close();
          }
        }
      }
    }

    /// <summary>
    /// This method exports current table to CSV and writes a CSV to stream
    /// </summary>
    /// <param name="writer">Stream to write to</param>
    public void ExportToCSV(TextWriter writer, IEnumerable<T> collection)
    {
      // First headers
      bool first = true;
      string separator = ","; // Default separator
      // When the culture uses a comma as the decimal separator, ";" separates fields so numbers
      // stay in one field.
      if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
        separator = ";"; // to export to excel under RU

      // Headers
      foreach (ColumnHeader header in Columns)
      {
        if (!first)
        {
          writer.Write(separator);
        }
        else
        {
          first = false;
        }
        // The header line holds the column titles: the first cell is empty, then one title per
        // item.
        writer.Write(Tools.QuoteCSV(header.Text, separator));
      }
      writer.WriteLine();

      // Data
      foreach (InverseColumnState state in ColumnStates)
      {
        if (state.Visibility != "Hidden")
        {
          ListViewItem item = GetListViewItem(state);
          first = true;
          foreach (ListViewItem.ListViewSubItem subitem in item.SubItems)
          {
            if (!first)
            {
              writer.Write(separator);
            }
            else
            {
              first = false;
            }

            writer.Write(Tools.QuoteCSV(subitem.Text, separator));
          }
          writer.WriteLine();
        }
      }
    }

    #endregion

    #region IColumnSupportsSorting Members

    public string SortColumn
    {
      get
      {
        // NOT SUPPORTED
        return string.Empty;
      }
      set
      {
        // NOT SUPPORTED
      }
    }

    public bool SortReverse
    {
      get
      {
        // NOT SUPPORTED
        return false;
      }
      set
      {
        // NOT SUPPORTED
      }
    }

    #endregion

    #region IColumnAutoWidthSupport Members

    public bool ChangeAutoColumnWidthSupported
    {
      get
      {
        // NOT SUPPORTED
        return false;
      }
    }

    [Browsable(false)]
    public bool AutoColumnWidth
    {
      get;
      set;
    }

    #endregion
  }
}
