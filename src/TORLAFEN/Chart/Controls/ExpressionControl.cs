/*
 * An editor control for expression text: a rich text box where names known to the attached
 * calculator's name solvers are colored and optionally bolded, the text is compiled against that
 * calculator, and compile errors appear in a panel under the box. Most work is driven by the
 * action list's Update event, which recolors after text changes, copies the text into the
 * Expression and compiles it unless read-only, and refreshes the copy, cut and paste states.
 * Expression and Calculator need to be assigned before Check or Compile is called. Hovering over a
 * name shows its description after a short timer, and indicators or names dragged from the
 * indicator tree are inserted as text. Whether coloring is on is read from and written back to
 * ChartConfig.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Dialogs;
using PropertyDialog = TORLAFEN.Chart.Dialogs.PropertyDialog;
using TORLAFEN.UI;
using TORLAFEN.UI.Expressions;

namespace TORLAFEN.Chart.Controls
{
    /// <summary>
    /// Control for entering and checking expressions.
    /// </summary>
    public partial class ExpressionControl : UserControl
    {
        private Expression _Expression;
        private Calculator _Calculator;
        /// <summary>
        /// Starts true so the first Update pass colors the text; set by TextChanged and the color
        /// toggle, and cleared only at the end of WordColoring.
        /// </summary>
        private bool NeedRecolor = true;

        /// <summary>
        /// Remembered colors, reapplied when coloring is switched back on; the colors actually
        /// shown live on textBox.
        /// </summary>
        private System.Drawing.Color _ExpressionBackColor = System.Drawing.Color.FromKnownColor(KnownColor.Window);
        private System.Drawing.Color _ExpressionForeColor = System.Drawing.Color.FromKnownColor(KnownColor.WindowText);

        private bool _Coloring = true;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public ExpressionControl()
        {
            InitializeComponent();
            // The Coloring setter also writes the value back to ChartConfig and applies the stored
            // colors, so construction rewrites the config with the value it just read.
            Coloring = ChartConfig.Instance.ExpressionColoring;
            textBox.DragDrop += new DragEventHandler(textBox_DragDrop);
            textBox.DragOver += new DragEventHandler(textBox_DragOver);
        }

        private event EventHandler _Changed;
        /// <summary>
        /// Occurs when the content is changed.
        /// </summary>
        public event EventHandler Changed
        {
            // Synchronized accessors lock on the control instance while the handler list is
            // combined or removed.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { _Changed = (EventHandler)System.Delegate.Combine(_Changed, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { _Changed = (EventHandler)System.Delegate.Remove(_Changed, value); }
        }
        /// <summary>
        /// Invokes the <see cref="Changed"/> event.
        /// </summary>
        protected void OnChanged()
        {
            if (_Changed != null)
                _Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the expression to edit.
        /// </summary>
        public Expression Expression
        {
            get
            {
                return _Expression;
            }
            set
            {
                // A null value is stored but leaves the current box text in place; a non-null
                // value replaces the text, which raises TextChanged and so schedules a recolor.
                _Expression = value;
                if (_Expression != null)
                    textBox.Text = _Expression.Text;                    
            }
        }

        /// <summary>
        /// Gets or sets the background color for writable areas.
        /// </summary>
        public Color ExpressionBackColor
        {
            get
            {
                // Returns the box's color, not the stored one, so while coloring is off this can
                // differ from the last value set.
                return textBox.BackColor;
            }
            set
            {
                _ExpressionBackColor = value;
                if (Coloring)
                    textBox.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color for writable areas.
        /// </summary>
        public Color ExpressionForeColor
        {
            get
            {
                return textBox.ForeColor;
            }
            set
            {
                _ExpressionForeColor = value;
                if (Coloring)
                    textBox.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets if the control allows context coloring.
        /// </summary>
        public bool AllowColoring
        {
            get
            {
                return actColor.Visible;
            }
            set
            {
                // Hiding the toggle also forces coloring off, which is persisted to ChartConfig
                // through the Coloring setter.
                actColor.Visible = value;
                if (!value)
                    Coloring = false;
            }
        }

        private IEnumerable<string> InsertCases
        {
            get
            {
                // Builds one "namespace|name" entry per name of every solver, sorted; for
                // namespace "Math" and name "Abs" the entry is "Math|Abs". Empty when no
                // calculator is set.
                List<string> list = new List<string>();
                if (_Calculator != null)
                {
                    foreach (NameSolver solver in _Calculator.NameSolvers)
                        foreach (ExpressionName name in solver.Names)
                            list.Add(solver.Namespace + "|" + name.Name);
                    list.Sort();
                }
                return list;
            }
        }

        /// <summary>
        /// Gets or sets the calculator.
        /// </summary>
        public Calculator Calculator
        {
            get
            {
                return _Calculator;
            }
            set
            {
                _Calculator = value;
                // The insert cases are a snapshot taken here; names added to the solvers later
                // only appear after the calculator is assigned again.
                actInsert.Cases = InsertCases;
            }
        }

        private bool Coloring
        {
            get
            {
                return _Coloring;
            }
            set
            {
                _Coloring = value;
                // Going through the public setters applies the stored colors to the box only when
                // coloring is now on.
                ExpressionBackColor = _ExpressionBackColor;
                ExpressionForeColor = _ExpressionForeColor;
                ChartConfig.Instance.ExpressionColoring = value;
            }
        }

        /// <summary>
        /// Gets or sets the readonly property.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return textBox.ReadOnly;
            }
            set
            {
                textBox.ReadOnly = value;
                toolStrip.Visible = !value;
            }
        }

        /// <summary>
        /// Writes the edited text to its <see cref="Expression"/> container.
        /// </summary>
        public void RefreshText()
        {
            Expression.Text = textBox.Text;
        }

        /// <summary>
        /// Compiles the expression.
        /// </summary>
        public void Compile()
        {
            // Compiles only while the expression reports state None, and raises Changed only when
            // a compile actually ran; Calculator and its Root must be non-null here.
            if (Expression.State == ExpressionState.None)
            {
                Expression.Compile(Calculator);
                Expression.Initialize(Calculator.Root);
                OnChanged();
            }
        }

        /// <summary>
        /// Checks the expression.
        /// </summary>
        /// <returns>True on success</returns>
        public bool Check()
        {
            // Exceptions from refreshing or compiling are swallowed; success is decided solely by
            // whether the expression has a LastError.
            try
            {
                RefreshText();
                Compile();
            }
            catch
            {
            }
            if (Expression.LastError != null)
            {
                // Newlines become CR LF so the multiline TextBox shows separate lines.
                lblError.Text = Expression.LastError.Message.Replace("\n", "\r\n");
                // Caps the panel only when it is about to appear: with an 82 px text box and a 50
                // px panel, the panel shrinks to 41 px.
                if (!lblError.Visible && lblError.Height > textBox.Height / 2)
                    lblError.Height = textBox.Height / 2;
                lblError.Visible = true;
                return false;
            }
            lblError.Visible = false;
            return true;
        }

        private void actCheck_Click(object sender, EventArgs e)
        {
            Check();
        }

        private void actInsert_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            string s = Case.ToString();
            // Drops the namespace prefix, so "Math|Abs" inserts "Abs"; without a "|" the whole
            // string is inserted because IndexOf gives -1.
            s = s.Substring(s.IndexOf("|") + 1);
            int i = textBox.SelectionStart;
            if (textBox.SelectionStart > -1)
            {
                // Replaces the selection with the name by rewriting the whole Text, which discards
                // existing formatting; the resulting TextChanged schedules a recolor.
                textBox.Text = textBox.Text.Remove(i, textBox.SelectionLength);
                textBox.Text = textBox.Text.Insert(i, s);
            }
            else
            {
                i = textBox.Text.Length - 1;
                textBox.Text = textBox.Text + s;
            }
            // Places the caret after the inserted name, e.g. start 5 and "Abs" puts it at 8.
            textBox.SelectionStart = i + s.Length;
            textBox.SelectionLength = 0;
            actInsert.SelectedCase = null;
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            NeedRecolor = true;
        }

        /// <summary>
        /// Styles every known name in the text in two passes: first each match is colored and
        /// bolded and its characters marked in isend, then every unmarked run is reset to the box's
        /// normal color and font.
        /// </summary>
        private void WordColoring()
        {
            if (Calculator == null)
                return;
            // The user's selection is saved first because Find and the reset pass move the
            // selection to style each range.
            using (textBox.GetUpdateContext())
            {
                int si = textBox.SelectionStart;
                int sl = textBox.SelectionLength;
                try
                {
                    List<ExpressionName> list = new List<ExpressionName>();
                    foreach (NameSolver ns in Calculator.NameSolvers)
                        list.AddRange(ns.Names);
                    // Sorts names longest first; names of equal length keep no defined order.
                    list.Sort(delegate(ExpressionName one, ExpressionName two) { return Math.Sign(two.Name.Length - one.Name.Length); });
                    System.Collections.BitArray isend = new System.Collections.BitArray(textBox.Text.Length, false);
                    using (Font f = new Font(textBox.Font, FontStyle.Bold))
                    {
                        foreach (ExpressionName name in list)
                        {
                            int j = 0;
                            while (j > -1)
                            {
                                // Find selects the match it returns, so the SelectionColor and
                                // SelectionFont that follow apply to that match; the search
                                // resumes after the previous match.
                                int i = textBox.Find(name.Name, j, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
                                // The j <= i check ends the loop if Find ever reports a position
                                // before the search start.
                                if (i > -1 && j <= i)
                                {
                                    if (Coloring)
                                        textBox.SelectionColor = (name.Color != Color.Empty) ? name.Color : textBox.ForeColor;
                                    if (name.Bold)
                                        textBox.SelectionFont = f;
                                    j = i + name.Name.Length;
                                    for (int k = 0; k < name.Name.Length; k++)
                                        isend[i + k] = true;
                                }
                                else
                                    j = -1;
                            }
                        }
                        int bi = -1;
                        for (int i = 0; i < isend.Length; i++)
                            if (isend[i])
                            {
                                // Closes an unmarked run at the first marked character; in "a+Max"
                                // with "Max" matched, positions 0 to 1 are reset.
                                if (bi > -1 && i > 0)
                                {
                                    textBox.SelectionStart = bi;
                                    textBox.SelectionLength = i - bi;
                                    textBox.SelectionColor = textBox.ForeColor;
                                    textBox.SelectionFont = textBox.Font;
                                    bi = -1;
                                }
                            }
                            else if (bi == -1)
                                bi = i;
                        // Resets a run of unmarked characters that reaches the end of the text.
                        if (bi > -1)
                        {
                            textBox.SelectionStart = bi;
                            textBox.SelectionLength = isend.Length - bi;
                            textBox.SelectionColor = textBox.ForeColor;
                            textBox.SelectionFont = textBox.Font;
                            bi = -1;
                        }
                    }
                }
                finally
                {
                    // Runs even if styling throws, restoring the user's selection and clearing the
                    // flag, so a failed pass is not retried until the text or coloring changes.
                    textBox.SelectionStart = si;
                    textBox.SelectionLength = sl;
                    NeedRecolor = false;
                }
            }
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Skips all work, including compiling, while the control is hidden.
            if (!this.Visible)
                return;
            actColor.Checked = Coloring;
            if (NeedRecolor)
                WordColoring();

            // Each pass pushes the text into the expression and compiles it; errors are swallowed
            // here and shown only by an explicit Check. Read-only boxes are never compiled here.
            try
            {
                RefreshText();
                if (!textBox.ReadOnly)
                    Compile();
            }
            catch
            {
            }
            actCopy.Enabled = actCut.Enabled = textBox.SelectionLength > 0;
            // Paste is offered only when the clipboard holds plain text.
            actPaste.Enabled = System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Text);
        }

        private void actColor_Click(object sender, EventArgs e)
        {
            // Toggling persists the new value and schedules a recolor so name colors are reapplied
            // or left out on the next Update.
            Coloring = !Coloring;
            NeedRecolor = true;
            ExpressionBackColor = _ExpressionBackColor;
            ExpressionForeColor = _ExpressionForeColor;
            if (!Coloring)
            {
                // With coloring off the setters above skip the box, so the system window colors
                // are applied directly.
                textBox.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.Window);
                textBox.ForeColor = System.Drawing.Color.FromKnownColor(KnownColor.WindowText);
            }
        }

        /// <summary>
        /// Inserts text.
        /// </summary>
        /// <param name="p">Text to insert.</param>
        public void InsertText(string p)
        {
            // Replaces the current selection, or inserts at the caret when nothing is selected.
            textBox.SelectedText = p;
        }

        private void textBox_DragOver(object sender, DragEventArgs e)
        {
            // Accepts a copy only for the two tree payload types; for anything else the effect is
            // left unchanged.
            if (e.Data.GetDataPresent(typeof(IndicatorTreeView.DraggedIndicator))
                || e.Data.GetDataPresent(typeof(IndicatorTreeView.DraggedExpressionName)))
                e.Effect = DragDropEffects.Copy;
        }

        private void textBox_DragDrop(object sender, DragEventArgs e)
        {
            IndicatorTreeView.DraggedIndicator ind = e.Data.GetData(typeof(IndicatorTreeView.DraggedIndicator)) as IndicatorTreeView.DraggedIndicator;
            if (ind != null)
            {
                // Creates the indicator from its attribute's type; one without properties is
                // inserted at once, otherwise only when the property dialog returns true.
                Indicator i = Activator.CreateInstance(ind.TimeSeriesAttribute.TimeSeriesType) as Indicator;
                TimeSeriesTypeDescriptionProvider tp = new TimeSeriesTypeDescriptionProvider();
                ICustomTypeDescriptor itp = tp.GetTypeDescriptor(i);
                if (itp.GetProperties().Count == 0 || PropertyDialog.Edit(i, i.Attribute.Name))
                {
                    string s = ind.TimeSeriesAttribute.GenerateCall(i);
                    InsertText(s);
                }
            }
            else
            {
                IndicatorTreeView.DraggedExpressionName exp = e.Data.GetData(typeof(IndicatorTreeView.DraggedExpressionName)) as IndicatorTreeView.DraggedExpressionName;
                if (exp != null)
                {
                    InsertText(exp.ExpressionName.Name);
                }
            } 
        }

        private void textBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Restarting on every move makes the first tick come 150 ms after the mouse stops.
            timerHover.Stop();
            timerHover.Start();
        }

        /// <summary>
        /// Returns the identifier text at a position in a text.
        /// </summary>
        public static string GetIdent(RichTextBox richTextBox, int charIndex, bool bothDirections, bool skipWhitespace, bool withBrackets)
        {
            // Walks backward from charIndex collecting letters, digits, '.' and '_', then
            // optionally forward. With brackets, text inside () or [] is skipped and '[' adds
            // ".Item": at the ')' of "a.Close(1)" the result is "a.Close", and at the ']' of
            // "x[2]" it is "x.Item". charIndex must be inside the text.
            string s = string.Empty;
            if (richTextBox.TextLength == 0)
                return s;
            // Starts true so whitespace at charIndex itself is skipped when skipWhitespace is set;
            // later whitespace is crossed only right after a '.'.
            bool was = true;
            int br = 0;
            for (int i = charIndex; i >= 0; i--)
            {
                char c = richTextBox.Text[i];
                if (withBrackets && (c == ')' || c == ']'))
                {
                    br++;
                    continue;
                }
                if (withBrackets && (c == '(' || c == '['))
                {
                    br--;
                    if (c == '[')
                        s = ".Item" + s;
                    continue;
                }
                if (br == 0)
                    if (char.IsWhiteSpace(c))
                    {
                        if (!skipWhitespace || !was)
                            break;
                    }
                    else if (char.IsLetterOrDigit(c) || c == '.' || c == '_')
                    {
                        s = c + s;
                        was = c == '.';
                    }
                    else
                        break;
            }
            if (bothDirections)
            {
                // The forward pass stops at a '.' unless skipWhitespace is set; hovering the 'a'
                // of "Max + 1" gives "Ma" backward, then "Max" forward, stopping at the space.
                was = s.Length > 0 && s[s.Length - 1] == '.';
                for (int i = charIndex + 1; i < richTextBox.Text.Length; i++)
                {
                    char c = richTextBox.Text[i];
                    if (char.IsWhiteSpace(c))
                    {
                        if (!skipWhitespace || !was)
                            break;
                    }
                    else if (char.IsLetterOrDigit(c) || c == '.' || c == '_')
                    {
                        if (!skipWhitespace && c == '.')
                            break;
                        was = c == '.';
                        s = s + c;
                    }
                    else
                        break;
                }
            }
            return s.Trim();
        } 

        private void timerHover_Tick(object sender, EventArgs e)
        {
            // only if mouse is over control
            if (!RectangleToScreen(textBox.Bounds).Contains(Control.MousePosition))
                return;
            if (Calculator == null)
                return;
            // The pointer is turned into a character index, and the tooltip is placed one font
            // height below the pointer for 2000 ms.
            Point p = textBox.PointToClient(Control.MousePosition);
            int i = textBox.GetCharIndexFromPosition(p);
            if (i > -1)
            {
                string s = GetIdent(textBox, i, true, false, false);
                p.Y += textBox.Font.Height;
                foreach (NameSolver ns in Calculator.NameSolvers)
                    foreach (ExpressionName name in ns.Names)
                        if (name.Name == s)
                        {
                            // Each break leaves only the inner loop, so names in later solvers are
                            // still compared.
                            if (string.IsNullOrEmpty(name.Description))
                                break;
                            toolTip.Show(name.Description, textBox, p, 2000);
                            break;
                        }
            }
        }

        private void actCopy_Click(object sender, EventArgs e)
        {
            textBox.Copy();
        }

        private void actCut_Click(object sender, EventArgs e)
        {
            textBox.Cut();
        }

        private void actPaste_Click(object sender, EventArgs e)
        {
            // Pastes only the plain-text format, so clipboard formatting never enters the box;
            // styling comes from WordColoring alone.
            textBox.Paste(DataFormats.GetFormat(DataFormats.Text));
        }
    }
}
