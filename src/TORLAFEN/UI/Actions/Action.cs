using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace TORLAFEN.UI.Actions
{
    /// <summary>
    /// Determines events for <see cref="Action"/>'s cases.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="obj">The data of the event.</param>
    public delegate void CaseEventHandler(Action sender, object obj);

    /// <summary>
    /// Determines events for getting details of an <see cref="Action"/>'s case.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="details">The data of the event.</param>
    public delegate void CaseDetailsEventHandler(Action sender, ActionCaseDetails details);

    /// <summary>
    /// Represents a high level component defining a particular user's action.
    /// </summary>
    [ToolboxItem(false), DesignTimeVisible(false), DefaultProperty("Text"), DefaultEvent("Click")]
    public class Action : Component, ICloneable
    {
        public DateTime IntroductionDate { get; set; } = DateTime.MinValue;

        internal ActionList ActionList;
        private string _name = string.Empty;

        /// <summary>
        /// Gets the list of components this instance of <see cref="Action"/> is associated with.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.List<ActionSupportComponent> Components { get; } = new System.Collections.Generic.List<ActionSupportComponent>();
        /// <summary>
        /// Gets or sets a user-defined object associated with this instance.
        /// </summary>
        public object Tag;

        private string _text;
        private string _localizedText;
        private bool _canLocalizeText;
        private bool _checked;
        private bool _enabled = true;
        private bool _visible = true;
        private string _localizedToolTip;
        private bool _canLocalizeToolTip;
        private string _toolTipText;
        private Image _image;
        private int _imageIndex = -1;
        private Image _overlayImage;
        private int _overlayImageIndex = -1;
        private bool _useOverlayImage;
        private Keys _shortcut;
        private bool _hasCases;
        private bool _customChecked;
        private bool _treeCases;
        private System.Collections.IEnumerable _cases;
        private object _selectedCase;
        private Type _caseEditor;
        private Image _shownImage;
        private object _executeOwner;

        #region Constructors and Component-style methods

        /// <summary>
        /// Clearing the shortcut here also removes its registration with the shortcut catcher.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Shortcut = Keys.None;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Name and Localization

        private bool ShouldSerializeIntroductionDate()
        {
            return IntroductionDate != DateTime.MinValue;
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// The hash follows Name, which can change. An action stored in a hashed collection must
        /// not be renamed while it is there.
        /// </summary>
        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        internal ActionGroup Group
        {
            get { return ActionList?.FindGroup(this); }
        }

        /// <summary>
        /// Generates the name for the specified component. If the component
        /// already has a name, it is returned. Otherwise, an
        /// automatic name if generated based off the component's
        /// class name and site name.
        /// </summary>
        public static string GetComponentName(IComponent component, string defaultNameValue)
        {
            var autoNameStub = string.Empty;

            if (string.IsNullOrEmpty(defaultNameValue))
            {
                if (component.Site != null)
                {
                    autoNameStub = component.Site.Name;
                }

                return autoNameStub ?? String.Empty;
            }

            return defaultNameValue;
        }


        /// <summary>
        /// Gets and sets the name of the <see cref="Action"/> object itself. Equals
        /// to the component name.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            // The name is read from the designer site when one exists. The getter itself can raise
            // a name-change notification on the list.
            get
            {
                var oldName = _name;
                if (Site != null)
                    _name = Site.Name;

                _name = GetComponentName(this, _name);

                if (_name != oldName)
                    ActionList?.OnNameChanged(this, oldName);

                return _name;
            }
            set
            {
                // Reads the old name through the getter, which can first sync it with the site.
                var oldName = Name;
                _name = value;

                if (Site != null)
                    Site.Name = value;

                ActionList?.OnNameChanged(this, oldName);
            }
        }

        /// <summary>
        /// Provides a localized text for the action.
        /// </summary>
        [Browsable(false)]
        public string LocalizedText
        {
            get
            {
                // Computed lazily and cached. Text and ToolTipText reset the cache. Without text,
                // the name is used.
                if (_localizedText == null)
                {
                    if (!_canLocalizeText)
                    {
                        _localizedText = _text;
                    }
                    else
                    {
                        if (_text != null)
                            _localizedText = Resources.LocalizeIf(_text);
                    }
                    if (_localizedText == null)
                        _localizedText = Name;
                }

                return _localizedText;
            }
        }

        /// <summary>
        /// The label used to identify the action.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Localizable(true)]
        public string Text
        {
            // A null or empty value is ignored, so text can't be cleared back to the name.
            get { return _text ?? Name; }
            set
            {
                if (!string.IsNullOrEmpty(value) && value != _text)
                {
                    _text = value;
                    _canLocalizeText = !Resources.IsLocalized(_text);
                    _localizedText = null;
                    // The tooltip is derived from the text, so its cache is reset as well.
                    _localizedToolTip = null;

                    OnPropChanged(asc =>
                    {
                        asc.SetText();
                        asc.SetToolTipText();
                    });
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a user can activate the action.
        /// </summary>
        /// <returns>
        /// true if the action is active; otherwise, false.
        /// </returns>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnPropChanged(asc => asc.SetEnabled());
                }
            }
        }

        private bool ShouldSerializeEnabled()
        {
            return !_enabled;
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    OnPropChanged(asc => asc.SetChecked());
                }
            }
        }

        private bool ShouldSerializeChecked()
        {
            return _checked;
        }

        /// <summary>
        /// Gets or sets whether the action object is visible in the appropriate components.
        /// </summary>
        /// <returns>
        /// true if the action is visible; otherwise, false.
        /// </returns>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropChanged(asc => asc.SetVisible());
                }
            }
        }

        private bool ShouldSerializeVisible()
        {
            return !_visible;
        }

        public bool RefreshControlText { get; set; } = true;

        private bool ShouldSerializeRefreshControlText()
        {
            return !RefreshControlText;
        }

        /// <summary>
        /// Provides a localized text for the action.
        /// </summary>
        [Browsable(false)]
        public string LocalizedToolTipText
        {
            get
            {
                if (_localizedToolTip == null)
                {
                    if (!_canLocalizeToolTip)
                    {
                        // A tooltip text that can't be localized is used as is. Without one, the
                        // localized text with mnemonics removed is used.
                        _localizedToolTip = _toolTipText ?? RemoveSingleAmpersand(LocalizedText);
                    }
                    else
                    {
                        if (_toolTipText != null)
                            _localizedToolTip = Resources.LocalizeIf(_toolTipText);
                        else
                        {
                            _localizedToolTip = RemoveSingleAmpersand(LocalizedText);
                        }
                    }
                }
                return _localizedToolTip;
            }
        }

        /// <summary>
        /// Removes mnemonic ampersands but keeps escaped ones. "Save &amp;&amp; E&amp;xit" becomes
        /// "Save &amp; Exit". Non-breaking spaces already in the text collapse the same way.
        /// </summary>
        internal static string RemoveSingleAmpersand(string value)
        {
            return !String.IsNullOrEmpty(value)
                ? value.Replace("&&", "\xA0\xA0").Replace("&", "").Replace("\xA0\xA0", "&")
                : value;
        }

        /// <summary>
        /// Gets or sets a text to be displayed in tool tips for this action.
        /// </summary>
        [Localizable(true)]
        public string ToolTipText
        {
            get { return _toolTipText ?? Text; }
            set
            {
                if (_toolTipText != value)
                {
                    _toolTipText = RemoveSingleAmpersand(value);
                    _localizedToolTip = null;

                    _canLocalizeToolTip = !Resources.IsLocalized(_toolTipText);
                    OnPropChanged(asc => asc.SetToolTipText());
                }
            }
        }

        internal bool ShouldSerializeToolTipText()
        {
            return !string.IsNullOrEmpty(_toolTipText);
        }
        #endregion

        #region Image property
        /// <summary>
        /// Gets the <see cref="ImageList"/> that is associated with this action.
        /// </summary>
        [Browsable(false)]
        public ImageList ImageList
        {
            get { return ActionList?.Images; }
        }

        [TypeConverter(typeof(ImageIndexConverter))]
        public int ImageIndex
        {
            // An index outside the current image list reads as -1. The stored index is kept in
            // case the list grows later.
            get
            {
                if (_imageIndex > -1 && (ImageList == null || (_imageIndex >= ImageList.Images.Count)))
                {
                    return -1; //this way through compatibility reasons
                }

                return _imageIndex;
            }
            set
            {
                // Choosing an index drops the direct image, since GetImage prefers the direct
                // image.
                if (value > -1)
                {
                    _image = null;
                }
                _imageIndex = value;
                // Clearing the cached composite makes ShownImage rebuild it.
                _shownImage = null;
                RefreshImage();
            }
        }
        
        private bool ShouldSerializeImageIndex()
        {
            return _imageIndex != -1;
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                _imageIndex = -1;
                _shownImage = null;
                RefreshImage();
            }
        }

        public Image OverlayImage
        {
            get { return _overlayImage; }
            set
            {
                _overlayImage = value;
                _shownImage = null;
                RefreshImage();
            }
        }

        [TypeConverter(typeof(ImageIndexConverter))]
        public int OverlayImageIndex
        {
            get
            {
                if (_overlayImageIndex > -1 && (ImageList == null || (_overlayImageIndex >= ImageList.Images.Count)))
                {
                    return -1; //this way through compatibility reasons
                }

                return _overlayImageIndex;
            }
            set
            {
                if (_overlayImageIndex != value)
                {
                    if (value > -1)
                    {
                        _overlayImage = null;
                    }
                    _overlayImageIndex = value;
                    _shownImage = null;
                    RefreshImage();
                }
            }
        }
        
        private bool ShouldSerializeOverlayImageIndex()
        {
            return _overlayImageIndex != -1;
        }

        [DefaultValue(false)]
        public bool UseOverlayImage
        {
            get { return _useOverlayImage; }
            set
            {
                if (_useOverlayImage != value)
                {
                    _useOverlayImage = value;
                    _shownImage = null;
                    RefreshImage();
                }
            }
        }

        public bool AutoUsing { get; set; } = true;

        [DefaultValue(true)]
        public bool Configurable { get; set; } = true;

        private bool ShouldSerializeName()
        {
            return !string.IsNullOrEmpty(Name);
        }

        internal bool ShouldSerializeText()
        {
            return _text != null;
        }

        internal bool ShouldSerializeImage()
        {
            return Image != null;
        }

        internal bool ShouldSerializeOverlayImage()
        {
            return OverlayImage != null;
        }

        #endregion

        #region Clipboard

        /// <summary>
        /// Gets or sets the shortcut keys associated with the <see cref="Action"/>.
        /// </summary>
        /// <returns>
        /// One of the <see cref="Keys"/> values.
        /// </returns>
        public Keys Shortcut
        {
            get { return _shortcut; }
            set
            {
                // The shortcut catcher is updated before the field, because it needs both the old
                // and the new keys.
                if (Shortcut != value)
                {
                    ActionActivityCatcher.AssignShortcut(this, value, _shortcut);
                    _shortcut = value;

                    OnPropChanged(asc => asc.SetShortcut());
                }
            }
        }

        private bool ShouldSerializeShortcut()
        {
            return _shortcut != Keys.None;
        }

        /// <summary>
        /// Gets whether the <see cref="Shortcut"/> is associated with 'split button' group. Such shortcuts don't 
        /// highlight corresponded action's icon.
        /// </summary>
        /// <returns>
        /// true if the action group is associated with 'split button'; otherwise, false.
        /// </returns>
        [DefaultValue(false)]
        public bool SplitButton { get; set; }

        /// <summary>
        /// Gets or sets whether this instance of action can be used by various actions list
        /// as may support the action (if its name is the same).
        /// </summary>
        /// <returns>
        /// true if the action instance is local; otherwise, false.
        /// </returns>
        [DefaultValue(false)]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Determines whether the action object is treated enumerable.
        /// </summary>
        public bool HasCases
        {
            get { return _hasCases; }
            set
            {
                if (_hasCases != value)
                {
                    _hasCases = value;
                    OnPropChanged(asc => asc.SetCases());
                }
            }
        }

        private bool ShouldSerializeHasCases()
        {
            return _hasCases;
        }

        public bool CustomChecked
        {
            get { return _customChecked; }
            set
            {
                if (_customChecked != value)
                {
                    _customChecked = value;
                    OnPropChanged(asc => asc.SetCases());
                }
            }
        }

        private bool ShouldSerializeCustomChecked()
        {
            return _customChecked;
        }

        public bool TreeCases
        {
            get { return _treeCases; }
            set
            {
                if (_treeCases != value)
                {
                    _treeCases = value;
                    OnPropChanged(asc => asc.SetCases());
                }
            }
        }

        private bool ShouldSerializeTreeCases()
        {
            return _treeCases;
        }

        [Browsable(false)]
        public System.Collections.IEnumerable Cases
        {
            get { return _cases; }
            set
            {
                // Replacing the sequence with one that has equal items in the same order does
                // nothing, so components aren't refreshed.
                if (!ReferenceEquals(_cases, value))
                {
                    if (_cases != null && value != null)
                    {//check equality
                        if (EnumEquals(_cases, value)) return;
                    }
                    _cases = value;
                    OnPropChanged(asc => asc.SetCases());
                }
            }
        }

        private bool ShouldSerializeCases()
        {
            return false;
        }

        /// <summary>
        /// Compares the items in order with Equals. Sequences of different length are not equal,
        /// and two empty sequences are equal.
        /// </summary>
        internal static bool EnumEquals(System.Collections.IEnumerable e1, System.Collections.IEnumerable e2)
        {
            if (ReferenceEquals(e1, e2)) return true;
            if ((e1 == null) || (e2 == null)) return false;

            var e1Enumerator = e1.GetEnumerator();
            var e2Enumerator = e2.GetEnumerator();
            while (true)
            {
                var e1Continue = e1Enumerator.MoveNext();
                var e2Continue = e2Enumerator.MoveNext();
                if (e1Continue != e2Continue) return false;
                if (!e1Continue) return true;
                if (!Equals(e1Enumerator.Current, e2Enumerator.Current)) return false;
            }
        }

        [Browsable(false)]
        public object SelectedCase
        {
            get { return _selectedCase; }
            set
            {
                if (!Equals(_selectedCase, value))
                {
                    _selectedCase = value;
                    OnPropChanged(asc => asc.SetCases());
                }
            }
        }

        private bool ShouldSerializeSelectedCase()
        {
            return false;
        }

        /// <summary>
        /// A CaseDetails handler takes priority. Otherwise only cases that are actions get details,
        /// and for any other case this returns null.
        /// </summary>
        internal ActionCaseDetails GetDetails(object @case, string text)
        {
            ActionCaseDetails details = null;
            if (CaseDetails != null)
            {
                details = new ActionCaseDetails(@case, text);
                CaseDetails.Invoke(this, details);
            }
            else if (@case is Action)
            {
                details = new ActionCaseDetails(@case, text);

                var action = @case as Action;
                details.Image = action.ShownImage;
                details.Tooltip = action.LocalizedToolTipText;
                details.Enabled = action.Enabled;
                details.Checked = action.Checked;
            }

            return details;
        }

        [Browsable(false), DefaultValue(null)]
        public Type CaseEditor
        {
            get { return _caseEditor; }
            set
            {
                // Types that aren't UITypeEditor subclasses are ignored without an error.
                if (value != null && value.IsSubclassOf(typeof(UITypeEditor)))
                    _caseEditor = value;
            }
        }
        #endregion

        #region Common methods
        private void OnPropChanged(Action<ActionSupportComponent> method)
        {
            Components.ForEach(method);
        }

        /// <summary>
        /// Each component is bound at most once. Components that the list can't support are
        /// skipped. In design mode no click handler is attached.
        /// </summary>
        public void Add(Component component)
        {
            var asc = Components.Find(c => ReferenceEquals(c.Component, component));
            if (asc == null)
            {
                asc = ActionList.CreateSupport(this, component);
                if (asc == null) return;

                if (!DesignMode)
                {
                    asc.Subscribe(OnClick);
                }

                asc.SetAll();
                Components.Add(asc);
            }
        }
        protected void OnItemRemoved(object sender, ToolStripItemEventArgs e)
        {
            ActionList.SetAction(e.Item, TORLAFEN.UI.Actions.ActionList.NoAction);
        }

        bool ShouldSerializeAutoUsing()
        {
            return !AutoUsing;
        }

        [Obsolete("Obsolete since shortcuts don't need additional external processing")]
        [Browsable(false)]
        public bool HasUnprocessedShortcut
        {
            get
            {
                if (Shortcut == Keys.None) return false;

                foreach (var asc in Components)
                    if (asc.ExecuteOnShortcut)
                        return true;

                return false;
            }
        }

        internal void RefreshImage()
        {
            OnPropChanged(asc => asc.SetImage());
        }

        [Browsable(false)]
        public Image ShownImage
        {
            get
            {
                if (_shownImage == null)
                {
                    var image = GetImage(_image, ImageIndex);
                    var overlayImage = _useOverlayImage ? GetImage(_overlayImage, OverlayImageIndex) : null;

                    _shownImage = ImposeImages(image, overlayImage);
                }
                return _shownImage;
            }
        }

        private Image GetImage(Image image, int imageIndex)
        {
            if (image != null)
                return image;
            // Needs ActionList to be set, unlike the ImageIndex getter, which treats a null list
            // as having no image.
            if ((imageIndex > -1) && (imageIndex < ActionList.Images.Images.Count))
                return ActionList.Images.Images[imageIndex];
            return null;
        }

        /// <summary>
        /// The overlay is drawn at the top-left corner of a copy of the base image. Without a base
        /// image, no image is shown.
        /// </summary>
        private static Image ImposeImages(Image image, Image overlayImage)
        {
            if ((overlayImage == null) && (image != null))
            {
                return image;
            }
            if (image == null)
                return null;

            var result = (Image)image.Clone();
            using (var gr = Graphics.FromImage(result))
            {
                gr.DrawImage(overlayImage, new Point(0, 0));
                return result;
            }
        }
        
        /// <summary>
        /// Executes the action perforly by the action handlers.
        /// </summary>
        public void Execute()
        {
            OnClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// Removes itself from the list of actions
        /// </summary>
        public void Remove()
        {
            Group.Actions.Remove(this);
        }

        public void Remove(Component component)
        {
            var asc = Components.Find(c => ReferenceEquals(c.Component, component));
            if (asc != null)
            {
                if (!DesignMode)
                {
                    asc.Unsubscribe(OnClick);
                }
                Components.Remove(asc);
            }
        }
        #endregion

        /// <summary>
        /// Occurs while the <see cref="Action"/> is executed (clicked, selected) by the user.
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Occurs when it's necessary to calculate the state (enable, check) of the <see cref="Action"/>.
        /// </summary>
        public event EventHandler Update;

        /// <summary>
        /// Occurs when the user selects a certain case of the action.
        /// </summary>
        public event CaseEventHandler CaseClick;

        /// <summary>
        /// Occurs when it's necessary to determine representative information of some case.
        /// </summary>
        public event CaseDetailsEventHandler CaseDetails;
        public object GetExecuteOwner()
        {
            return _executeOwner;
        }

        /// <summary>
        /// When onlyOwn is true and no Update handler is attached, nothing is computed.
        /// </summary>
        internal void OnUpdate(bool onlyOwn)
        {
            if (ActionList.OwnerDisposed) return;
            if (ActionList.DesignAtRuntime)
            {
                Enabled = true;
                return;
            }

            if (Update != null)
                Update.Invoke(this, EventArgs.Empty);
            else if (!onlyOwn)
            {
                ActionList.RaiseUpdate(this);
            }
        }

        private void OnClick(object sender, EventArgs args)
        {
            if (ActionList.DesignAtRuntime || ActionList.OwnerDisposed) return;

            _executeOwner = sender;

            // Updates the state first, so a disabled or hidden action doesn't run.
            if (Click != null || ActionList.IsClickable)
            {
                OnUpdate(false);
                if (!Enabled || !Visible) return;
            }
            
            // Actions that have cases are recorded in OnCaseClick instead.
            if (CaseClick == null)
                ActivityMonitor.RaiseNewEvent(this, sender);

            if (Click != null)
                Click.Invoke(this, args);
            else //for actions with no implementations (categories, using in menus)
                ActionList.RaiseClick(this);
            OnUpdate(false); //a click handler may change smth, so force calc its state
        }

        internal void OnCaseClick(object sender, object obj)
        {
            // Clicking the case that is already selected, or a case that is itself an action, does
            // nothing.
            if (ActionList.DesignAtRuntime || obj is Action || Equals(SelectedCase, obj) || ActionList.OwnerDisposed) 
                return;

            ActivityMonitor.RaiseNewEvent(this, sender, obj);
            _executeOwner = null;
            SelectedCase = obj;
            CaseClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Only the text is copied. Every other setting, the handlers and the bound components are
        /// not.
        /// </summary>
        public object Clone()
        {
            return new Action()
            {
                Text = Text
            };
        }
    }
}
