/*
 * Extends the WinForms property grid with three behaviours: optional per-type localized property
 * descriptions, refreshing when the selected object reports a change, and filtering typed
 * characters for properties marked with OnlyNumericInputAttribute. The constructor hooks a
 * native-window key handler onto the inner grid view and each child control it gets, so every
 * WM_CHAR reaches CharPress. CharPress checks selectedInfo, which OnSelectedGridItemChanged
 * refills each time the selection moves. Calls that reach into the base grid run inside asserted
 * reflection and security permissions, and Find/SelectProperty let callers jump to a property by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;

namespace TORLAFEN.UI
{
  public class PropertyGrid : System.Windows.Forms.PropertyGrid
  {
    #region OnlyNumericInput attribute classes
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class OnlyNumericInputAttribute : Attribute
    {
      public OnlyNumericInputAttribute() { }
    }
    #endregion

    /// <summary>
    /// Types that already have a LocalizedTypeDescriptionProvider registered; a null list means
    /// localization is off.
    /// </summary>
    private List<Type> localizedTypes;

    /// <summary>
    /// One handler per hooked control; entries are removed again when the control's handle is
    /// destroyed.
    /// </summary>
    protected readonly List<KeyHandler> keyHandlers = new List<KeyHandler>();
    /// <summary>
    /// Attributes of the currently selected grid item, read by CharPress on each keystroke.
    /// </summary>
    protected readonly PropertyInfo selectedInfo = new PropertyInfo();

    #region constructors
    public PropertyGrid(bool localized = true)
    {
      InitializeComponent();

      // The grid view itself is hooked first, then its current children, and ControlAdded covers
      // children created later, such as editors.
      CreateKeyHandler(PropertyGridView);

      // subscribe to the PropertyGridView's ControlAdded event to create keyhandlers for any new child controls
      PropertyGridView.ControlAdded += PropertyGridView_ControlAdded;

      // make keyhandlers for current subcontrols
      foreach (var o in PropertyGridView.Controls)
      {
        var c = o as System.Windows.Forms.Control;
        CreateKeyHandler(c);
      }

      this.Localized = localized;
    }

    private void PropertyGridView_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
    {
      CreateKeyHandler(e.Control);
    }

    #region Constructor with IContainer used for Visual Studio IDE
    public PropertyGrid(System.ComponentModel.IContainer container) : this(true)
    {
      container.Add(this);
    }
    #endregion
    #endregion

    #region Properties

    /// <summary>
    /// Looks for a direct child whose Text is "PropertyGridView", and otherwise one level down for
    /// a control whose type is named PropertyGridView; returns null if neither is found.
    /// </summary>
    protected System.Windows.Forms.Control PropertyGridView
    {
      get
      {
        foreach (var c in Controls)
        {
          System.Windows.Forms.Control c_ = c as System.Windows.Forms.Control;
          if (c_.Text == "PropertyGridView")
              return c_;
          // Mono keeps the grid view one level down, inside a border control.
          foreach (System.Windows.Forms.Control d in c_.Controls)
              if (d.GetType().Name == "PropertyGridView")
                  return d;
        }
        return null;
      }
    }

    public bool Localized
    {
      get { return this.localizedTypes != null; }
      // Turning localization on keeps an existing list. Turning it off discards the list, so
      // selecting the same type again after re-enabling registers another provider.
      set { this.localizedTypes = value ? (this.localizedTypes ?? new List<Type>()) : null; }
    }

    public new object SelectedObject
    {
      get { return base.SelectedObject; }
      set
      {
        // The provider is added once per runtime type, on first selection while localization is
        // on.
        if (value != null && Localized)
        {
          Type t = value.GetType();

          if (!this.localizedTypes.Contains(t))
          {
            TypeDescriptor.AddProvider(new LocalizedTypeDescriptionProvider(t), t);
            this.localizedTypes.Add(t);
          }
        }
        // Unsubscribes from the old object before the base selection changes and subscribes to the
        // new one afterwards, so only the shown object can trigger Refresh.
        this.PropertyChangedEvent(false);
        WithAllPermissions(() => base.SelectedObject = value);
        this.PropertyChangedEvent(true);
      }
    }
    #endregion

    public override void Refresh()
    {
      WithAllPermissions(base.Refresh);
    }

    public void ExpandAllGridItems()
    {
      WithAllPermissions(((System.Windows.Forms.PropertyGrid)this).ExpandAllGridItems);
    }

    /// <summary>
    /// Nests the reflection assert around the security assert, so the action runs with both in
    /// effect.
    /// </summary>
    private void WithAllPermissions(SimpleDelegate action)
    {
      WithReflectionPermission(() => { WithSecurityPermission(action); });
    }

    private void WithReflectionPermission(SimpleDelegate action)
    {
      // Each assert is reverted in finally, even when the action throws.
      new System.Security.Permissions.ReflectionPermission(System.Security.Permissions.PermissionState.Unrestricted).Assert();
      try
      {
        action();
      }
      finally
      {
        System.Security.CodeAccessPermission.RevertAssert();
      }
    }

    private void WithSecurityPermission(SimpleDelegate action)
    {
      new System.Security.Permissions.SecurityPermission(System.Security.Permissions.PermissionState.Unrestricted).Assert();
      try
      {
        action();
      }
      finally
      {
        System.Security.CodeAccessPermission.RevertAssert();
      }
    }

    private void selectedObject_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      this.Refresh();
    }

    private void PropertyChangedEvent(bool subscribe)
    {
      var npc = base.SelectedObject as System.ComponentModel.INotifyPropertyChanged;
      if (npc != null)
      {
        if (subscribe)
          npc.PropertyChanged += selectedObject_PropertyChanged;
        else
          npc.PropertyChanged -= selectedObject_PropertyChanged;
      }
    }

    #region Handle OnlyNumericInput attribute
    /// <summary>
    /// Subclasses the control's window procedure so WM_CHAR can be swallowed before the control
    /// sees it; all other messages pass through unchanged.
    /// </summary>
    protected class KeyHandler :System.Windows.Forms.NativeWindow
    {
      private const int WM_CHAR = 0x0102;

      public readonly System.Windows.Forms.Control Source;
      public readonly PropertyGrid Owner;

      public KeyHandler(PropertyGrid owner, System.Windows.Forms.Control source)
      {
        this.Owner = owner;
        this.Source = source;
      }

      protected override void WndProc(ref System.Windows.Forms.Message m)
      {
        if (m.Msg == WM_CHAR)
        {
          char c = (char)m.WParam.ToInt32();
          //Allow BackSpace Key
          const Char backSpace = (char)8;
          // Backspace (char 8) is passed straight through without asking the owner, so editing
          // remains possible in numeric-only fields.
          if (c == backSpace)
          {
            base.WndProc(ref m);
            return;
          }
          bool handled = false;
          // When the owner sets handled, base.WndProc is skipped and the character never reaches
          // the control.
          Owner.CharPress(this, c, ref handled);
          if (!handled)
          {
            base.WndProc(ref m);
          }
        }
        else
        {
          base.WndProc(ref m);
        }
      }
    }

    protected PropertyGrid.KeyHandler CreateKeyHandler(System.Windows.Forms.Control source)
    {
      KeyHandler result = new KeyHandler(this, source);
      // Reading source.Handle forces the handle to be created if it does not exist yet.
      result.AssignHandle(source.Handle);
      source.HandleDestroyed += Source_HandleDestroyed;
      this.keyHandlers.Add(result);
      return result;
    }

    private void Source_HandleDestroyed(object sender, EventArgs e)
    {
      var c = sender as System.Windows.Forms.Control;
      if (c == null)
        return;
      // The handler is removed and the loop left at once, because the list is changed while it is
      // being enumerated.
      foreach (var h in this.keyHandlers)
      {
        if ((object)h.Source == (object)c)
        {
          h.Source.HandleDestroyed -= Source_HandleDestroyed;
          h.ReleaseHandle();
          this.keyHandlers.Remove(h);
          return;
        }
      }
    }

    protected class PropertyInfo
    {
      public OnlyNumericInputAttribute OnlyNumericInput;

      public void Reset()
      {
        this.OnlyNumericInput = null;
      }
    }

    protected override void OnSelectedGridItemChanged(System.Windows.Forms.SelectedGridItemChangedEventArgs e)
    {
      base.OnSelectedGridItemChanged(e);

      // reset selected info
      this.selectedInfo.Reset();

      // When no item or no descriptor is selected, selectedInfo stays reset, so no input filtering
      // applies.
      if (this.SelectedGridItem == null || this.SelectedGridItem.PropertyDescriptor == null)
        return;
      // get attributes
      foreach (var attr in this.SelectedGridItem.PropertyDescriptor.Attributes)
      {
        // The type must match exactly, so subclasses of the attribute would not enable filtering.
        if (attr.GetType() == typeof(OnlyNumericInputAttribute))
          this.selectedInfo.OnlyNumericInput = attr as OnlyNumericInputAttribute;
      }
    }

    /// <summary>
    /// Sets handled for any character that is not a digit, the culture's decimal separator or the
    /// culture's positive or negative sign. Example with a culture using ".": "5", "." and "-"
    /// pass, while "e" is blocked.
    /// </summary>
    protected void CharPress(KeyHandler sender, char character, ref bool handled)
    {
      // test onlynumeric input
      if (this.selectedInfo.OnlyNumericInput != null)
      {
        NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;
        string s = character.ToString();
        // Each separator is compared with a one-character string, so a separator longer than one
        // character can never match.
        if (!(char.IsDigit(character) || s == nfi.NumberDecimalSeparator 
          || s== nfi.PositiveSign || s == nfi.NegativeSign))
        {
          handled = true;
          return;
        }
      }
    }
    #endregion

    #region Context Menu
    private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
    {
      this.tsmiHelpPane.Checked = this.HelpVisible;
    }

    private void tsmiHelpPane_Click(object sender, EventArgs e)
    {
      this.HelpVisible = !this.HelpVisible;
    }
    #endregion

    protected override void OnSelectedObjectsChanged(EventArgs e)
    {
      base.OnSelectedObjectsChanged(e);
    }

    private System.Windows.Forms.GridItem Root
    {
      get
      {
        // Walks up Parent links from the selected item to the top item; returns null when nothing
        // is selected.
        if (this.SelectedGridItem == null)
          return null;
        System.Windows.Forms.GridItem parent = this.SelectedGridItem;
        while (parent.Parent != null)
          parent = parent.Parent;
        return parent;
      }
    }

    /// <summary>
    /// Depth-first search for the first item whose descriptor name equals Name. It only descends
    /// into Category and Root items, so nested properties of expandable values are not searched.
    /// </summary>
    private System.Windows.Forms.GridItem Find(System.Windows.Forms.GridItem parent, string Name)
    {
      foreach (System.Windows.Forms.GridItem item in parent.GridItems)
      {
        if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == Name)
          return item;
        if (item.GridItemType == System.Windows.Forms.GridItemType.Category
          || item.GridItemType == System.Windows.Forms.GridItemType.Root)
        {
          System.Windows.Forms.GridItem result = this.Find(item, Name);
          if (result != null)
            return result;
        }
      }
      return null;
    }

    public void SelectProperty(object Object, System.Reflection.PropertyInfo pi)
    {
      // Only pi.Name is used for the lookup; the Object argument does not take part.
      System.Windows.Forms.GridItem item = this.Find(this.Root, pi.Name);
      if (item != null)
      {
        // Exceptions from selecting or expanding the item are swallowed, leaving the selection
        // unchanged.
        try
        {
          this.SelectedGridItem = item;
          if (item.Expandable)
            item.Expanded = true;
        }
        catch 
        {
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          // Detaches from the selected object's PropertyChanged so that object keeps no reference
          // to the disposed grid.
          this.PropertyChangedEvent(false);
          if (this.components != null)
          {
            this.components.Dispose();
          }
        }
        base.Dispose(disposing);
      }
      catch 
      {
      }
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyGrid));
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.tsmiHelpPane = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiHelpPane});
      this.contextMenuStrip.Name = "contextMenuStrip";
      resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
      this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
      // 
      // tsmiHelpPane
      // 
      this.tsmiHelpPane.Name = "tsmiHelpPane";
      resources.ApplyResources(this.tsmiHelpPane, "tsmiHelpPane");
      this.tsmiHelpPane.Click += new System.EventHandler(this.tsmiHelpPane_Click);
      // 
      // PropertyGrid
      // 
      this.ContextMenuStrip = this.contextMenuStrip;
      resources.ApplyResources(this, "$this");
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem tsmiHelpPane;
  }
}
