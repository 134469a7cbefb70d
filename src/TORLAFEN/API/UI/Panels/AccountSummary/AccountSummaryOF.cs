/*
 * Implements a generic account summary panel. The panel has a list of balance rows and a strip of
 * header items above it. Row 0 is always the account's TotalBalance. When AllCurrencies is set,
 * one row per balance follows. SetAccount rebuilds the list, and UpdateAccount overwrites rows in
 * place and reports each change. Each header item is a caption/value control that reads one column
 * of the header view, and is always filled from the total balance. Column visibility for both the
 * list and the header is kept in serializable column-state collections.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    /// <summary>
    /// A caption label and a value label that behave as a single control.
    /// </summary>
    public class SummaryHeaderItem<T> : UserControl where T : Balance
    {
        readonly IColumn<T> _column;
        private System.ComponentModel.IContainer components;
        private Label lbCaption;
        private Label lbValue;

        /// <summary>
        /// Parameterless form for the designer. _column stays null, so UpdateContent only works on
        /// items built with the two-argument constructor.
        /// </summary>
        public SummaryHeaderItem()
        {
            InitializeComponent();
        }

        public SummaryHeaderItem(string caption, IColumn<T> column) : this()
        {
            _column = column;
            lbCaption.Text = Resources.Localize(caption);
        }

        /// <summary>
        /// Sizes the control to both label widths side by side, using the caption's height. Both
        /// labels' SizeChanged events route here, so the item grows and shrinks with its text.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            Size = new System.Drawing.Size(lbCaption.Width + lbValue.Width, lbCaption.Height);
        }

        void lbCaption_SizeChanged(object sender, System.EventArgs e)
        {
            OnResize(System.EventArgs.Empty);
        }

        internal void UpdateContent(T balance)
        {
            lbValue.Text = _column.GetString(balance);
            lbValue.ForeColor = _column.GetColor(balance);
        }

        /// <summary>
        /// Re-raises label clicks as the control's own MouseDown, so the whole item responds to
        /// mouse input as one control.
        /// </summary>
        void BubbleMouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComResManagerForGenerics(typeof(SummaryHeaderItem<T>), "SummaryHeaderItem");
            lbCaption = new Label();
            lbValue = new Label();
            SuspendLayout();
            // 
            // lbCaption
            // 
            lbCaption.AutoEllipsis = true;
            resources.ApplyResources(lbCaption, "lbCaption");
            lbCaption.Name = "lbCaption";
            lbCaption.SizeChanged += lbCaption_SizeChanged;
            lbCaption.MouseDown += BubbleMouseDown;
            // 
            // lbValue
            // 
            lbValue.AutoEllipsis = true;
            resources.ApplyResources(lbValue, "lbValue");
            lbValue.Name = "lbValue";
            lbValue.SizeChanged += lbCaption_SizeChanged;
            lbValue.MouseDown += BubbleMouseDown;
            // 
            // SummaryHeaderItem
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbValue);
            Controls.Add(lbCaption);
            Name = "SummaryHeaderItem";
            ResumeLayout(false);
            PerformLayout();
        }
    }

    public class AccountSummaryOf<T, ViewT> : AccountSummary where T : Balance where ViewT : ExtView<T>, new()
    {
        /// <summary>
        /// Delegates to the list view's states, so saving or restoring them applies straight to the
        /// visible list.
        /// </summary>
        [XmlSerializable] public ColumnStatesT<T, InverseColumnState> ColumnStates { get { return SummaryListView.ColumnStates; } }
        [XmlSerializable] public ColumnStatesT<T, ColumnState> HeaderColumnStates { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            UpdateHeight();
        }

        /// <summary>
        /// Yields one header item for each visible header state whose column exists in HeaderView.
        /// Unknown titles and string-typed columns, such as EmptyColumn section headings, are
        /// skipped.
        /// </summary>
        protected override IEnumerable<Control> GetSummaryHeaderControls()
        {
            // Called before enumerating the states, as SetDefaultColumnStates also does.
            HeaderColumnStates.CheckCurrentViewBeforeRead();
            foreach (ColumnState columnState in HeaderColumnStates)
                if (columnState.Visible)
                {
                    IColumn<T> column = HeaderView[columnState.Title];
                    if (column == null || column.Type == typeof(string)) continue;
                    yield return new SummaryHeaderItem<T>(columnState.Title, HeaderView[columnState.Title]);
                }
        }

        public virtual AccountSummaryListView<T, BaseExtList<T>, ViewT> SummaryListView { get { return null; } }
        public override System.Type EntityType { get { return typeof(T); } }
        protected virtual ExtView<T> HeaderView { get { throw new System.NotImplementedException(); } }
        public override ListView ListView { get { return SummaryListView; } }

        /// <summary>
        /// Header items always show the total balance, whatever rows the list holds.
        /// </summary>
        protected override void UpdateHeaderItem(Control control)
        {
            ((SummaryHeaderItem<T>)control).UpdateContent((T)Account.TotalBalance);
        }

        protected override bool SetupHeader()
        {
            return ColumnSelectorExt.Execute(HeaderColumnStates, HeaderView, "Header Setup");
        }

        /// <summary>
        /// A title shows only if it is in defValues. Titles absent from the set are hidden, so the
        /// set must match the column titles exactly.
        /// </summary>
        protected void SetDefaultColumnStates(ColumnStatesT<T, ColumnState> columnStates, Set<string> defValues)
        {
            columnStates.CheckCurrentViewBeforeRead();
            for (int i = 0; i < columnStates.Count; i++)
                columnStates[i].Visible = defValues.Contains(columnStates[i].Title);
        }

        /// <summary>
        /// Same as the overload above, for inverse states, which use a Visibility value instead of
        /// a bool.
        /// </summary>
        protected void SetDefaultColumnStates(ColumnStatesT<T, InverseColumnState> columnStates, Set<string> defValues)
        {
            columnStates.CheckCurrentViewBeforeRead();
            for (int i = 0; i < columnStates.Count; i++)
                columnStates[i].Visibility = defValues.Contains(columnStates[i].Title)
                                                 ? ColumnVisibility.Normal
                                                 : ColumnVisibility.Hidden;
        }

        /// <summary>
        /// Needs one row for the total, plus one per balance when AllCurrencies is set. With 3
        /// balances and only 1 row present, SetAccount rebuilds to 4 rows. If the list is still
        /// short after that, an exception is thrown. The rows are then overwritten in place, and
        /// ChangedAt is called for each one so only those rows refresh.
        /// </summary>
        public override void UpdateAccount()
        {
            if (Account == null)
                throw new System.Exception("null account");
            if (SummaryListView.List.Count < GetBalancesCount())
                SetAccount();
            if (SummaryListView.List.Count < GetBalancesCount())
                throw new System.Exception("account is not set");
            int i = 0;
            SummaryListView.List[i] = Account.TotalBalance as T;
            SummaryListView.List.ChangedAt(0);
            i++;
            if (AllCurrencies)
                foreach (Balance balance in Account.Balances)
                {
                    // The cast throws if a balance is not a T.
                    T itemFrom = (T)balance;
                    SummaryListView.List[i] = itemFrom;
                    SummaryListView.List.ChangedAt(i);
                    i++;
                }
            base.UpdateAccount();
        }

        int GetBalancesCount()
        {
            if (!AllCurrencies) return 1;
            return Account.Balances.Count + 1;
        }

        protected override void SetAccount()
        {
            SummaryListView.List.Clear();
            // Uses "as", so a total that is not a T is stored as null.
            SummaryListView.List.Add(Account.TotalBalance as T);
            if (AllCurrencies)
                foreach (Balance balance in Account.Balances)
                {
                    T itemFrom = (T)balance;
                    SummaryListView.List.Add(itemFrom);
                }
            base.SetAccount();
        }

        /// <summary>
        /// The list view's height plus 30 pixels for the header strip.
        /// </summary>
        protected sealed override int DesiredHeight { get { return GetListViewHeight(SummaryListView) + 30; } }
        /// <summary>
        /// Height is recalculated only when the row setup dialog reports a change.
        /// </summary>
        protected override void SetupRows() { if (SummaryListView.Execute()) UpdateHeight(); }

        /// <summary>
        /// The base export runs first, then the list view is exported with false. The CSV export
        /// below passes true.
        /// </summary>
        public override void ExportToClipboard()
        {
            base.ExportToClipboard();
            SummaryListView.ExportToCSV(false);
        }

        public override void ExportToCSV()
        {
            base.ExportToCSV();
            SummaryListView.ExportToCSV(true);
        }

        protected override void SetupFont(System.Drawing.Font newFont)
        {
            base.SetupFont(newFont);
            SummaryListView.Font = newFont;
            // Resets the view after the font change so the list picks up the new font.
            SummaryListView.ResetView();
        }
    }
}
