/*
 * Base panel that shows an ExtList of T in a list view and narrows it with filter descriptions
 * kept in a per-type list in FilterConfig, which every panel of the same T shares. Setting
 * FilterDescription builds a Filter, pushes it into the list, syncs the filter actions and
 * refreshes the title. OnLoad matches a serialized description against the saved list by name.
 * OnShow and OnHide attach and detach the handlers for list changes and for edits to the saved
 * list, so the filter menu and the "title:count" tab text stay current only while the panel is
 * shown. New views are fresh panels of a given type with a chosen filter and copied column states.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.FilterEditor;
using BRIRETO.Filtering.Filters;
using System.Collections.Generic;

namespace TORLAFEN.API.UI {
    public class FilteredListPanel<T, ListT, ListViewT>
        : QuickViewPanel<ListViewT>,
        IFilteredListPanel<T>
        where T : class
        where ListT : ExtList<T>, new()
        where ListViewT : ExtListView<T, ListT>, IColumnSetupSupport, IListViewExport, new() {

        /// <summary>
        /// Last row count seen; -1 matches no real count, so the next list change after a reset
        /// always refreshes the title.
        /// </summary>
        protected int lastCount = -1;

        /// <summary>
        /// Set while an UpdateTitle call is queued, so a burst of list changes posts only one call;
        /// UpdateTitle clears it.
        /// </summary>
        bool deferredUpdateTitle = false;

        [XmlSerializable]
        public BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> _FilterDescription;

        private EventOnFilter<T> _EventOnFilter;

        private System.ComponentModel.IContainer components;
        public ActionGroup groupFilters;
        public ActionGroup groupViews;
        public TORLAFEN.UI.Actions.Action actFilters;
        public TORLAFEN.UI.Actions.Action actFilterManager;
        public TORLAFEN.UI.Actions.Action actNoFilter;
        public TORLAFEN.UI.Actions.Action actNewView;

        /// <summary>
        /// Parameterless delegate type used to queue UpdateTitle through BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();

        public FilteredListPanel() {
            // Starts with an empty description, which the FilterDescription setter would treat as
            // no filter.
            _FilterDescription = new TORLAFEN.UI.View.FilterDescription<T>();
            // Uses ListView before InitializeComponent, so the list view must already exist once
            // the base constructor returns.
            PreventRegisterColumnProvider();

            InitializeComponent();
        }

        // for calling from inherited panels
        public FilteredListPanel(TORLAFEN.UI.View.FilterDescription<T> FilterDescription)
            : this() {
            // save custom filter
            if (FilterDescription != null && FilterDescription.Conditions.Count > 0) {
                // Runs the no-filter action before the given description is applied; this happens
                // only when the description has conditions.
                actNoFilter.Execute();
                this.FilterDescription = FilterDescription;
            }
        }

        private void PreventRegisterColumnProvider() {
            FilterConfig.Instance.RegisterColumnProvider<T>(ListView.ColumnView);
        }

        /// <summary>
        /// Fetched from FilterConfig on each access, so edits made by any panel of the same T show
        /// up here.
        /// </summary>
        protected BRIRETO.Filtering.FilterDescriptions.FilterDescriptionList<T> FilterDescriptionList {
            get { return FilterConfig.Instance.GetFilters<T>(); }
        }
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Detect Filter with this Name
            if (_FilterDescription != null && !DesignMode) {
                // The indexer lookup is overridden by a linear scan over Filters whenever a
                // description with an equal Name is found there.
                BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> filterDesc = FilterDescriptionList[_FilterDescription.Name];
                foreach (BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> desc in FilterDescriptionList.Filters) {
                    if (desc.Name == _FilterDescription.Name) {
                        filterDesc = desc;
                        break;
                    }
                }
                // When a saved description matches, it replaces the deserialized one through the
                // setter, which also syncs the actions and title.
                if (filterDesc != null)
                    FilterDescription = filterDesc;

                // Reapply Filter
                Filter = _FilterDescription.CreateFilter();
                actFilters.Enabled = actFilterManager.Enabled = actNoFilter.Enabled = true;
            }
            else
                actFilters.Enabled = actFilterManager.Enabled = false;
            // Runs on every load, so the title shows the current filter and count even when
            // filtering stays disabled.
            UpdateTitle();
        }

        protected internal override void OnShow() {
            base.OnShow();
            FilterDescriptionList.Changed += new EventHandler(FilterDescriptionList_Changed);
            ListView.List.ListChanged += List_ListChanged;
            // The menu is rebuilt on each show because the saved list may have changed while the
            // panel was hidden.
            FillFilters();
        }

        protected internal override void OnHide() {
            // Assigning null makes the setter unhook, zero and dispose any current event-on-filter
            // helper.
            this.EventOnFilter = null;
            ListView.List.ListChanged -= List_ListChanged;
            // Removing a newly built delegate works because delegates compare equal by target and
            // method.
            FilterDescriptionList.Changed -= new EventHandler(FilterDescriptionList_Changed);
            base.OnHide();
        }

        void FilterDescriptionList_Changed(object sender, EventArgs e) {
            FillFilters();
        }

        protected virtual void FillFilters() {
            List<Object> Cases = FilterDescriptionList.Filters.ConvertAll(fd => fd as Object);
            // Inserting at index 0 in reverse order gives a menu of: filter manager, an
            // empty-string entry, no filter, then each saved filter in list order.
            Cases.Insert(0, actNoFilter);
            Cases.Insert(0, string.Empty);
            Cases.Insert(0, actFilterManager);
            actFilters.Cases = Cases;
        }

        void List_ListChanged(BaseExtList<T> sender, ListEventAction<T> action) {
            // Progress notifications never change the count, so they are ignored.
            if (action.Type == ListActionType.Progress)
                return;
            if (lastCount != ListView.List.Count) {
                lastCount = ListView.List.Count;
                // Once the control exists, the update is posted through InvokeControl and runs
                // later; before that, the title is set at once.
                if (Created) {
                    if (!deferredUpdateTitle) {
                        deferredUpdateTitle = true;
                        TORLAFEN.Singleton<InvokeControl>.Instance.BeginInvoke(new SimpleDelegate(UpdateTitle));
                    }
                } else
                    UpdateTitle();
            }
        }

        protected void UpdateTitle() {
            // Sets the caption to TabHeader, for example "All:42" for an unfiltered list of 42
            // rows.
            Text = String.Format("{0}", TabHeader);
            deferredUpdateTitle = false;
        }

        public virtual Filter<T> Filter {
            get { return ListView.List.Filter; }
            set {
                // Resetting the count forces the next list change to refresh the title after
                // refiltering.
                lastCount = -1;
                ListView.List.Filter = value;
            }
        }

        [XmlSerializable]
        public virtual BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> FilterDescription {
            get { return _FilterDescription; }
            set {
                // Null is ignored and the previous description stays in force.
                if (value != null) {
                    _FilterDescription = value;
                    Filter = _FilterDescription.CreateFilter();
                    // The no-filter state is chosen when the built filter is the shared NoFilter
                    // instance, or when the description has no name and no conditions, as the
                    // empty one created by actNoFilter_Click does.
                    if (Filter == Singleton<NoFilter<T>>.Instance || (String.IsNullOrEmpty(_FilterDescription.Name) && _FilterDescription.Conditions.Count == 0)) {
                        actNoFilter.Checked = true;
                        actFilters.SelectedCase = null;
                    } else {
                        actNoFilter.Checked = false;
                        actFilters.SelectedCase = _FilterDescription;
                    }
                    UpdateTitle();
                }
            }
        }

        public override string ShortTitle {
            get {
                // Priority: the description's name, then "All" for a description with no
                // conditions, then the filter's own text, and "All" as the last fallback.
                if (FilterDescription != null) {
                    if (!String.IsNullOrEmpty(FilterDescription.Name))
                        return FilterDescription.Name;
                    else if (FilterDescription.Conditions.Count == 0)
                        return Resources.Localize("All");
                }
                if (Filter != null && !(Filter is NoFilter<T>))
                    return Filter.ToString();
                return Resources.Localize("All");
            }
        }

        public override string TabHeader {
            get {
                // Reads the row count on each call, so the count reflects the filtered list at
                // that moment.
                return String.Format("{0}:{1}", ShortTitle, ListView.List.Count);
            }
            set {
                base.TabHeader = value;
            }
        }

        private void actFilters_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case) {
            // The cast yields null for any entry that is not a filter description, and the setter
            // then changes nothing.
            FilterDescription = Case as TORLAFEN.UI.View.FilterDescription<T>;
        }

        private void actFilterManager_Click(object sender, EventArgs e) {
            // A null result from the dialog leaves the current filter untouched.
            TORLAFEN.UI.View.FilterDescription<T> res = FilterDialog.Execute<T>(this.FilterDescriptionList, this.FilterDescription as TORLAFEN.UI.View.FilterDescription<T>, this.ListView.SelectedObject, false, Category);
            if (res != null)
                FilterDescription = res;
        }

        private void actNoFilter_Click(object sender, EventArgs e) {
            FilterDescription = new TORLAFEN.UI.View.FilterDescription<T>();
        }

        // create new view by copying the backing filter of another view
        // this function is so ugly, but what it does is the repeating of the same ceremonial described in the method below
        public static BasePanel NewFilterView<PanelT>(BasePanel Original) {
            // With no source panel, the dialog starts from an empty description under the "New
            // View" category.
            string FilterCategory = Resources.Localize("New View");
            BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> FDescription = new BRIRETO.Filtering.FilterDescriptions.FilterDescription<T>();
            if (Original != null) {
                // The cast assumes the source panel is a FilteredListPanel of the same type
                // arguments.
                FDescription = (Original as FilteredListPanel<T, ListT, ListViewT>).FilterDescription;
                FilterCategory = Original.Category;
            }
            FDescription = FilterDialog.Execute<T>(FilterConfig.Instance.GetFilters<T>(), FDescription as TORLAFEN.UI.View.FilterDescription<T>, default(T), false, FilterCategory);
            if (FDescription != null) {
                // PanelT needs a public parameterless constructor for Activator.CreateInstance.
                FilteredListPanel<T, ListT, ListViewT> tmpPanel = Activator.CreateInstance(typeof(PanelT)) as FilteredListPanel<T, ListT, ListViewT>;
                tmpPanel.FilterDescription = FDescription;
                if (Original != null)
                    (Original as FilteredListPanel<T, ListT, ListViewT>).ColumnStates.CopyTo(tmpPanel.ColumnStates);
                // The view is reset after the column states are copied, so the copied layout is
                // applied.
                tmpPanel.ListView.ResetView();
                ViewManager.Manager.AddNewView(tmpPanel);
                // Save newly created filter to filterdescriptionlist
                FilterConfig.Instance.GetFilters<T>().Add(FDescription);
                // Returns null when the dialog is cancelled; in that case no panel is created and
                // nothing is saved.
                return tmpPanel;
            } else
                return null;
        }

        /// <summary>
        /// Same steps as NewFilterView, but the new panel takes this panel's own runtime type,
        /// columns and category.
        /// </summary>
        private void actNewView_Click(object sender, EventArgs e) {
            // do not replace FilterDesciption with new filter -- there will be no default filter suggestions if so
            TORLAFEN.UI.View.FilterDescription<T> FDescription = FilterDialog.Execute<T>(this.FilterDescriptionList, this.FilterDescription as TORLAFEN.UI.View.FilterDescription<T>, this.ListView.SelectedObject, false, Category);
            if (FDescription != null) {
                FilteredListPanel<T, ListT, ListViewT> tmpPanel = Activator.CreateInstance(this.GetType()) as FilteredListPanel<T, ListT, ListViewT>;
                tmpPanel.FilterDescription = FDescription;
                this.ColumnStates.CopyTo(tmpPanel.ColumnStates);
                tmpPanel.ListView.ResetView();
                ViewManager.Manager.AddNewView(tmpPanel);
                // Save newly created filter to filterdescriptionlist
                FilterDescriptionList.Add(FDescription);
            }
        }

        protected EventOnFilter<T> EventOnFilter {
            get { return _EventOnFilter; }
            set {
                // The old helper is unhooked, its counter reset to zero and then disposed before
                // the new one takes its place.
                if (_EventOnFilter != null) {
                    _EventOnFilter.SelectLastTriggered -= EventOnFilter_SelectLastTriggered;
                    _EventOnFilter.UpdateCounter(0, null);
                    _EventOnFilter.Dispose();
                    _EventOnFilter = null;
                }
                _EventOnFilter = value;
                if (_EventOnFilter != null) {
                    _EventOnFilter.SelectLastTriggered += EventOnFilter_SelectLastTriggered;
                    // Each new helper receives the commands this panel type supplies.
                    _EventOnFilter.Commands.AddRange(EventOnFilterCommands);
                }
            }
        }

        void EventOnFilter_SelectLastTriggered(T item) {
            // Selects the item the helper last reported as triggered.
            ListView.SelectedObject = item;
        }

        protected virtual EventCommand[] EventOnFilterCommands {
            // Empty by default; derived panels override this to add commands.
            get { return new EventCommand[] { }; }
        }
        
        /// <summary>
        /// The list filter is replaced before base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) components.Dispose();
                // Detaching filter
                ListView.List.Filter = new NoFilter<T>();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the filter and view action groups and wires their handlers; the constructor
        /// taking a description uses actNoFilter, so this must run first.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComResManagerForGenerics(typeof(FilteredListPanel<T, ListT, ListViewT>), "FilteredListPanel");
            this.groupFilters = new ActionGroup();
            this.actFilters = new TORLAFEN.UI.Actions.Action();
            this.actNoFilter = new TORLAFEN.UI.Actions.Action();
            this.actFilterManager = new TORLAFEN.UI.Actions.Action();
            this.groupViews = new ActionGroup();
            this.actNewView = new TORLAFEN.UI.Actions.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupFilters);
            this.actionList.ActionGroups.Add(this.groupViews);
            // 
            // groupFilters
            // 
            this.groupFilters.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
                this.actFilters,
                this.actNoFilter,
                this.actFilterManager});
            this.groupFilters.Name = "groupFilters";
            resources.ApplyResources(this.groupFilters, "groupFilters");
            // 
            // actFilters
            // 
            this.actFilters.HasCases = true;
            this.actFilters.IntroductionDate = new DateTime(2007, 12, 20, 0, 0, 0, 0);
            this.actFilters.Name = "actFilters";
            resources.ApplyResources(this.actFilters, "actFilters");
            this.actFilters.CaseClick += new CaseEventHandler(this.actFilters_CaseClick);
            // 
            // actNoFilter
            // 
            this.actNoFilter.AutoUsing = false;
            this.actNoFilter.IntroductionDate = new DateTime(2007, 12, 20, 0, 0, 0, 0);
            this.actNoFilter.Name = "actNoFilter";
            resources.ApplyResources(this.actNoFilter, "actNoFilter");
            this.actNoFilter.Click += new EventHandler(this.actNoFilter_Click);
            // 
            // actFilterManager
            // 
            this.actFilterManager.AutoUsing = false;
            this.actFilterManager.IntroductionDate = new DateTime(2007, 12, 20, 0, 0, 0, 0);
            this.actFilterManager.Name = "actFilterManager";
            resources.ApplyResources(this.actFilterManager, "actFilterManager");
            this.actFilterManager.Click += new EventHandler(this.actFilterManager_Click);
            // 
            // groupViews
            // 
            this.groupViews.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
                this.actNewView});
            this.groupViews.Name = "groupViews";
            resources.ApplyResources(this.groupViews, "groupViews");
            // 
            // actNewView
            // 
            this.actNewView.IntroductionDate = new DateTime(2007, 12, 20, 0, 0, 0, 0);
            this.actNewView.Name = "actNewView";
            resources.ApplyResources(this.actNewView, "actNewView");
            this.actNewView.Click += new EventHandler(this.actNewView_Click);
            // 
            // FilteredListPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "FilteredListPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
