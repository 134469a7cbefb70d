/*
 * Provides a dialog for editing how alerts are presented: sound, presentation level, looping,
 * email group, time range, message filter and property filter. The editing happens on a working
 * copy of an AlertPresentations set. GetDetails flattens the copy into one list row per config
 * item, and the user filter decides which presentations show. Each selection change runs
 * SetEnabled, which loads the first selected row into the editors with their change handlers
 * detached. After that, each edit handler writes the control's value to every selected row and
 * calls List.Changed. OK copies the working copy back over the caller's set.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.IO;

using TORLAFEN.API;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.Controls;

using System.Text.RegularExpressions;

using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI
{
	public class SoundAlertsManager : DialogBase 
	{
		#region Variables
        private Panel controlPanel;
		private ComboBox cbSound;
        private System.ComponentModel.IContainer components;
        private Button btnBrowse;
        private Button btnSetAll;
        private Button btnCancel;
        private Button btnPlay;
        private OpenFileDialog openFile;
        private Button btnOK;
        private AlertPresentationListView lvAlerts;
        private Label label1;
        private TORLAFEN.API.UI.PresentationLevelCombo cmbLevel;
        private TORLAFEN.UI.Controls.EmailSelector cmbEmail;
        private Label lblEmail;
        private Button btnEmailEdit;
        private Button btEditTimeRange;
        private TextBox edTimeRange;
        private Label label3;
        private Label label2;
        private GroupBox groupBox1;
        private Button btAdd;
        private Button btRemove;
		private TextBox edFilter;
		private Label label4;
		/// <summary>
		/// The caller's set. It is read once by the constructor and written only by btnOK_Click.
		/// </summary>
		private Alerts.AlertPresentations OrigAlertPresentations;
		private TextBox edChannel;
		private Label label5;
		private Button btEditMessagePattern;
		/// <summary>
		/// Decides which presentations ReLoadList shows; hidden presentations still stay in the
		/// working copy.
		/// </summary>
		private BRIRETO.Filtering.Filters.Filter<AlertPresentation> UserFilter;
		private ContextMenuStrip contextMenu;
		private ActionList actionList;
		private ActionGroup groupCommon;
		private TORLAFEN.UI.Actions.Action actAddFilter;
		private TORLAFEN.UI.Actions.Action actRemoveFilter;
		private ToolStripMenuItem addFilterToolStripMenuItem;
		private ToolStripMenuItem removeFilterToolStripMenuItem;
		private Label label6;
		private ComboBox cbProperties;
		private TextBox edPropertyFilter;
        private Button btEditFilterPattern;
        private CheckBox chbLoopSound;

        /// <summary>
        /// The full set of levels allowed for rows whose EventType is not UnDef; SetEnabled falls
        /// back to it.
        /// </summary>
        private IEnumerable<TORLAFEN.API.UI.Alerts.PresentationLevel> _PresentationLevels;
		#endregion

		#region Management
        /// <summary>
        /// Chains with null mail settings, so the dialog opens without the email column and email
        /// row.
        /// </summary>
        public SoundAlertsManager(Alerts.AlertPresentations AlertPresentations, BRIRETO.Filtering.Filters.Filter<AlertPresentation> UserFilter, IEnumerable<PresentationLevel> PresentationLevels)
            : this(AlertPresentations, UserFilter, PresentationLevels, null)
        {

        }
        /// <summary>
        /// The working copy. It is created before the constructor body runs, so CopyTo has a target
        /// to fill.
        /// </summary>
        private Alerts.AlertPresentations AlertPresentations = new Alerts.AlertPresentations();
        /// <summary>
        /// InitializeComponent must run first, because every later step uses controls it creates.
        /// </summary>
        public SoundAlertsManager(Alerts.AlertPresentations AlertPresentations, BRIRETO.Filtering.Filters.Filter<AlertPresentation> UserFilter, IEnumerable<PresentationLevel> PresentationLevels, TORLAFEN.UI.MailSettings MailSettings)
		{
			InitializeComponent();

			this.OrigAlertPresentations = AlertPresentations;
			this.UserFilter = UserFilter;

			// The dialog edits this copy only. The caller's set changes only when OK copies the
			// copy back, so Cancel leaves it as it was.
			this.OrigAlertPresentations.CopyTo(this.AlertPresentations);
			ReLoadList();

            // Stores the levels for later SetEnabled calls and applies them to the combo in one
            // step.
            cmbLevel.SetAllowedLevels(_PresentationLevels = PresentationLevels);
            if (MailSettings != null)
            {
                // With mail settings, the list gains an email column and the email combo gets the
                // settings to list groups from.
                AlertPresentationView view = new AlertPresentationView();
                view.AddEmailColumn();
                lvAlerts.ColumnView = view;
                this.cmbEmail.MailSettings = MailSettings;
            }
            else
            {
                // Without mail settings the email row is hidden and the panel shrinks by the gap
                // between the two combo bottoms. For example, bottoms of 100 and 127 take 27 px
                // off the height.
                this.controlPanel.Height -= this.cmbEmail.Bottom - this.cmbLevel.Bottom; ;
                this.lblEmail.Visible = this.cmbEmail.Visible = this.btnEmailEdit.Visible = false;
            }

            // Set after InitializeComponent, overriding the designer's MultiSelect = false.
            lvAlerts.MultiSelect = true;
		}

		/// <summary>
		/// GetDetails makes new row objects on every call, so any row held from before a reload is
		/// no longer in the list; callers find the new row with SelectInList.
		/// </summary>
		private void ReLoadList()
		{
            lvAlerts.List.Clear();
            lvAlerts.List.Load(GetDetails(AlertPresentations.List, UserFilter));
		}

		/// <summary>
		/// Flattens presentations into rows of (presentation, config item, index). For example, A
		/// with two items and B with one, where B fails the filter, gives (A, item0, 0) and (A,
		/// item1, 1).
		/// </summary>
		private IEnumerable<AlertPresentationDetail> GetDetails(List<AlertPresentation> list, Filter<AlertPresentation> UserFilter)
		{
            List<AlertPresentationDetail> result = new List<AlertPresentationDetail>();

			foreach (AlertPresentation ap in list)
			{
                // A presentation that fails the user filter is hidden with all of its config
                // items.
                if (UserFilter.Test(ap))
                {
                    // The index restarts at 0 for each presentation, and 0 marks its first config
                    // item.
                    int index = 0;
                    foreach (AlertConfig ac in ap.ConfigItems)
                    {
                        result.Add(new AlertPresentationDetail(ap, ac, index++));
                    }
                }
			}

            return result;
		}
		#endregion
		
		#region Dispose
		/// <summary>
		/// The components container owns the context menu and action list, which were created with
		/// it in InitializeComponent.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);			
		}
		#endregion

		private void SetEnabled()
		{
            bool hasSelection = (lvAlerts.SelectedObjects != null) && (lvAlerts.SelectedObjects.Count > 0);
			if (hasSelection)
			{
				// Only the first selected row is kept; its values are what the editors show for
				// the whole selection.
				AlertPresentationDetail first = null;
                foreach (AlertPresentationDetail alert in lvAlerts.SelectedObjects)
                {
                    if (first == null)
                        first = alert;
                }
                btnPlay.Enabled = btnBrowse.Enabled = cbSound.Enabled = true;

                // "<default>" is shown only when no first row was found.
                string text = "<default>";
				if (first != null)
					text = first.Sound;

				// Detach while setting the text, or the handler would write the first row's sound
				// (and the combo level) onto every selected row.
				this.cbSound.TextChanged -= new System.EventHandler(this.cbSound_TextChanged);
				this.cbSound.Text = text;
				this.cbSound.TextChanged += new System.EventHandler(this.cbSound_TextChanged);

				// The level combo shares cbSound_TextChanged, so it is detached for the same
				// reason before the level is set.
				this.cmbLevel.SelectedIndexChanged -= new System.EventHandler(this.cbSound_TextChanged);
                // Rows with EventType.UnDef may offer only their current level, so the combo
                // cannot change it. cbSound_TextChanged and btnSetAll_Click also skip the level
                // for these rows.
                this.cmbLevel.SetAllowedLevels(first.EventType != EventType.UnDef ? _PresentationLevels : new List<PresentationLevel>{ first.Level });
                this.cmbLevel.SelectedValue = first.Level;
				this.cmbLevel.SelectedIndexChanged += new System.EventHandler(this.cbSound_TextChanged);

                this.cmbLevel.Enabled = this.cmbEmail.Enabled = true;
                // Runs after the level combo was set to the first row's level, so looping is
                // enabled according to that level.
                chbLoopSound.Enabled = IsSoundLoopingEnabled;
                this.chbLoopSound.CheckedChanged -= new System.EventHandler(this.chbLoopSound_CheckedChanged);
                chbLoopSound.Checked = first.LoopSound;
                this.chbLoopSound.CheckedChanged += new System.EventHandler(this.chbLoopSound_CheckedChanged);

				this.cmbEmail.TextChanged -= new System.EventHandler(this.cmbEmail_TextChanged);
                this.cmbEmail.Text = first.EmailGroup;
				this.cmbEmail.TextChanged += new System.EventHandler(this.cmbEmail_TextChanged);

				edFilter.Enabled = true;
				this.edFilter.TextChanged -= new System.EventHandler(this.edFilter_TextChanged);
				edFilter.Text = first.Filter;
				this.edFilter.TextChanged += new System.EventHandler(this.edFilter_TextChanged);

				edChannel.Text = first.Parent.Keyword;
				// The TimeRange object itself goes into the text box's Tag, where
				// btEditTimeRange_Click reads it.
				SetTimeRangeControl(first.TimeRange);

				cbProperties.TextChanged -= new EventHandler(cbProperties_TextChanged);
				edPropertyFilter.TextChanged -= new EventHandler(cbProperties_TextChanged);
				cbProperties.Text = first.AlertConfig.ExtFilterField;
				edPropertyFilter.Text = first.AlertConfig.ExtFilterValue;
				cbProperties.TextChanged += new EventHandler(cbProperties_TextChanged);
				edPropertyFilter.TextChanged += new EventHandler(cbProperties_TextChanged);
				// The property names offered depend on the first row's event type. The text was
				// set above, before the item list was rebuilt.
				cbProperties.Items.Clear();
				cbProperties.Items.AddRange(EventSubjects.GetItems(first.EventType));

				cbProperties.Enabled = edPropertyFilter.Enabled = actAddFilter.Enabled = btEditMessagePattern.Enabled = btEditFilterPattern.Enabled = btnSetAll.Enabled = btEditTimeRange.Enabled = true;
                // Only items after the first in a presentation can be removed, so each shown
                // presentation keeps its index-0 item.
                actRemoveFilter.Enabled = (lvAlerts.SelectedObject.Index > 0);
				
				return;
			}
			else
			{
				// With no selection every editor is cleared and disabled; actRemoveFilter is
				// turned off here too.
				edChannel.Text = string.Empty;
				cbSound.SelectedIndex = 0;
                chbLoopSound.Checked = false;

                this.cmbLevel.Enabled = this.cmbEmail.Enabled = this.cbSound.Enabled = false;
                // -1 leaves both combos with no selected item.
                this.cmbLevel.SelectedIndex = this.cmbEmail.SelectedIndex = -1;
                btnBrowse.Enabled = btnPlay.Enabled = edFilter.Enabled = false;
				SetTimeRangeControl(null);
				edFilter.Text = string.Empty;
				cbProperties.Enabled = edPropertyFilter.Enabled = actAddFilter.Enabled = actRemoveFilter.Enabled = chbLoopSound.Enabled = btEditMessagePattern.Enabled = btEditFilterPattern.Enabled = btnSetAll.Enabled = btEditTimeRange.Enabled = false;
			}
		}

        /// <summary>
        /// Reads the level currently in the combo, not the level stored on any row.
        /// </summary>
        private bool IsSoundLoopingEnabled
        {
            get { return IsSoundLoopingEnabledFor(this.cmbLevel.SelectedValue); }
        }

        /// <summary>
        /// For example, StandaloneAlertBox gives true and SoundOnly gives false.
        /// </summary>
        private bool IsSoundLoopingEnabledFor(TORLAFEN.API.UI.Alerts.PresentationLevel level)
        {
            // Looping is allowed only for PopupMessage and StandaloneAlertBox. Any other level
            // turns looping off.
            return level == PresentationLevel.PopupMessage || level == PresentationLevel.StandaloneAlertBox;
        }

		/// <summary>
		/// A null range gives empty text and a null Tag.
		/// </summary>
		private void SetTimeRangeControl(TimeRange timeRange)
		{
			edTimeRange.Tag = timeRange;
			edTimeRange.Text = timeRange == null ? string.Empty : timeRange.ToString();
		}

		/// <summary>
		/// For example, a path to a missing .wav gives false. cbSound_TextChanged then leaves the
		/// rows alone, and Play and Set All show an error.
		/// </summary>
		private bool CheckCB()
		{
			// The two markers pass without a file check. Any other text must be an existing file
			// path.
			if( cbSound.Text == "<default>" ||  cbSound.Text == "<none>" || File.Exists( cbSound.Text ) )
				return true;
			else
				return false;
		}

		/// <summary>
		/// Rebuilds the sound list from scratch. It runs on Load and after each browse, so the
		/// folder listed is that of the most recent chosen file.
		/// </summary>
		private void FillCB()
		{
			cbSound.Items.Clear();
			cbSound.Items.Add("<default>");
			cbSound.Items.Add("<none>");
			// FileName is empty until the first browse, so until then only the two markers are
			// listed.
			if( openFile.FileName != null && openFile.FileName != "" )
            {
                try
                {
                    // Lists the .wav files in the folder of the last chosen file. Any failure here
                    // leaves just the two markers.
                    string[] wavList = Directory.GetFiles( Path.GetDirectoryName( openFile.FileName ), "*.wav");
                    foreach( string s in wavList )
                        cbSound.Items.Add( s );
                }
                catch
                {
                }
            }
		}

		#region Window component stuff
		/// <summary>
		/// The list view is created with MultiSelect false, and the constructor later turns it on.
		/// The level combo and the sound combo both raise cbSound_TextChanged. btAdd, btRemove and
		/// the two menu items are linked to actAddFilter and actRemoveFilter through actionList.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundAlertsManager));
            this.controlPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chbLoopSound = new System.Windows.Forms.CheckBox();
            this.btEditFilterPattern = new System.Windows.Forms.Button();
            this.cbProperties = new System.Windows.Forms.ComboBox();
            this.edPropertyFilter = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btEditMessagePattern = new System.Windows.Forms.Button();
            this.edChannel = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.edFilter = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbSound = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btEditTimeRange = new System.Windows.Forms.Button();
            this.lblEmail = new System.Windows.Forms.Label();
            this.edTimeRange = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnEmailEdit = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.cmbEmail = new TORLAFEN.UI.Controls.EmailSelector();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.cmbLevel = new TORLAFEN.API.UI.PresentationLevelCombo();
            this.btnSetAll = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.openFile = new System.Windows.Forms.OpenFileDialog();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
            this.groupCommon = new TORLAFEN.UI.Actions.ActionGroup();
            this.actAddFilter = new TORLAFEN.UI.Actions.Action();
            this.actRemoveFilter = new TORLAFEN.UI.Actions.Action();
            this.lvAlerts = new TORLAFEN.API.UI.Views.AlertPresentationListView();
            this.controlPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // controlPanel
            // 
            this.controlPanel.Controls.Add(this.groupBox1);
            this.controlPanel.Controls.Add(this.btAdd);
            this.controlPanel.Controls.Add(this.btRemove);
            this.controlPanel.Controls.Add(this.btnCancel);
            this.controlPanel.Controls.Add(this.btnOK);
            resources.ApplyResources(this.controlPanel, "controlPanel");
            this.controlPanel.Name = "controlPanel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chbLoopSound);
            this.groupBox1.Controls.Add(this.btEditFilterPattern);
            this.groupBox1.Controls.Add(this.cbProperties);
            this.groupBox1.Controls.Add(this.edPropertyFilter);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.btEditMessagePattern);
            this.groupBox1.Controls.Add(this.edChannel);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.edFilter);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbSound);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btEditTimeRange);
            this.groupBox1.Controls.Add(this.lblEmail);
            this.groupBox1.Controls.Add(this.edTimeRange);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btnEmailEdit);
            this.groupBox1.Controls.Add(this.btnPlay);
            this.groupBox1.Controls.Add(this.cmbEmail);
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.cmbLevel);
            this.groupBox1.Controls.Add(this.btnSetAll);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chbLoopSound
            // 
            resources.ApplyResources(this.chbLoopSound, "chbLoopSound");
            this.chbLoopSound.Name = "chbLoopSound";
            this.chbLoopSound.UseVisualStyleBackColor = true;
            this.chbLoopSound.CheckedChanged += new System.EventHandler(this.chbLoopSound_CheckedChanged);
            // 
            // btEditFilterPattern
            // 
            resources.ApplyResources(this.btEditFilterPattern, "btEditFilterPattern");
            this.btEditFilterPattern.Name = "btEditFilterPattern";
            this.btEditFilterPattern.Click += new System.EventHandler(this.edPropFilterTest_Click);
            // 
            // cbProperties
            // 
            this.cbProperties.FormattingEnabled = true;
            resources.ApplyResources(this.cbProperties, "cbProperties");
            this.cbProperties.Name = "cbProperties";
            this.cbProperties.TextChanged += new System.EventHandler(this.cbProperties_TextChanged);
            // 
            // edPropertyFilter
            // 
            resources.ApplyResources(this.edPropertyFilter, "edPropertyFilter");
            this.edPropertyFilter.Name = "edPropertyFilter";
            this.edPropertyFilter.TextChanged += new System.EventHandler(this.cbProperties_TextChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btEditMessagePattern
            // 
            resources.ApplyResources(this.btEditMessagePattern, "btEditMessagePattern");
            this.btEditMessagePattern.Name = "btEditMessagePattern";
            this.btEditMessagePattern.Click += new System.EventHandler(this.btTestPattern_Click);
            // 
            // edChannel
            // 
            resources.ApplyResources(this.edChannel, "edChannel");
            this.edChannel.Name = "edChannel";
            this.edChannel.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // edFilter
            // 
            resources.ApplyResources(this.edFilter, "edFilter");
            this.edFilter.Name = "edFilter";
            this.edFilter.TextChanged += new System.EventHandler(this.edFilter_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbSound
            // 
            this.cbSound.Items.AddRange(new object[] {
            resources.GetString("cbSound.Items"),
            resources.GetString("cbSound.Items1")});
            resources.ApplyResources(this.cbSound, "cbSound");
            this.cbSound.Name = "cbSound";
            this.cbSound.TextChanged += new System.EventHandler(this.cbSound_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btEditTimeRange
            // 
            resources.ApplyResources(this.btEditTimeRange, "btEditTimeRange");
            this.btEditTimeRange.Name = "btEditTimeRange";
            this.btEditTimeRange.Click += new System.EventHandler(this.btEditTimeRange_Click);
            // 
            // lblEmail
            // 
            resources.ApplyResources(this.lblEmail, "lblEmail");
            this.lblEmail.Name = "lblEmail";
            // 
            // edTimeRange
            // 
            resources.ApplyResources(this.edTimeRange, "edTimeRange");
            this.edTimeRange.Name = "edTimeRange";
            this.edTimeRange.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnEmailEdit
            // 
            resources.ApplyResources(this.btnEmailEdit, "btnEmailEdit");
            this.btnEmailEdit.Name = "btnEmailEdit";
            this.btnEmailEdit.Click += new System.EventHandler(this.btnEmailEdit_Click);
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // cmbEmail
            // 
            this.cmbEmail.FormattingEnabled = true;
            resources.ApplyResources(this.cmbEmail, "cmbEmail");
            this.cmbEmail.MailSettings = null;
            this.cmbEmail.Name = "cmbEmail";
            this.cmbEmail.TextChanged += new System.EventHandler(this.cmbEmail_TextChanged);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // cmbLevel
            // 
            this.cmbLevel.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmbLevel.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cmbLevel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbLevel.DropDownHeight = 150;
            this.cmbLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbLevel, "cmbLevel");
            this.cmbLevel.Name = "cmbLevel";
            this.cmbLevel.SelectedValue = TORLAFEN.API.UI.Alerts.PresentationLevel.SoundOnly;
            this.cmbLevel.SelectedIndexChanged += new System.EventHandler(this.cbSound_TextChanged);
            // 
            // btnSetAll
            // 
            resources.ApplyResources(this.btnSetAll, "btnSetAll");
            this.btnSetAll.Name = "btnSetAll";
            this.btnSetAll.Click += new System.EventHandler(this.btnSetAll_Click);
            // 
            // btAdd
            // 
            this.actionList.SetAction(this.btAdd, "actAddFilter");
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            // 
            // btRemove
            // 
            this.actionList.SetAction(this.btRemove, "actRemoveFilter");
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // openFile
            // 
            resources.ApplyResources(this.openFile, "openFile");
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFilterToolStripMenuItem,
            this.removeFilterToolStripMenuItem});
            this.contextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // addFilterToolStripMenuItem
            // 
            this.actionList.SetAction(this.addFilterToolStripMenuItem, "actAddFilter");
            this.addFilterToolStripMenuItem.Name = "addFilterToolStripMenuItem";
            resources.ApplyResources(this.addFilterToolStripMenuItem, "addFilterToolStripMenuItem");
            // 
            // removeFilterToolStripMenuItem
            // 
            this.actionList.SetAction(this.removeFilterToolStripMenuItem, "actRemoveFilter");
            this.removeFilterToolStripMenuItem.Name = "removeFilterToolStripMenuItem";
            resources.ApplyResources(this.removeFilterToolStripMenuItem, "removeFilterToolStripMenuItem");
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupCommon);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            // 
            // groupCommon
            // 
            this.groupCommon.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAddFilter,
            this.actRemoveFilter});
            this.groupCommon.Name = "groupCommon";
            resources.ApplyResources(this.groupCommon, "groupCommon");
            // 
            // actAddFilter
            // 
            this.actAddFilter.IntroductionDate = new System.DateTime(2008, 6, 16, 1, 15, 50, 15);
            this.actAddFilter.Name = "actAddFilter";
            resources.ApplyResources(this.actAddFilter, "actAddFilter");
            this.actAddFilter.Click += new System.EventHandler(this.actAddFilter_Click);
            // 
            // actRemoveFilter
            // 
            this.actRemoveFilter.IntroductionDate = new System.DateTime(2008, 6, 16, 1, 15, 50, 421);
            this.actRemoveFilter.Name = "actRemoveFilter";
            resources.ApplyResources(this.actRemoveFilter, "actRemoveFilter");
            this.actRemoveFilter.Click += new System.EventHandler(this.actRemoveFilter_Click);
            // 
            // lvAlerts
            // 
            this.lvAlerts.AllowColumnReorder = true;
            this.lvAlerts.ContextMenuStrip = this.contextMenu;
            this.lvAlerts.CustomColor = TORLAFEN.UI.View.CustomColor.One;
            resources.ApplyResources(this.lvAlerts, "lvAlerts");
            this.lvAlerts.FullRowSelect = true;
            this.lvAlerts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAlerts.HideSelection = false;
            this.lvAlerts.MultiSelect = false;
            this.lvAlerts.Name = "lvAlerts";
            this.lvAlerts.SelectedObject = null;
            this.lvAlerts.SortColumn = "AlertPresentationDetail";
            this.lvAlerts.SortReverse = false;
            this.lvAlerts.UseCompatibleStateImageBehavior = false;
            this.lvAlerts.View = System.Windows.Forms.View.Details;
            this.lvAlerts.VirtualMode = true;
            this.lvAlerts.OnSelectedObjectsChanged += new System.EventHandler(this.lvAlerts_SelectionChanged);
            // 
            // SoundAlertsManager
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lvAlerts);
            this.Controls.Add(this.controlPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "SoundAlertsManager";
            this.Load += new System.EventHandler(this.SoundAlertsManager_Load);
            this.controlPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Marks the entry for each channel, keyed "Channel " plus the channel name (e.g. "Channel
		/// News"), and each EventType except UnDef, keyed by its enum name.
		/// </summary>
		private void SoundAlertsManager_Load(object sender, EventArgs e)
		{
            // Runs on the working copy, so these assignments reach the caller's set only if OK is
            // pressed.
            foreach (var ch in API.TORLAFENClient.Global.Channels)
            {
                string kw = "Channel " + ch.Name;
                AlertPresentations[kw].Keyword = kw; 
            }
            foreach (EventType value in Enum.GetValues(typeof(EventType)))
            {
                if (value != EventType.UnDef)
                {
                    AlertPresentations[value.ToString()].EventType = value;
                }
            }
			// FillCB runs before SetEnabled, so the sound list is ready when SetEnabled loads the
			// combos to match the current selection.
			FillCB();
			SetEnabled();
			// Reload after the assignments above so the list shows them.
			lvAlerts.List.Reload();
			lvAlerts.Focus();
		}

        private void lvAlerts_SelectionChanged(object sender, EventArgs e)
        {
            SetEnabled();
        }
        
		/// <summary>
		/// Also handles the level combo's SelectedIndexChanged, so changing either combo writes
		/// both sound and level to each selected row. For example, choosing SoundOnly for two
		/// selected rows sets the sound text and SoundOnly on both, and clears their loop flags.
		/// </summary>
		private void cbSound_TextChanged(object sender, EventArgs e)
		{
			if (CheckCB() && lvAlerts.SelectedObjects != null)
			{
                foreach (AlertPresentationDetail alert in TORLAFEN.Tools.ToList<AlertPresentationDetail>(lvAlerts.SelectedObjects))
				{
					alert.Sound = cbSound.Text;
                    if (alert.EventType != EventType.UnDef)	
                        alert.Level = (PresentationLevel)this.cmbLevel.SelectedItem;
                    // A row moved to a level without looping loses its loop flag.
                    if (!this.IsSoundLoopingEnabledFor(alert.Level))
                        alert.LoopSound = false;
                    lvAlerts.List.Changed(alert);
				}
			}
            // The checkbox follows the level now selected in the combo. When that level disallows
            // looping, the box is also unchecked.
            if (this.IsSoundLoopingEnabled)
            {
                this.chbLoopSound.Enabled = true;
            }
            else
            {
                this.chbLoopSound.Enabled = this.chbLoopSound.Checked = false;
            }
            
        }

        /// <summary>
        /// Either marker passes CheckCB, so it is handed to Sound.Play as it stands.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
		{
			if (!CheckCB())
			{
				MessageDialog.AlertLocalized(FindForm(), "File {0} does not exist", cbSound.Text);
				return;
			}

			TORLAFEN.UI.Sound.Play(cbSound.Text);
		}

		/// <summary>
		/// FillCB runs after the dialog closes so it lists the new file's folder. Setting the text
		/// then raises cbSound_TextChanged, which applies the file to the selected rows.
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			if (openFile.ShowDialog() == DialogResult.OK)
			{
				FillCB();
				cbSound.Text = openFile.FileName;
			}
		}
		
		private void btnSetAll_Click(object sender, EventArgs e)
		{
			if (!CheckCB())
			{
				MessageDialog.AlertLocalized(FindForm(), "File {0} does not exist", cbSound.Text);
				return;
			}

            // Set All covers every listed row, not only the selection. The level is applied only
            // when one is chosen and the row is not UnDef.
            foreach (AlertPresentationDetail alert in lvAlerts.List)
			{
				alert.Sound = cbSound.Text;
                if (cmbLevel.SelectedItem != null && alert.EventType != EventType.UnDef)
                    alert.Level = (PresentationLevel)this.cmbLevel.SelectedItem;
			}

			// A full reload redraws every row, because Set All may have changed all of them.
			lvAlerts.List.Reload();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Copies the edited set back into the caller's set. Cancel closes without this step.
			AlertPresentations.CopyTo(OrigAlertPresentations);
		}

		/// <summary>
		/// The same decision is made again for each selected row, so all of them end up with the
		/// same email group.
		/// </summary>
		private void cmbEmail_TextChanged(object sender, EventArgs e)
		{
			if (lvAlerts.SelectedObjects != null)
			{
                foreach (AlertPresentationDetail alert in TORLAFEN.Tools.ToList<AlertPresentationDetail>(lvAlerts.SelectedObjects))
				{
                    // Text that matches a known group is taken as that group. Otherwise it is kept
                    // if it looks like an address, and cleared if not.
                    this.cmbEmail.SelectedItem = this.cmbEmail.Text;
                    if (this.cmbEmail.SelectedItem != null)
                    {
                        alert.EmailGroup = this.cmbEmail.SelectedItem.ToString();
                    }
                    else if (IsValidEmail(this.cmbEmail.Text))
                    {
                        alert.EmailGroup = this.cmbEmail.Text;
                    }
                    else
                    {
                        alert.EmailGroup = string.Empty;             
                    }
                    lvAlerts.List.Changed(alert);
				}
			}
		}

		bool IsValidEmail(string strIn)
		{
			return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
		}

        /// <summary>
        /// Edits the settings given to the email combo. The button is hidden when the dialog was
        /// opened without mail settings.
        /// </summary>
        private void btnEmailEdit_Click(object sender, EventArgs e)
        {
            TORLAFEN.UI.MailSettingsForm.Edit(cmbEmail.MailSettings);
        }

		private void btEditTimeRange_Click(object sender, EventArgs e)
		{
			// The editor gets this instance, and the same instance is then assigned to every
			// selected row, so after an edit they all share one TimeRange object.
			TimeRange timeRange = (TimeRange)edTimeRange.Tag;
			if (TimeRangeEditor.EditTimeRange(timeRange))
			{
				// The same instance is shown again, because the editor changes the object it was
				// given.
				SetTimeRangeControl(timeRange);
                if (lvAlerts.SelectedObjects != null)
                {
                    foreach (AlertPresentationDetail apd in TORLAFEN.Tools.ToList<AlertPresentationDetail>(lvAlerts.SelectedObjects))
                    {
                        apd.TimeRange = timeRange;
                        lvAlerts.List.Changed(apd);
                    }
                }
			}
		}

		/// <summary>
		/// Applies the change to each selected row and tells the list that row changed.
		/// </summary>
		private void SelectedObjectAction(Action<AlertPresentationDetail> action)
		{
            if (lvAlerts.SelectedObjects != null)
            {
                foreach (AlertPresentationDetail apd in TORLAFEN.Tools.ToList<AlertPresentationDetail>(lvAlerts.SelectedObjects))
                {
                    action(apd);
                    lvAlerts.List.Changed(apd);
                }
            }
		}

		/// <summary>
		/// Runs on every keystroke, writing the current text to every selected row.
		/// </summary>
		private void edFilter_TextChanged(object sender, EventArgs e)
		{
			SelectedObjectAction(apd => { apd.Filter = edFilter.Text; } );
		}

		/// <summary>
		/// Selects the first matching row in list order, and selects nothing if no row matches.
		/// </summary>
		private void SelectInList(Predicate<AlertPresentationDetail> match)
		{
            foreach (AlertPresentationDetail apd in lvAlerts.List)
			{
				if (match(apd))
				{
					lvAlerts.SelectedObject = apd;
					break;
				}
			}
		}

		private void btTestPattern_Click(object sender, EventArgs e)
		{
			EditPattern(edFilter);
		}

		/// <summary>
		/// Writing the result back raises the text box's TextChanged when the text differs, and
		/// that handler applies it to the selected rows.
		/// </summary>
		private void EditPattern(TextBox editor)
		{
			editor.Text = RegexPatternDialog.EditPattern(editor.Text);
		}

		/// <summary>
		/// Adds an empty config item to the selected row's presentation. It then shows up as a new
		/// row under that presentation after the reload.
		/// </summary>
		private void actAddFilter_Click(object sender, EventArgs e)
		{
			if (lvAlerts.SelectedObject != null)
			{
				AlertConfig ac = new AlertConfig();
				lvAlerts.SelectedObject.Parent.ConfigItems.Add( ac );
				ReLoadList();
				// ReLoadList builds new detail rows, so the new item is found again by its
				// AlertConfig reference.
				SelectInList(apd => (ReferenceEquals(apd.AlertConfig, ac)));
			}
		}

		/// <summary>
		/// The remove action is enabled only for items after a presentation's first one, so the
		/// presentation still has at least its first item after this removal.
		/// </summary>
		private void actRemoveFilter_Click(object sender, EventArgs e)
		{
			if (lvAlerts.SelectedObject != null)
			{
				AlertPresentation currentParent = lvAlerts.SelectedObject.Parent;
				currentParent.ConfigItems.Remove( lvAlerts.SelectedObject.AlertConfig);
				ReLoadList();
				// After removal, select the first remaining row of the same presentation.
				SelectInList( apd => ( ReferenceEquals(apd.Parent,currentParent) ));
			}
		}

		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The menu does not open when no row is selected.
			e.Cancel = lvAlerts.SelectedObject == null;
		}

		/// <summary>
		/// Opens the pattern editor for the property filter value, in the same way
		/// btTestPattern_Click does for the message filter.
		/// </summary>
		private void edPropFilterTest_Click(object sender, EventArgs e)
		{
			EditPattern(edPropertyFilter);
		}

		/// <summary>
		/// Both the property combo and the value box raise this handler, so a change to either one
		/// writes the pair again.
		/// </summary>
		private void cbProperties_TextChanged(object sender, EventArgs e)
		{
			// Values are trimmed once and the same pair is stored on every selected row.
			string fld = cbProperties.Text.Trim();
			string val = edPropertyFilter.Text.Trim();
			SelectedObjectAction(ap => { ap.AlertConfig.ExtFilterField = fld; ap.AlertConfig.ExtFilterValue = val; } );
		}

        /// <summary>
        /// Goes through the selected rows directly. Unlike the other edit handlers, it makes no
        /// List.Changed call.
        /// </summary>
        private void chbLoopSound_CheckedChanged(object sender, EventArgs e)
        {
            foreach (AlertPresentationDetail alert in lvAlerts.SelectedObjects)
            {
                // Rows whose level disallows looping keep their current flag.
                if (this.IsSoundLoopingEnabledFor(alert.Level))
                    alert.LoopSound = this.chbLoopSound.Checked;
            }
        }
	}
}
