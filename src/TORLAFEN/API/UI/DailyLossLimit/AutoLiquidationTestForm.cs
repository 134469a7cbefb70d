/*
 * Lets the user edit a list of parameter rows with Start, End and Step values, run them as a test
 * suite against a set of daily loss rules, and list every result the suite reports. Three text
 * boxes act as in-place editors for columns 1 to 3 of the parameter list. Showing an editor copies
 * the row's value into its box, and hiding it parses the text back into the row. The Run button
 * builds a suite from the current rows and the constructor's rules, subscribes to its step,
 * trigger and finish events, and starts it. On finish, the handlers are detached, the controls are
 * restored and the results tab is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
namespace TORLAFEN.API.UI.DailyLossLimit {
    public class AutoLiquidationTestForm : DialogBase {
        /// <summary>
        /// Holds the current or last suite and stays null until the first run. Its Running flag
        /// decides whether a Run click starts or stops.
        /// </summary>
        private TestSuit _testSuit;

        /// <summary>
        /// Passed unchanged to each new suite, so every run tests the same rules.
        /// </summary>
        private IEnumerable<DailyLossRule> _rules;

        private IContainer components;

        private Panel panel1;

        private TabControl tabControl;

        private TabPage tpParams;

        private TabPage tpResults;

        private AutoLiqTestParamsListView ParamListView;

        private Button btnClose;

        private Button btnRun;

        private ProgressBar progressBar;

        private AutoLiqTestResultsListView ResultListView;

        private TextBox txtStart;

        private TextBox txtStep;

        private TextBox txtEnd;

        public AutoLiquidationTestForm( IEnumerable<DailyLossRule> rules ) {
            InitializeComponent();
            _rules = rules;
        }

        protected override void OnLoad( EventArgs e ) {
            base.OnLoad( e );
            // Editors are wired only at runtime, not in the designer.
            if (!base.DesignMode) {
                ParamListView.ClearEditors();
                // These column indices must match the SubItemIndex cases in both editor handlers,
                // or edits land in the wrong field.
                ParamListView.AssignEditor( 1, txtStart );
                ParamListView.AssignEditor( 2, txtEnd );
                ParamListView.AssignEditor( 3, txtStep );
            }
        }

        private void btnRun_Click( object sender, EventArgs e ) {
            // The same button starts and stops a run. A new suite is built only when none exists
            // or the previous one has stopped. While one runs, a click stops it instead.
            if(_testSuit == null || !_testSuit.Running) {
                _testSuit = new TestSuit( ParamListView.List, _rules );
                // Value is reset before Maximum changes, so each run starts from an empty bar.
                progressBar.Value = progressBar.Minimum;
                progressBar.Maximum = _testSuit.Steps;
                progressBar.Visible = true;
                btnRun.Text = "Stop";
                ParamListView.Enabled = false;
                // Handlers are attached before Run is called, so events raised once it starts
                // reach the form.
                _testSuit.Stepped += TestSuit_Stepped;
                _testSuit.Finished += TestSuit_Finished;
                _testSuit.Triggered += TestSuit_Triggered;
                ResultListView.List.Clear();
                // Rows from an earlier run are cleared and the columns are rebuilt for this suite
                // before Run is called.
                ResultListView.CreateColumns( _testSuit );
                _testSuit.Run();
            } else {
                // Stopping leaves the button, list and progress bar as they are. Only
                // TestSuit_Finished restores them.
                _testSuit.Stop();
            }
        }

        private void TestSuit_Triggered( TestSuit Suit, AutoLiqResult ResultEntry ) {
            ResultListView.List.Add( ResultEntry );
        }

        private void TestSuit_Finished( object sender, EventArgs e ) {
            btnRun.Text = "Run";
            ParamListView.Enabled = true;
            progressBar.Visible = false;
            // Each run gets a new suite with its own handlers attached. Detaching here keeps a
            // finished suite from calling back into the form.
            _testSuit.Stepped -= TestSuit_Stepped;
            _testSuit.Finished -= TestSuit_Finished;
            _testSuit.Triggered -= TestSuit_Triggered;
            // Index 1 is tpResults, the second tab added.
            tabControl.SelectedIndex = 1;
        }

        private void TestSuit_Stepped( object sender, EventArgs e ) {
            try {
                // Setting Value above Maximum throws ArgumentOutOfRangeException. The catch
                // ignores any steps beyond Steps, so the bar stays full and the run is not
                // interrupted.
                progressBar.Value++;
            } catch {
            }
        }

        private void ParamListView_OnShowEditor( ListViewItem ListItem, Int32 SubItemIndex, Control Editor, ref bool ShowEditor,
            ref bool UseTextFromSubItem ) {
            // This guards against items outside the parameter list, such as an index of -1. In
            // that case the editor text is left unchanged.
            if (ListItem == null || ListItem.Index < 0 || ListItem.Index >= ParamListView.List.Count) {
                return;
            }
            AutoLiqParam autoLiqParam = ParamListView.List[ListItem.Index];
            switch(SubItemIndex) {
                case 1:
                    // Values are formatted in the current culture, the same culture doubleParse
                    // reads with.
                    txtStart.Text = autoLiqParam.Start.ToString();
                    break;
                case 2:
                    txtEnd.Text = autoLiqParam.End.ToString();
                    break;
                case 3:
                    txtStep.Text = autoLiqParam.Step.ToString();
                    break;
                default:
                    break;
            }
        }

        private void ParamListView_OnHideEditor( ListViewItem ListItem, Int32 SubItemIndex, Control Editor ) {
            // This is the same bounds guard as in the show handler, so an out-of-range item
            // changes no parameter.
            if (ListItem == null || ListItem.Index < 0 || ListItem.Index >= ParamListView.List.Count) {
                return;
            }
            AutoLiqParam autoLiqParam = ParamListView.List[ListItem.Index];
            switch(SubItemIndex) {
                case 1:
                    // For example, the text "abc" stores Start as 0, and "2.5" stores 2.5 under a
                    // culture that uses '.' as the decimal separator.
                    autoLiqParam.Start = doubleParse( txtStart.Text );
                    break;
                case 2:
                    autoLiqParam.End = doubleParse( txtEnd.Text );
                    break;
                case 3:
                    autoLiqParam.Step = doubleParse( txtStep.Text );
                    break;
                default:
                    break;
            }
        }

        private double doubleParse( string p ) {
            double result;

            // Text that does not parse in the current culture, including empty text, is stored as
            // 0.
            return double.TryParse( p, out result ) ? result : 0;
        }

        protected override void Dispose( bool disposing ) {
            if (disposing && ( components != null )) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds a two-tab layout. The first tab holds the parameter list and its three editor
        /// boxes, and the second holds the result list. A bottom panel carries the progress bar,
        /// Run and Close, and Close sets the dialog result to Cancel. Sizes, positions and texts
        /// are applied from the form's resources.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( AutoLiquidationTestForm ) );
            panel1 = new Panel();
            progressBar = new ProgressBar();
            btnClose = new Button();
            btnRun = new Button();
            tabControl = new TabControl();
            tpParams = new TabPage();
            txtStep = new TextBox();
            txtEnd = new TextBox();
            txtStart = new TextBox();
            ParamListView = new AutoLiqTestParamsListView();
            tpResults = new TabPage();
            ResultListView = new AutoLiqTestResultsListView();
            panel1.SuspendLayout();
            tabControl.SuspendLayout();
            tpParams.SuspendLayout();
            tpResults.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add( progressBar );
            panel1.Controls.Add( btnClose );
            panel1.Controls.Add( btnRun );
            resources.ApplyResources( panel1, "panel1" );
            panel1.Name = "panel1";
            // 
            // progressBar
            // 
            resources.ApplyResources( progressBar, "progressBar" );
            progressBar.Name = "progressBar";
            // 
            // btnClose
            // 
            resources.ApplyResources( btnClose, "btnClose" );
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // btnRun
            // 
            resources.ApplyResources( btnRun, "btnRun" );
            btnRun.Name = "btnRun";
            btnRun.UseVisualStyleBackColor = true;
            btnRun.Click += btnRun_Click;
            // 
            // tabControl
            // 
            tabControl.Controls.Add( tpParams );
            tabControl.Controls.Add( tpResults );
            resources.ApplyResources( tabControl, "tabControl" );
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            // 
            // tpParams
            // 
            tpParams.Controls.Add( txtStep );
            tpParams.Controls.Add( txtEnd );
            tpParams.Controls.Add( txtStart );
            tpParams.Controls.Add( ParamListView );
            resources.ApplyResources( tpParams, "tpParams" );
            tpParams.Name = "tpParams";
            tpParams.UseVisualStyleBackColor = true;
            // 
            // txtStep
            // 
            resources.ApplyResources( txtStep, "txtStep" );
            txtStep.Name = "txtStep";
            // 
            // txtEnd
            // 
            resources.ApplyResources( txtEnd, "txtEnd" );
            txtEnd.Name = "txtEnd";
            // 
            // txtStart
            // 
            resources.ApplyResources( txtStart, "txtStart" );
            txtStart.Name = "txtStart";
            // 
            // ParamListView
            // 
            ParamListView.AllowColumnReorder = true;
            ParamListView.CheckBoxes = true;
            ParamListView.CustomColor = TORLAFEN.UI.View.CustomColor.XP_OLD;
            resources.ApplyResources( ParamListView, "ParamListView" );
            ParamListView.FullRowSelect = true;
            ParamListView.Name = "ParamListView";
            ParamListView.SelectedObject = null;
            ParamListView.SortColumn = "AutoLiqParam";
            ParamListView.SortReverse = false;
            ParamListView.UseCompatibleStateImageBehavior = false;
            ParamListView.View = View.Details;
            ParamListView.VirtualMode = true;
            ParamListView.OnShowEditor += ParamListView_OnShowEditor;
            ParamListView.OnHideEditor += ParamListView_OnHideEditor;
            // 
            // tpResults
            // 
            tpResults.Controls.Add( ResultListView );
            resources.ApplyResources( tpResults, "tpResults" );
            tpResults.Name = "tpResults";
            tpResults.UseVisualStyleBackColor = true;
            // 
            // ResultListView
            // 
            ResultListView.AllowColumnReorder = true;
            ResultListView.CustomColor = TORLAFEN.UI.View.CustomColor.XP_OLD;
            resources.ApplyResources( ResultListView, "ResultListView" );
            ResultListView.FullRowSelect = true;
            ResultListView.Name = "ResultListView";
            ResultListView.SelectedObject = null;
            ResultListView.SortColumn = "AutoLiqResult";
            ResultListView.SortReverse = false;
            ResultListView.UseCompatibleStateImageBehavior = false;
            ResultListView.View = View.Details;
            ResultListView.VirtualMode = true;
            // 
            // AutoLiquidationTestForm
            // 
            resources.ApplyResources( this, "$this" );
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add( tabControl );
            Controls.Add( panel1 );
            Name = "AutoLiquidationTestForm";
            panel1.ResumeLayout( false );
            tabControl.ResumeLayout( false );
            tpParams.ResumeLayout( false );
            tpParams.PerformLayout();
            tpResults.ResumeLayout( false );
            ResumeLayout( false );
        }
    }
}
