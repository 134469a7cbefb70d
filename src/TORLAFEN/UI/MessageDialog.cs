/*
 * Builds and shows a message-box form for alerts, yes/no or OK/Cancel confirmations and
 * three-button questions. The many static overloads feed a few core methods: Alert,
 * ConfirmLocalized, Confirm and Show. Each core method creates a dialog, fills the protected
 * fields and then calls ShowDialog, or Show for modeless alerts. The fields must be set before
 * showing, because the Load handler reads them to set button captions, hide Cancel, pick the icon
 * and reveal the suppress checkbox. Init then sizes the form around the text. OwnerStyle overloads
 * turn the style into an owner form through GetOwnerForStyle, and icon bitmaps come from a static
 * cache that every dialog shares.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
    public partial class MessageDialog : DialogBase, IMessageDialog
    {
        /// <summary>
        /// Message body. Init copies it into the label, and AdjustLabelSize measures it when the
        /// label would be too wide.
        /// </summary>
        protected string _Text;
        /// <summary>
        /// Window caption. Alert and ConfirmLocalized fall back to the localized app title, but the
        /// Confirm and Show paths assign it as given, null included.
        /// </summary>
        protected string _Header;
        /// <summary>
        /// When true, the Load handler relabels OK and Cancel as Yes and No. The DialogResults stay
        /// OK and Cancel.
        /// </summary>
        protected bool _YesNo;
        /// <summary>
        /// Marks a one-button alert. Load hides Cancel, narrows the button panel and picks the
        /// Information icon instead of Question.
        /// </summary>
        protected bool _Alert;
        /// <summary>
        /// Shows the checkbox panel. Confirm and Show use it as "do not ask again", while Alert
        /// reuses it as the opt-in for its action.
        /// </summary>
        protected bool _Supress;
        protected string _SupressText;

        /// <summary>
        /// Both constructors set the same two flags after building the controls. The modeless Alert
        /// path turns EnsureTopMost back off.
        /// </summary>
        public MessageDialog()
        {
            InitializeComponent();
            this.StoreParameters = false;
            this.EnsureTopMost = true;
        }

        public MessageDialog(Form owner)
            : base(owner)
        {
            InitializeComponent();
            this.StoreParameters = false;
            this.EnsureTopMost = true;
        }

        /// <summary>
        /// Explicit interface member that forwards to the static ConfirmLocalized. The instance it
        /// is called on plays no part.
        /// </summary>
        bool IMessageDialog.ConfirmLocalized(OwnerStyle owner, string text, string header = null, bool hasYesNoButtons = true, bool showInTaskbar = false, params string[] args)
        {
            return ConfirmLocalized(owner, text, header, hasYesNoButtons, showInTaskbar, args);
        }

        public static void Alert(Form owner, string alerttext)
        {
            // Every overload that sets no header ends in the core Alert, which puts the localized
            // app title in the caption.
            Alert(owner, alerttext, null, null, null, null, false, false, null);
        }

        /// <summary>
        /// An alert owned by the window the user works in.
        /// </summary>
        public static void Alert(string alerttext)
        {
            Alert(OwnerStyle.LastFocused, alerttext);
        }

        public static void Alert(OwnerStyle owner, string alerttext)
        {
            Alert(GetOwnerForStyle(owner), alerttext, null, null, null, null, false, false, null);
        }

        public static void Alert(Form owner, string alerttext, bool showInTaskbar)
        {
            // With showInTaskbar true, the dialog gets its own taskbar entry even though it has an
            // owner.
            Alert(owner, alerttext, null, null, null, null, false, false, null, showInTaskbar);
        }

        public static void Alert(OwnerStyle owner, string alerttext, bool showInTaskbar)
        {
            Alert(GetOwnerForStyle(owner), alerttext, null, null, null, null, false, false, null, showInTaskbar);
        }

        public static void AlertExceptionMessage(Form owner, Exception ex, bool modeless = false)
        {
            // Only the exception's Message is shown, not its type or stack. With modeless true,
            // the dialog is returned by the core Alert but dropped here.
            Alert(owner, ex.Message, null, null, null, null, false, modeless);
        }

        public static void AlertExceptionMessage(OwnerStyle owner, Exception ex, bool modeless = false)
        {
            Alert(GetOwnerForStyle(owner), ex.Message, null, null, null, null, false, modeless);
        }

        public static void AlertLocalized(Form owner, string alerttextformat, params object[] p)
        {
            Alert(owner, Resources.Localize(alerttextformat, p), null, null, null, null, false, false, null);
        }

        public static void AlertLocalized(OwnerStyle owner, string alerttextformat, params object[] p)
        {
            Alert(GetOwnerForStyle(owner), Resources.Localize(alerttextformat, p), null, null, null, null, false, false, null);
        }

        public static MessageDialog AlertModeless(Form owner, string alerttext)
        {
            // The modeless overloads return the live dialog so the caller can close it later. The
            // modal overloads block until the user closes it.
            return Alert(owner, alerttext, null, null, null, null, false, true, null);
        }

        public static MessageDialog AlertModeless(OwnerStyle owner, string alerttext)
        {
            return Alert(GetOwnerForStyle(owner), alerttext, null, null, null, null, false, true, null);
        }

        public static MessageDialog AlertModelessLocalized(Form owner, string alerttextformat, params object[] p)
        {
            return Alert(owner, Resources.Localize(alerttextformat, p), null, null, null, null, false, true, null);
        }

        public static MessageDialog AlertModelessLocalized(OwnerStyle owner, string alerttextformat, params object[] p)
        {
            return Alert(GetOwnerForStyle(owner), Resources.Localize(alerttextformat, p), null, null, null, null, false, true, null);
        }

        /// <summary>
        /// The callback receives the untranslated format string and its arguments, not the
        /// localized text that was shown.
        /// </summary>
        public delegate void CloseCallback(string text, params object[] args);

        public static MessageDialog AlertModelessLocalized(Form owner, string alerttextformat, CloseCallback closeCallback, params object[] p)
        {
            // The lambda captures the format and the args so the callback runs with them when the
            // dialog's Closed event fires.
            return Alert(owner, Resources.Localize(alerttextformat, p), null, null, null, null, false, true, () => closeCallback(alerttextformat, p));
        }

        public static MessageDialog AlertModelessLocalized(OwnerStyle owner, string alerttextformat, CloseCallback closeCallback, params object[] p)
        {
            return Alert(GetOwnerForStyle(owner), Resources.Localize(alerttextformat, p), null, null, null, null, false, true, () => closeCallback(alerttextformat, p));
        }

        public static MessageDialog AlertModeless(Form owner, string alerttext, Action action, string actiontext)
        {
            return AlertModeless(owner, alerttext, action, actiontext, null, false);
        }

        public static MessageDialog AlertModeless(OwnerStyle owner, string alerttext, Action action, string actiontext)
        {
            return AlertModeless(GetOwnerForStyle(owner), alerttext, action, actiontext, null, false);
        }

        public static MessageDialog AlertModeless(Form owner, string alerttext, Action action, string actiontext, string sound, bool soundLoop)
        {
            // Sets actiontext as the checkbox caption. The action runs on Close only if the user
            // ticked that box, and sound starts once the window is shown.
            return Alert(owner, alerttext, null, action, actiontext, sound, soundLoop, true);
        }

        public static MessageDialog AlertModeless(OwnerStyle owner, string alerttext, Action action, string actiontext, string sound, bool soundLoop)
        {
            return Alert(GetOwnerForStyle(owner), alerttext, null, action, actiontext, sound, soundLoop, true);
        }

        /// <summary>
        /// A modal alert with its own caption.
        /// </summary>
        public static void Alert(Form owner, string alerttext, string formheader)
        {
            Alert(owner, alerttext, formheader, false);
        }

        public static MessageDialog Alert(Form owner, string alerttext, string formheader, bool modeless)
        {
            return Alert(owner, alerttext, formheader, null, null, null, false, modeless);
        }

        public static MessageDialog Alert(OwnerStyle owner, string alerttext, string formheader, bool modeless)
        {
            return Alert(GetOwnerForStyle(owner), alerttext, formheader, null, null, null, false, modeless);
        }

        public static MessageDialog Alert(OwnerStyle owner, string alerttext, string formheader, Action action, string actiontext, string sound, bool soundLoop, bool modeless, Action closeCallback = null, bool showInTaskbar = false)
        {
            return Alert(GetOwnerForStyle(owner), alerttext, formheader, action, actiontext, sound, soundLoop, modeless, closeCallback, showInTaskbar);
        }

        /// <summary>
        /// Core alert. It returns the dialog when modeless and null when modal, since a modal
        /// dialog has already closed by the time ShowDialog returns.
        /// </summary>
        public static MessageDialog Alert(Form owner, string alerttext, string formheader, Action action, string actiontext, string sound, bool soundLoop, bool modeless, Action closeCallback = null, bool showInTaskbar = false)
        {
            MessageDialog dlg = new MessageDialog(owner);
            dlg._Text = alerttext;
            dlg._Header = formheader ?? Resources.Localize(UIGlobal.Labeling.AppTitle);
            dlg._Alert = true;
            dlg.ShowInTaskbar = showInTaskbar;
            // A non-empty actiontext reuses the suppress checkbox as an opt-in for the action.
            // With no actiontext the box stays hidden and the action can never run.
            if (!string.IsNullOrEmpty(actiontext))
            {
                dlg._Supress = true;
                dlg._SupressText = actiontext;
            }
            if (modeless)
            {
                // A modeless alert must not stay above other windows while the user goes on
                // working, so this clears the flag the constructor set.
                dlg.EnsureTopMost = false;
                dlg.btnOK.Text = Resources.Localize("Close");
                // The OK button closes the dialog itself here. This keeps a modeless Close working
                // without relying on a DialogResult that only ShowDialog acts on.
                dlg.btnOK.Click += (s, e) =>
                {
                    if (action != null && dlg.cbSupress.Checked)
                        action();
                    dlg.Close();
                };
                if (closeCallback != null)
                {
                    // Closed also fires when the window is closed by other means, such as the
                    // title-bar close box. The callback therefore runs however the alert ends.
                    dlg.Closed += (s, e) => closeCallback();
                }
                dlg.Show();
                // The sound starts only after Show. OnClosed stops playback, so a looping sound
                // lasts exactly as long as the window.
                if (!string.IsNullOrEmpty(sound))
                {
                    Sound.Play(sound, soundLoop);
                }
                return dlg;
            }
            else
                dlg.ShowDialog();
            return null;
        }

        public static bool ConfirmLocalized(OwnerStyle owner, string text, string header = null, bool hasYesNoButtons = true, bool showInTaskbar = false, params string[] args)
        {
            return ConfirmLocalized(GetOwnerForStyle(owner), text, header, hasYesNoButtons, showInTaskbar, args);
        }

        /// <summary>
        /// Localizes the text with args before showing. The result is true only for OK (or Yes when
        /// hasYesNoButtons), and false for Cancel, No or closing the window.
        /// </summary>
        public static bool ConfirmLocalized(Form owner, string text, string header = null, bool hasYesNoButtons = true, bool showInTaskbar = false, params string[] args)
        {
            MessageDialog dlg = new MessageDialog(owner);
            // The owner is assigned again after the constructor call. A null owner leaves the
            // dialog unowned.
            dlg.Owner = owner;
            dlg._Text = Resources.Localize(text, args);
            dlg._Header = header ?? Resources.Localize(UIGlobal.Labeling.AppTitle);
            dlg._YesNo = hasYesNoButtons;
            dlg.ShowInTaskbar = showInTaskbar;
            return dlg.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// A question owned by the window the user works in.
        /// </summary>
        public static bool Confirm(string conftext, string formheader, bool buttonsYesno)
        {
            return Confirm(OwnerStyle.LastFocused, conftext, formheader, buttonsYesno);
        }

        public static bool Confirm(OwnerStyle owner, string conftext, string formheader, bool buttonsYesno)
        {
            return Confirm(GetOwnerForStyle(owner), conftext, formheader, buttonsYesno);
        }

        public static bool Confirm(Form owner, string conftext, string formheader, bool buttonsYesno)
        {
            return Confirm(owner, conftext, formheader, buttonsYesno, false);
        }

        public static bool Confirm(OwnerStyle owner, string conftext, string formheader, bool buttonsYesno, bool showInTaskbar)
        {
            return Confirm(GetOwnerForStyle(owner), conftext, formheader, buttonsYesno, showInTaskbar);
        }

        public static bool Confirm(Form owner, string conftext, string formheader, bool buttonsYesno, bool showInTaskbar)
        {
            MessageDialog dlg = new MessageDialog(owner);
            dlg._Text = conftext;
            dlg._Header = formheader;
            dlg._YesNo = buttonsYesno;
            dlg.ShowInTaskbar = showInTaskbar;
            return dlg.ShowDialog() == DialogResult.OK;
        }

        public static bool Confirm(OwnerStyle owner, string conftext, string formheader, string okText, string cancelText)
        {
            return Confirm(GetOwnerForStyle(owner), conftext, formheader, okText, cancelText);
        }

        /// <summary>
        /// Custom captions replace OK and Cancel. _YesNo is false so the Load handler keeps these
        /// captions instead of overwriting them with Yes and No.
        /// </summary>
        public static bool Confirm(Form owner, string conftext, string formheader, string okText, string cancelText)
        {
            MessageDialog dlg = new MessageDialog(owner);
            dlg._Text = conftext;
            dlg._Header = formheader;
            dlg._YesNo = false;
            dlg.btnOK.Text = okText;
            dlg.btnCancel.Text = cancelText;
            return dlg.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// A Yes/No question the user can suppress: confirm is false afterwards when the user
        /// asked not to be asked again.
        /// </summary>
        public static bool Confirm(ref bool confirm, string conftext, string formheader, bool buttonsYesno)
        {
            // The ref flag works as an "ask again" switch. It starts true, and the user ticking
            // the box and answering Yes sets it false, so later calls return true silently.
            return Confirm(OwnerStyle.LastFocused, ref confirm, conftext, formheader, buttonsYesno);
        }

        public static bool Confirm(Form owner, ref bool confirm, string conftext)
        {
            return Confirm(owner, ref confirm, conftext, null, true);
        }

        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader)
        {
            return Confirm(owner, ref confirm, conftext, formheader, true);
        }

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader)
        {
            return Confirm(owner, ref confirm, conftext, formheader, true);
        }

        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno)
        {
            return Confirm(owner, ref confirm, conftext, formheader, buttonsYesno, false);
        }

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno)
        {
            return Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, buttonsYesno, false);
        }

        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno, bool allowSuppressOnCancel)
        {
            // These overloads pass true as the checkbox's preset value, but it is applied only
            // when allowSuppressOnCancel is true.
            return Confirm(owner, ref confirm, conftext, formheader, null, buttonsYesno, allowSuppressOnCancel, true);
        }

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno, bool allowSuppressOnCancel)
        {
            return Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, null, buttonsYesno, allowSuppressOnCancel, true);
        }

        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, string suppressText, bool buttonsYesno, bool allowSuppressOnCancel)
        {
            return Confirm(owner, ref confirm, conftext, formheader, suppressText, buttonsYesno, allowSuppressOnCancel, true);
        }

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, string suppressText, bool buttonsYesno, bool allowSuppressOnCancel)
        {
            return Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, suppressText, buttonsYesno, allowSuppressOnCancel, true);
        }

        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno, bool allowSuppressOnCancel, bool suppressDefaultValue)
        {
            return Confirm(owner, ref confirm, conftext, formheader, null, buttonsYesno, allowSuppressOnCancel, suppressDefaultValue);
        }

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno, bool allowSuppressOnCancel, bool suppressDefaultValue)
        {
            return Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, null, buttonsYesno, allowSuppressOnCancel, suppressDefaultValue);
        }

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, string suppressText, bool buttonsYesno, bool allowSuppressOnCancel, bool suppressDefaultValue)
        {
            return Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, suppressText, buttonsYesno, allowSuppressOnCancel, suppressDefaultValue);
        }

        /// <summary>
        /// Core suppressible confirmation. If confirm is already false, it returns true without
        /// showing anything, which treats an earlier suppression as a standing Yes.
        /// </summary>
        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, string suppressText, bool buttonsYesno, bool allowSuppressOnCancel, bool suppressDefaultValue)
        {
            if (!confirm)
                return true;
            MessageDialog dlg = new MessageDialog(owner);
            dlg._Text = conftext;
            dlg._Header = formheader;
            dlg._YesNo = buttonsYesno;
            dlg._Supress = true;
            // An empty or null suppressText falls back to the localized "Do not ask this again".
            dlg._SupressText = string.IsNullOrEmpty(suppressText) ? Resources.Localize("Do not ask this again") : suppressText;
            if (allowSuppressOnCancel)
            {
                // Presetting the checkbox happens only with allowSuppressOnCancel. Otherwise it
                // starts unticked, as the designer leaves it.
                dlg.cbSupress.Checked = suppressDefaultValue;
            }
            bool r = dlg.ShowDialog() == DialogResult.OK;
            // By default the checkbox is honoured only on OK/Yes. So ticking it and pressing No
            // still leaves confirm true, and the question comes back next time.
            // allowSuppressOnCancel also records it on Cancel.
            if (r || allowSuppressOnCancel)
            {
                confirm = !dlg.cbSupress.Checked;
            }
            return r;
        }

        public static DialogResult Show(OwnerStyle owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons)
        {
            return Show(GetOwnerForStyle(owner), ref confirm, text, formheader, buttons, true);
        }

        public static DialogResult Show(Form owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons)
        {
            return Show(owner, ref confirm, text, formheader, buttons, true);
        }

        public static DialogResult Show(Form owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons, string suppressText)
        {
            return Show(owner, ref confirm, text, formheader, buttons, true, suppressText);
        }

        public static DialogResult Show(OwnerStyle owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons, string suppressText)
        {
            return Show(GetOwnerForStyle(owner), ref confirm, text, formheader, buttons, true, suppressText);
        }

        public static DialogResult Show(OwnerStyle owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons, bool showSuppressText, string suppressText = null)
        {
            return Show(GetOwnerForStyle(owner), ref confirm, text, formheader, buttons, showSuppressText, suppressText);
        }

        /// <summary>
        /// Message-box style question with an ask-again flag. If the flag is already false, it
        /// returns No without showing a dialog, which is the opposite default from Confirm.
        /// </summary>
        public static DialogResult Show(Form owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons, bool showSuppressText, string suppressText = null)
        {
            if (!confirm)
                return DialogResult.No;
            MessageDialog dlg = new MessageDialog(owner);
            dlg._Text = text;
            dlg._Header = formheader;
            // Only YesNo relabels the buttons. OK, OKCancel and the other values keep the OK and
            // Cancel captions, and YesNoCancel is rebuilt below.
            dlg._YesNo = buttons == MessageBoxButtons.YesNo;
            dlg._Supress = showSuppressText;
            if (showSuppressText)
                dlg._SupressText = string.IsNullOrEmpty(suppressText) ? Resources.Localize("Do not ask this again") : suppressText;

            // For YesNoCancel, the designer's two-button panel is removed from panel3 and replaced
            // with three new buttons whose DialogResults are Yes, No and Cancel.
            if (buttons == MessageBoxButtons.YesNoCancel)
            {
                dlg.panel3.Controls.Clear();
                var panel = new FlowLayoutPanel();
                panel.SuspendLayout();
                panel.AutoSize = true;
                panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                // Tab indexes 3, 2 and 1 put Cancel first in tab order and Yes last, while the
                // flow panel still lays them out Yes, No, Cancel from left to right.
                panel.Controls.Add(dlg.CreateButton(Resources.Localize("Yes"), DialogResult.Yes, 3));
                panel.Controls.Add(dlg.CreateButton(Resources.Localize("No"), DialogResult.No, 2));
                panel.Controls.Add(dlg.CreateButton(Resources.Localize("Cancel"), DialogResult.Cancel, 1));
                panel.ResumeLayout();
                dlg.panel3.Controls.Add(panel);

                // Keeps the auto-sized button row centred whenever panel3 resizes. For example, a
                // width of 300 with a panel of 243 gives Left = 28.
                dlg.panel3.Resize += (sender, args) => { panel.Left = (dlg.panel3.ClientSize.Width - panel.Width) / 2; };
            }
            DialogResult result = dlg.ShowDialog();
            // Any answer except Cancel records the checkbox. With showSuppressText false the box
            // stays hidden and unticked, so confirm is set back to true.
            if (result != DialogResult.Cancel)
            {
                confirm = !dlg.cbSupress.Checked;
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Stops any sound that a modeless alert started, whether or not this dialog played
            // one.
            Sound.StopPlay();
            base.OnClosed(e);
        }

        /// <summary>
        /// Runs once the fields have been set and before the form appears. The caption, button and
        /// icon choices all depend on the fields assigned by the static helpers.
        /// </summary>
        private void MessageDialog_Load(object sender, EventArgs e)
        {
            if (this._YesNo)
            {
                this.btnOK.Text = Resources.Localize("Yes");
                this.btnCancel.Text = Resources.Localize("No");
            }
            if (this._Alert)
            {
                this.btnCancel.Visible = false;
                // Shrinks the button panel to the single OK button plus a 5-pixel margin, so
                // OnShown centres OK alone.
                this.pnlButtons.Width = btnOK.Width + 5;
            }
            SetIcon(_Alert ? MessageBoxIcon.Information : MessageBoxIcon.Question);
            if (this._Supress)
            {
                this.pnlSupress.Visible = true;
                this.cbSupress.Text = _SupressText;
            }
            // Init comes last because its size calculation reads pnlSupress.Visible, which was set
            // just above.
            this.Init();
        }

        /// <summary>
        /// Caches one bitmap per icon kind, shared by every dialog. Kinds without a case here, such
        /// as None, cache a blank 1×1 bitmap so the picture box shows nothing.
        /// </summary>
        protected void SetIcon(MessageBoxIcon mbIcon)
        {
            if (!_IconsCache.ContainsKey(mbIcon))
            {
                Icon icon = null;
                switch (mbIcon)
                {
                    case MessageBoxIcon.Question:
                        icon = SystemIcons.Question;
                        break;
                    case MessageBoxIcon.Information:
                        icon = SystemIcons.Information;
                        break;
                    case MessageBoxIcon.Stop:
                        icon = SystemIcons.Error;
                        break;
                    case MessageBoxIcon.Warning:
                        icon = SystemIcons.Warning;
                        break;
                }
                // The cached bitmap is handed to every later dialog and is never disposed here.
                // Disposing it through one dialog's picture box would break the others.
                _IconsCache[mbIcon] = (icon != null) ? icon.ToBitmap() : new Bitmap(1, 1);
            }

            this.SetIcon(_IconsCache[mbIcon]);
        }

        /// <summary>
        /// If assigning the image throws, the picture box is left with no image instead of the
        /// error reaching the caller.
        /// </summary>
        protected void SetIcon(Bitmap bitmap)
        {
            try
            {
                this.mdIcon.Image = bitmap;
            }
            catch
            {
                this.mdIcon.Image = null;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The button panel is centred using the full form width, borders included. For
            // example, a form 300 wide with an 80-wide panel gives Left = 110.
            this.pnlButtons.Left = (this.Width - this.pnlButtons.Width) / 2;
            this.pnlButtons.Show();
        }

        /// <summary>
        /// Fits the form to the message. The width is the larger of 300 and the icon, label, right
        /// margin and borders added together. The height is the taller of the text and the icon,
        /// plus the buttons, the optional checkbox row and the non-client frame.
        /// </summary>
        protected virtual void Init()
        {
            this.lText.Text = this._Text;
            this.Text = _Header;
            
            int oldFormWidth = Width;
            int oldFormHeight = Height;
            this.AdjustLabelSize();

            int supH = pnlSupress.Visible ? pnlSupress.Height : 0;
            // For example, an icon of 32, a label right edge of 200, pRight of 10, the fixed 10
            // and borders of 4+4 add up to 260, so the 300 minimum wins.
            int fw = Math.Max(300, mdIcon.Width + lText.Right + pRight.Width + 10 + SystemInformation.VerticalResizeBorderThickness * 2);
            // The frame height, Height minus ClientRectangle.Height, turns the client sum into an
            // outer form height. For example, text bottom 50, icon 32, buttons 40, no checkbox and
            // frame 39 give 129.
            int fh = Math.Max(lText.Top + lText.Height, mdIcon.Height) + pnlButtons.Height + supH + this.Height - this.ClientRectangle.Height;
            // Moves the form by half of any change in its size since Init began, in the opposite
            // direction, so growth spreads evenly on both sides.
            int nX = this.Left - (this.Width - oldFormWidth) / 2;
            int nY = this.Top - (this.Height - oldFormHeight) / 2;
            this.SetBounds(nX, nY, fw, fh);
        }

        /// <summary>
        /// Wraps long text. When the auto-sized label is wider than 60% of the primary screen's
        /// working area, it is fixed to that width and given a measured height.
        /// </summary>
        private void AdjustLabelSize()
        {
            if (this.lText.Width > Screen.PrimaryScreen.WorkingArea.Width * 0.6)
            {
                // For example, a 1920-pixel working area gives a 1152-pixel label. The primary
                // screen is used even if the dialog opens on another monitor.
                int nWidth = (int)(Screen.PrimaryScreen.WorkingArea.Width * 0.6);
                using (Graphics graphics = this.CreateGraphics())
                {
                    int nHeight = (int)Math.Ceiling(graphics.MeasureString(this._Text, this.lText.Font, nWidth).Height);
                    this.lText.AutoSize = false;         //Disabling it to change width and height
                    // Adds a fifth of the measured height plus 15 pixels as slack. For example, a
                    // measured 100 becomes 135.
                    this.lText.Height = nHeight + nHeight / 5 + 15;
                    this.lText.Width = nWidth;
                }
            }
        }

        /// <summary>
        /// Builds a standard 75×23 button whose DialogResult closes a modal dialog with that result
        /// when clicked.
        /// </summary>
        protected Control CreateButton(string text, DialogResult dialogResult, int tabIndex)
        {
            return new Button() { Size = new Size(75, 23), Text = text, DialogResult = dialogResult, TabIndex = tabIndex, UseVisualStyleBackColor = true };
        }

        /// <summary>
        /// Static and shared by all dialogs on the UI thread. Access is not locked, so it is only
        /// fit for use from that one thread.
        /// </summary>
        private static readonly Dictionary<MessageBoxIcon, Bitmap> _IconsCache = new Dictionary<MessageBoxIcon, Bitmap>();

        /// <summary>
        /// This nested delegate hides System.Action inside the class. Every Action parameter above
        /// is this parameterless type, and lambdas convert to it.
        /// </summary>
        public delegate void Action();

        /// <summary>
        /// Unhandled styles return null, which leaves the dialog without an owner. LastFocused
        /// prefers LastActiveForm and falls back to the focus search below.
        /// </summary>
        private static Form GetOwnerForStyle(OwnerStyle style)
        {
            switch (style)
            {
                case OwnerStyle.Main: return MainForm;
                case OwnerStyle.LastFocused: return LastActiveForm ?? LastFocusedForm;
            }
            return null;
        }

        /// <summary>
        /// The fallback takes the last open form; null (no owner) when no forms are open yet, as at
        /// the start.
        /// </summary>
        private static Form LastFocusedForm => Application.OpenForms.Cast<Form>().Reverse().FirstOrDefault(f => !f.IsDisposed && f.Focused) ?? Application.OpenForms.Cast<Form>().LastOrDefault();
        /// <summary>
        /// Treats the first entry in Application.OpenForms, the earliest opened form still open, as
        /// the main window. It is null before any form opens.
        /// </summary>
        private static Form MainForm => Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;

        /// <summary>
        /// A yes/no question to the user.
        /// </summary>
        public static bool Confirm(Form owner, string conftext, string formheader)
        {
            // Same as the four-argument Confirm with yes/no buttons, no taskbar entry and the
            // header used as given.
            return Confirm(owner, conftext, formheader, true);
        }

        /// <summary>An alert with a header, owned by the window the user works in; modeless when asked.</summary>
        public static MessageDialog Alert(string alerttext, string formheader, bool modeless)
        {
            // The modal form of this overload returns null, and the modeless form returns the
            // shown dialog.
            return Alert(OwnerStyle.LastFocused, alerttext, formheader, modeless);
        }

        public static MessageDialog AlertModeless(string alerttext)
        {
            // Resolves the owner at call time, so the alert attaches to whichever form is active
            // when it is raised.
            return AlertModeless(OwnerStyle.LastFocused, alerttext);
        }
     }
}
