/*
 * Shows Log entries in a quick-view list panel whose filter is restored from the capture
 * configuration at construction and written back when the panel hides. All filter changes go
 * through the Current property, whose setter rebuilds the list's filter, so the constructor, the
 * filter dialog and serialization behave alike. The Clear action empties both the shared log
 * collection and the view's list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.FilterEditor;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.DalraTor.UI
{
    public class qvLogPanel : QuickViewPanel<LogListView>
    {
        public qvLogPanel()
        {
        }
    }

    [BusinessPanel("AutoX Log", MultipleMode = MultipleMode.AllowMultiple, SuperCategory = "AutoX")]
    public class LogPanel : qvLogPanel, IDropDragDdeLinkView
    {
        private IContainer components;
        #region Designer

        private ActionGroup groupLog;
        private TORLAFEN.UI.Actions.Action actFilter;
        private ContextMenuStrip contextMenuStrip;
        private TORLAFEN.UI.Actions.Action actClear;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.groupLog = new TORLAFEN.UI.Actions.ActionGroup();
            this.actFilter = new TORLAFEN.UI.Actions.Action();
            this.actClear = new TORLAFEN.UI.Actions.Action();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // _ListView
            // 
            this._ListView.ContextMenuStrip = this.contextMenuStrip;
            this._ListView.Size = new System.Drawing.Size(176, 95);
            // 
            // groupLog
            // 
            this.actionList.ActionGroups.Add(this.groupLog);
            this.groupLog.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actFilter,
            this.actClear});
            this.groupLog.Name = "groupLog";
            this.groupLog.Text = "Log";
            // 
            // actFilter
            // 
            this.actFilter.CaseEditor = null;
            this.actFilter.Name = "actFilter";
            this.actFilter.Text = "Filter...";
            this.actFilter.ToolTipText = "Edit Filter";
            this.actFilter.Click += new System.EventHandler(this.actFilter_Click);
            // 
            // actClear
            // 
            this.actClear.CaseEditor = null;
            this.actClear.Name = "actClear";
            this.actClear.Text = "Clear";
            this.actClear.Click += new System.EventHandler(this.actClear_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 26);
            // 
            // LogPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "LogPanel";
            this.Controls.SetChildIndex(this._ListView, 0);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Construction
        public LogPanel()
        {
            InitializeComponent();
            // Assigning through Current rather than _Current applies the saved filter to the list
            // right away.
            Current = CaptureManager.Instance.Config.LastLogFilter;
        }
        #endregion

        #region Commands
        public override System.Windows.Forms.ContextMenuStrip ContextMenu
        {
            get { return contextMenuStrip; }
        }
        #endregion

		protected internal override void OnHide()
		{
			// Saves the active filter so the next LogPanel opened starts with it.
			CaptureManager.Instance.Config.LastLogFilter = Current;
			base.OnHide ();
		}

        private FilterDescription<Log> _Current = new FilterDescription<Log>();
        private void EditFilter()
        {
            FilterConfig.Instance.RegisterColumnProvider(ListView.ColumnView);
            FilterDescription<Log> result = FilterDialog.Execute<Log>(CaptureManager.Instance.Config.LogFilters, Current, ListView.SelectedObject, false, "Log");
            // A null result leaves the existing filter in place.
            if (result != null)
            {
                Current = result;
            }
        }

        [XmlSerializable]
        public FilterDescription<Log> Current
        {
            get { return _Current; }
            set
            {
                _Current = value;
                // Each assignment replaces the list filter with a fresh one built from the
                // description.
                ListView.List.Filter = _Current.CreateFilter();
            }
        }

        #region IDropDragDdeLinkView Members
        public void Initialize(IDropDragDdeLinkSupport support)
        {
            // Each Log is keyed by its ID as text; the names that follow are the fields offered
            // for linking.
            support.Register<Log, LogExtList>(ListView, new Field<Log, string>.ReadCallback(delegate(Log log) { return log.ID.ToString(); }), "Signal",
                "Workspace", "Interval", "ReportType", "Message", "Timespan", "Level");
        }
        #endregion

        #region Actions
        private void actFilter_Click(object sender, EventArgs e)
        {
            EditFilter();
        }

        private void actClear_Click(object sender, EventArgs e)
        {
            // The stored logs and the view's list are cleared separately, so neither keeps old
            // entries.
            CaptureManager.Instance.Logs.Clear();
            ListView.List.Clear();
        }
        #endregion
    }
}
