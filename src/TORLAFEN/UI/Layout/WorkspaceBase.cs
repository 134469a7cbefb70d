using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using System.Drawing.Design;

namespace TORLAFEN.UI.Layout {
  #region ToolstripWidgets

  [ToolStripItemDesignerAvailability(
    ToolStripItemDesignerAvailability.ContextMenuStrip |
    ToolStripItemDesignerAvailability.ToolStrip |
    ToolStripItemDesignerAvailability.MenuStrip
  )]
  [DefaultProperty("Value")]
  public class ToolStripDateTimePicker : ToolStripControlHost {
    /// <summary>create a <see cref="ToolStripDateTimePicker"/> control </summary>
    public ToolStripDateTimePicker() : base(CreateControlInstance()) { }

    /// <summary>
    /// Name the <see cref="DateTimePicker"/> control.
    /// </summary>
    /// <param name="name">name of <b>Control</b></param>
    public ToolStripDateTimePicker(string name) : this() { Name = name; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ToolStripDateTimePicker(Control c) : base(c) { throw new NotSupportedException(); }

    static Control CreateControlInstance() {
      return new DateTimePicker();
    }

    /// <summary>
    /// Gets the underlying <see cref="DateTimePicker"/> control.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DateTimePicker DateTimePicker { get { return (Control as DateTimePicker); } }

    //Provide a default size
    protected override Size DefaultSize { get { return new Size(100, 22); } }

    /// <summary>Gets the currently displayed date and time.</summary>
    public DateTime Value { get { return DateTimePicker.Value; } set { DateTimePicker.Value = value; } }

    /// <summary>Get/Set the date and time format to use for display.</summary>
    /// <seealso cref="DateTimePicker.Format"/>
    public DateTimePickerFormat Format { get { return DateTimePicker.Format; } set { DateTimePicker.Format = value; } }

    /// <summary>Get/Set the custom date and time format to use for display.</summary>
    /// <seealso cref="DateTimePicker.CustomFormat"/>
    public string CustomFormat { get { return DateTimePicker.CustomFormat; } set { DateTimePicker.CustomFormat = value; } }

    /// <summary>Display an check box that enables or disables the <see cref="DateTimePicker"/>.</summary>
    public bool ShowCheckBox { get { return DateTimePicker.ShowCheckBox; } set { DateTimePicker.ShowCheckBox = value; } }

    /// <summary>Get/Set a value indicating whether the DateTimePicker’s value has been set.</summary>
    public bool Checked { get { return DateTimePicker.Checked; } set { DateTimePicker.Checked = value; } }

    /// <summary>Occurs when the <see cref="Value"/> property value has changed.</summary>
    public event EventHandler ValueChanged;

    ///<summary>Registers event handlers that you want to listen to.</summary>
    protected override void OnSubscribeControlEvents(Control control) {
      var dtp = control as DateTimePicker;
      if (dtp != null) {
        dtp.ValueChanged += Control_ValueChanged;
      }

      base.OnSubscribeControlEvents(control);
    }

    ///<summary>Unsubscribes the events you registered with in the Subscribeing.</summary>
    protected override void OnUnsubscribeControlEvents(Control control) {
      var dtp = control as DateTimePicker;
      if (dtp != null) {
        dtp.ValueChanged -= Control_ValueChanged;
      }

      base.OnUnsubscribeControlEvents(control);
    }

    protected override Padding DefaultMargin {
      // The margin is wider when the item sits in a drop-down than on a strip.
      get { return IsOnDropDown ? new Padding(2) : new Padding(1, 0, 1, 0); }
    }

    /// <summary>
    /// The event is re-raised with this host as the sender, not the inner control.
    /// </summary>
    void Control_ValueChanged(object sender, EventArgs e) {
      if (ValueChanged != null)
        ValueChanged(this, e);
    }

    /// <summary>
    /// Return the ToString of the host <see cref="DateTimePicker"/> control.
    /// </summary>
    /// <returns></returns>
    public override string ToString() {
      return Resources.Localize("Selected DateTime: {0}", Value);
    }
  }

  /// <summary>
  /// A toolstrip that contains <see cref="CheckBox"/>.
  /// </summary>
  [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
  public class ToolCheckBox : ToolStripControlHost {
    /// <summary>
    /// The top padding of 3 nudges the check box down to line up with other strip items.
    /// </summary>
    public ToolCheckBox() : base(new CheckBox { Padding = new Padding(0, 3, 0, 0), BackColor = Color.Transparent }) { }
    public CheckBox CheckBoxControl { get { return Control as CheckBox; } }

    /// <summary>
    /// Gets or sets a value indicating whether the control is checked.
    /// </summary>
    [DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Checked { get { return CheckBoxControl.Checked; } set { CheckBoxControl.Checked = value; } }


    #region CheckChanged
    public event EventHandler CheckedChanged;
    public void OnCheckedChanged(object sender, EventArgs e) {
      if (CheckedChanged != null) CheckedChanged(this, e);
    }
    protected override void OnSubscribeControlEvents(Control control) {
      base.OnSubscribeControlEvents(control);
      (control as CheckBox).CheckedChanged += OnCheckedChanged;
    }
    protected override void OnUnsubscribeControlEvents(Control control) {
      base.OnUnsubscribeControlEvents(control);
      (control as CheckBox).CheckedChanged -= OnCheckedChanged;
    }
    #endregion
  }

  #endregion

  /// <summary>
  /// A collection that contains all the recently closed windows, and controls the way of storing and sorting those windows.
  /// </summary>
  public class SavedPanelCollection {
    readonly List<SavedPanel> _views = new List<SavedPanel>();

    internal SavedPanelCollection() { }

    public int Count { get { return _views.Count; } }

    internal void Add(BasePanel basePanel, ViewRegistry.Category category) { _views.Add(new SavedPanel(basePanel, category)); }

    internal void Remove(SavedPanel savedPanel) { _views.Remove(savedPanel); }

    /// <summary>
    /// A sorted list of a pair of name and layout of each recent window.
    /// </summary>
    public IEnumerable<ToolStripMenuItem> GenerateMenuOfRecentItems() {
      // The loop runs in reverse so that the most recently added closed window appears first in
      // the menu.
      for (int i = _views.Count - 1; i >= 0; i--) {
        var view = _views[i];
        var item = new ToolStripMenuItem(view.Name, null, view.OnClick);
        yield return item;
      }
    }

    /// <summary>
    /// Extract the last saved view in the collection of recently closed windows.
    /// </summary>
    /// <returns>newly restored view, which is neither added into ViewRegistry nor shown in any form</returns>
    internal BasePanel ExtractLatest() {
      // This returns null when empty. Otherwise it extracts the entry at the last index, which is
      // the most recent one added.
      if (_views.Count == 0) return null;
      return _views[_views.Count - 1].Extract();
    }

    /// <summary>
    /// Extract the first recently closed view in the collection which has a Type of T and a StoredTag equal to tag.
    /// </summary>
    /// <returns>
    /// a restored view of type T or null if not found
    /// this view is neither added to the ViewRegistry nor shown in any form
    /// </returns>
    internal BasePanel ExtractByTag<T>(string tag) where T : BasePanel {
      // Entries with a null Tag never match. Both Tag and the exact runtime type must match, and a
      // subclass of T is not accepted. The most recently added matching entry wins.
      var extracted = _views.FindLast(s => s.Tag != null && s.Tag == tag && s.Type == typeof(T));
      return extracted == null ? null : extracted.Extract();
    }

    internal void Clear() {
      _views.Clear();
    }

    internal class SavedPanel {
      readonly XmlElement _storage;
      internal ViewRegistry.Category Category;

      internal SavedPanel(BasePanel bp, ViewRegistry.Category category) {
        Type = bp.GetType();
        Name = bp.HeaderText;
        // The layout is captured as XML at the moment of closing, so later changes to the panel
        // are not reflected.
        _storage = bp.DockContainer.GetConfig();
        Tag = bp.StoredTag;
        Category = category;
      }

      public string Name { get; private set; }
      public string Tag { get; private set; }
      public Type Type { get; private set; }

      internal void OnClick(object sender, EventArgs args) {
        BasePanel recent = Extract();
        ViewManager.Manager.Activate(recent, recent.Attribute.ActivateInForm);
      }

      /// <summary>
      /// Recreate a BasePanel from a saved layout.
      /// </summary>
      /// <returns>
      /// the restored view;
      /// this view is neither added to the ViewRegistry nor shown in any form
      /// </returns>
      internal BasePanel Extract() {
        // Each extraction builds a fresh container from the stored XML and removes the entry from
        // its category, so a saved panel can be restored only once through this path.
        var container = new DockContainer();

        container.ReadState(_storage, Type);  // create a new BasePanel from the XmlStorage
        Category.RecentlyClosedViews.Remove(this);// remove from recently closed categories.

        return container.BasePanel;
      }
    }
  }

  #region Menu Items

  /// <summary>
  /// Stores form specific data.
  /// </summary>
  [XmlSerializable]
  public class FormStorage : DialogStorage {
    /// <summary>
    /// Indicate the form is minimized/maximized/normalized.
    /// </summary>
    public FormWindowState WindowState;
  }

  /// <summary>
  /// A menu item to control whether or not show tab controls for all BasePanels
  /// </summary>
  sealed class ShowTabsMenuItem : ToolStripMenuItem {
    public ShowTabsMenuItem() {
      Text = Resources.Localize("Show Tabs");
      Checked = ViewManager.Manager.ShowTabs;
      // "Show Tabs" can be changed only while the layout is locked, which means dragging is off.
      Enabled = !DockManager.Instance.AllowDrag;
    }
    protected override void OnClick(EventArgs e) { ViewManager.Manager.ShowTabs = !ViewManager.Manager.ShowTabs; }
  }

  /// <summary>
  /// A menu item to control whether or not to allow the drag-and-drop of BasePanels
  /// </summary>
  sealed class LockWindowMenuItem : ToolStripMenuItem {
    public LockWindowMenuItem() {
      Text = Resources.Localize("Locked Layout");
      Checked = !DockManager.Instance.AllowDrag;
    }

    protected override void OnClick(EventArgs e) {
      DockManager.Instance.AllowDrag = !DockManager.Instance.AllowDrag;
      // The check mark mirrors the state after the toggle: checked means dragging is off.
      Checked = !DockManager.Instance.AllowDrag;
    }
  }

  /// <summary>
  /// A menu item to restore the layout to the predefined default.
  /// </summary>
  sealed class DefaultLayoutMenuItem : ToolStripMenuItem {
    public DefaultLayoutMenuItem(string defaultXMLResource) {
      Text = Resources.Localize("Restore Default Layout");
      // The item is hidden when no default layout resource was supplied.
      Visible = !string.IsNullOrEmpty(defaultXMLResource);
    }

    protected override void OnClick(EventArgs e) {
      ViewManager.Manager.Layout = WorkspaceHandlers.Instance.DefaultLayout;
      // The saved layout list is told that "Default" is now the last layout used.
      ViewManager.Manager.Layouts.LastUsed = "Default";
      ViewManager.Manager.ShowAllWindows();
    }
  }

  class CategoryMenuItem : ToolStripMenuItem {
    protected readonly ViewRegistry.Category Category;

    public CategoryMenuItem(ViewRegistry.Category category) {
      Category = category;
      Text = category.Attribute.Category;

      // A submenu is built when the category allows several views or already holds more than one.
      // Otherwise the item has no drop-down and OnClick activates the single view.
      if (Multiple || category.Count > 1) { // it is a menu
        if (category.Attribute.Multiple) {
          if (category.Attribute.MultipleMode == MultipleMode.MultipleExtendedMenu) {
            DropDownItems.Add(Resources.Localize("New Window"), null, CreateNewWindow);
            DropDownItems.Add(Resources.Localize("New Tab"), null, CreateNewView);
          }
          else {
            DropDownItems.Add(Resources.Localize("New..."), null, CreateNewView);
          }
          // The separator is added only when existing views will follow the "New" entries.
          if (category.First != null) {
            DropDownItems.Add(new ToolStripSeparator());
          }
        }
        Add(category);
      }
    }

    private BasePanel MainView { get { return Category.First; } }
    private bool Multiple { get { return Category.Attribute.Multiple || Category.Count > 1; } }

    protected void Add(ViewRegistry.Category category) {
      
      // A single-view category with no open view gets one entry that creates the view on demand.
      if (category.Count == 0 && !category.Attribute.Multiple) {
        DropDownItems.Add(category.Attribute.Category, null, (a, b) => {
          BasePanel bp = category.CreateNewView();
          if (bp != null)
            ViewManager.Manager.Activate(bp, false);
        });
      }
      else {
        foreach (BasePanel bp in category) {
          // The panel travels in the menu item's Tag, and the handler reads it back from the
          // sender.
          var item = new ToolStripMenuItem(AdjustTitle(bp), null, (sender, args) => ViewManager.Manager.Activate((sender as ToolStripMenuItem).Tag as BasePanel, bp.Attribute.ActivateInForm)) { Tag = bp };
          DropDownItems.Add(item);
        }
      }

      if (category.Attribute.Multiple && category.Count > 1) {
        DropDownItems.Add(new ToolStripSeparator());
        DropDownItems.Add(Resources.Localize("Tile"), null, TileCategory);

      }

      // The "Recently Closed" submenu is offered only for categories that allow multiple views.
      if (category.Attribute.Multiple && category.RecentlyClosedViews.Count > 0) {
        DropDownItems.Add(new ToolStripSeparator());
        var subMenus = new ToolStripMenuItem(Resources.Localize("Recently Closed"));
        foreach (var item in category.RecentlyClosedViews.GenerateMenuOfRecentItems()) {
          subMenus.DropDownItems.Add(item);
        }

        DropDownItems.Add(subMenus);
      }
    }

    internal static string AdjustTitle(BasePanel bp) {
      string title = bp.ShortTitle;
      // Order ticket titles are cut at the first "(" so the menu shows only the leading part. The
      // super-category names are compared after localization.
      if (bp.Attribute.SuperCategory == Resources.Localize("Order Tickets") || 
          bp.Attribute.SuperCategory == Resources.Localize("Repeating Orders")) {
        int i = title.IndexOf("(");
        if (i != -1) {
          title = title.Substring(0, i).Trim();
        }
      }
      return title;
    }

    private void CreateNewView(object sender, EventArgs args) {
      BasePanel bp = Category.CreateNewView();
      if (bp != null) {
        ViewManager.Manager.Activate(bp, false);
      }
    }

    private void CreateNewWindow(object sender, EventArgs args) {
      BasePanel bp = Category.CreateNewView();
      if (bp != null) {
        ViewManager.Manager.AddNewView(bp);
      }
    }

    /// <summary>
    /// Tiles every view of this category in one new independent form, with a grid shape chosen to
    /// match the screen's proportions. For example, with a 1600x900 working area, a 300x200 minimum
    /// view size and 5 views: aspect = 1600/900*1.5 ≈ 2.67, cols = round(sqrt(200/300*2.67*5)) = 3
    /// and rows = 2. Then colWidth ≈ 426.7, scale = min(900*0.8/2/200, 426.7/300) ≈ 1.42, each tile
    /// is about 426x284 and the form is 1278x568.
    /// </summary>
    private void TileCategory(object sender, EventArgs args) {
      Size size = UndockAll();
      // The count is kept at least 1 so that the grid arithmetic below never divides by zero.
      int count = Math.Max(1, Category.Count);
      Rectangle area = Screen.GetWorkingArea(new Form());
      double aspect = (double)area.Width / (double)area.Height * 1.5;
      int cols = (int)Math.Round(Math.Sqrt((double)size.Height / (double)size.Width * aspect * (double)count));
      // Clamping cols to the range 1..count keeps a very wide screen from producing empty columns.
      cols = Math.Max(1, cols);
      cols = Math.Min(count, cols);
      // This rounds up with integer arithmetic: 5 views in 3 columns gives 1 row plus 1 for the
      // remainder, so 2 rows.
      int rows = count / cols;
      if (count % cols != 0)
        rows++;
      // Only 80% of the working area is used in each direction, and one scale is applied to both
      // sides so the tiles keep the view's aspect ratio.
      double colWidth = (double)area.Width * 0.8 / (double)cols;
      double scale = Math.Min((double)area.Height * 0.8 / (double)rows / (double)size.Height, colWidth / (double)size.Width);
      Size prefSize = new Size((int)((double)size.Width * scale), (int)((double)size.Height * scale));
      FillTile(rows, cols, prefSize);

    }

    /// <summary>
    /// Every view is undocked before it is re-hosted in the tiled form. The size returned is the
    /// MinimumSize of the last view enumerated (its Size when no MinimumSize is set), or
    /// Size.Empty when the category has no views.
    /// </summary>
    private Size UndockAll() {
      Size size = Size.Empty;
      foreach (BasePanel bp in Category) {
        size = (bp.MinimumSize.Width > 0 && bp.MinimumSize.Height > 0) ? bp.MinimumSize : bp.Size;
        if (bp.DockContainer != null) {
          DockManager.Instance.Undock(bp.DockContainer, true);
        }
      }
      return size;
    }

    /// <summary>
    /// Builds the split tree in reading order: index 1 is the top-left tile, and row and col are
    /// zero-based and derived from index and cols.
    /// </summary>
    private void FillTile(int rows, int cols, Size prefSize) {
      int index = 0;
      Control last = null;
      VSplit rowSplit = null;
      Control mainContainer = null;
      foreach (BasePanel current in Category) {
        index++;
        DockContainer dockContainer = ViewManager.Manager.CreateContainer(current);
        dockContainer.Dock = DockStyle.Fill;
        dockContainer.Visible = true;
        if (last == null) {
          last = (mainContainer = dockContainer);
        }
        else {
          int row = (index - 1) / cols;
          int col = index - 1 - row * cols;
          // Every tile in the first row, and every later tile after the first of its row, is
          // chained to its left neighbour with a horizontal split.
          if (col > 0 || row == 0) {
            HSplit hsplit = new HSplit();
            hsplit.Dock = DockStyle.Fill;
            // Setting Ratio to col/(col+1) gives the existing left part col shares out of col+1,
            // so the columns come out equal. For example, col 1 gives 0.5 and col 2 gives 0.667.
            hsplit.Ratio = (double)col / (double)(col + 1);
            hsplit.One = last;
            hsplit.Two = dockContainer;
            last = hsplit;
            if (rowSplit != null && rowSplit.Two == null) {
              rowSplit.Two = hsplit;
            }
            if (rowSplit == null) {
              mainContainer = hsplit;
            }
          }
          else {
            // The first tile of each later row opens a vertical split under everything built so
            // far. Ratio row/(row+1) gives equal row heights in the same way.
            VSplit vsplit = new VSplit();
            vsplit.Dock = DockStyle.Fill;
            vsplit.Ratio = (double)row / (double)(row + 1);
            // Once a row split exists, it becomes the upper part, so earlier rows stay nested
            // together.
            vsplit.One = (((rowSplit == null) ? last : rowSplit));
            vsplit.Two = dockContainer;
            last = dockContainer;
            rowSplit = vsplit;
            mainContainer = vsplit;
          }
        }
      }
      // The form size is the tile size multiplied by the grid size, which is why prefSize is a
      // per-tile size here.
      CreateForm(new Size(prefSize.Width * cols, prefSize.Height * rows), mainContainer);
    }

    private void CreateForm(Size prefSize, Control mainContainer) {
      new DockForm {
        Contained = mainContainer,
        Size = prefSize,
        Independent = true
      }.Show();
    }

    /// <summary>
    /// An item with a drop-down keeps the default click behaviour and does not activate anything.
    /// </summary>
    protected override void OnClick(EventArgs e) {
      if (DropDownItems.Count > 0) {
        base.OnClick(e);
        return;
      }

      if (MainView == null) {
        Category.CreateNewView();
      }
      ViewManager.Manager.Activate(MainView, false);
    }
  }

  /// <summary>
  /// A menu item that has dropdown menu items for each sub category.
  /// </summary>
  sealed class SuperCategoryMenuItem : CategoryMenuItem {
    /// <summary>
    /// With a single category this behaves exactly like a CategoryMenuItem apart from the text.
    /// </summary>
    public SuperCategoryMenuItem(List<ViewRegistry.Category> categories) : base(categories[0]) {
      Text = Category.Attribute.SuperCategory;
      if (categories.Count == 1) {
        return;
      }

      // The items built by the base constructor for categories[0] are discarded and rebuilt for
      // all categories.
      DropDownItems.Clear();

      var exclusive = new List<ViewRegistry.Category>();
      var others = new List<ViewRegistry.Category>();
      int exclusiveCount = 0, othersCount = 0;
      foreach (var cat in categories) {
        if (cat.Attribute.MultipleMode == MultipleMode.Exclusive) {
          exclusive.Add(cat);
          exclusiveCount += cat.Count;
        }
        else {
          others.Add(cat);
          othersCount += cat.Count;
        }
      }

      // Exclusive categories are listed first. A null entry marks where a separator goes, and it
      // is added only when both groups have open views.
      exclusive.Sort();
      if (othersCount > 0 && exclusiveCount > 0) exclusive.Add(null);
      exclusive.AddRange(others);
      foreach (var cat in exclusive) {
        if (cat == null)
          DropDownItems.Add(new ToolStripSeparator());
        // A category of several views with none open: its entry makes the first (Add lists the open ones).
        else if (cat.Count == 0 && cat.Attribute.Multiple)
          DropDownItems.Add(cat.Attribute.Category, null, (a, b) => {
            BasePanel bp = cat.CreateNewView();
            if (bp != null)
              ViewManager.Manager.Activate(bp, false);
          });
        else
          Add(cat);
      }
    }
  }

  class RecentlyClosedMenuItem : ToolStripMenuItem {
    public RecentlyClosedMenuItem() { Text = Resources.Localize("Recently Closed"); }
  }
  #endregion
}
