/*
 * Spin-edit price control whose numeric state lives in a PriceIntern: buttons, keys and property
 * setters change that object, and the inner TextBox is then rewritten with its formatted string.
 * Key and mouse handlers keep a single digit selected so typing overtypes one digit at a time,
 * separator keys hop over the separator, and minus either steps down or flips the sign depending
 * on whether the minimum allows negatives. TextChanged parses whatever the box holds back into
 * PriceIntern and reformats it, keeping a lone "-" typed on a zero value. For EQ contracts it
 * tracks the symbol and, on global price updates, narrows the tick size as the last price falls,
 * caching the finest tick per symbol in a static table shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using TORLAFEN.API.UI;
using TORLAFEN.CommLib;

namespace TORLAFEN.API.UI.Controls
{
    public class PriceEditBox : UpDownBase
    {
        /// <summary>
        /// Finest tick seen per symbol, shared by all instances; CheckForNewTickSize only adds or
        /// lowers entries, and tick selection and SetMinValueToTickSize read them.
        /// </summary>
        private static readonly Dictionary<string, double> _tickSizes = new Dictionary<string, double>();
        public const double MaxPrice = 1e6;
        /// <summary>
        /// The editable TextBox hosted by UpDownBase, found among the child controls in the
        /// constructor.
        /// </summary>
        private TextBox textBox;
        /// <summary>
        /// Replaced wholesale when parameters or the tracked tick change, so earlier bounds survive
        /// only where the new constructor is given them.
        /// </summary>
        private TORLAFEN.API.PriceIntern priceIntern = new TORLAFEN.API.PriceIntern(4, 0, 0.0001, 0);
        /// <summary>
        /// Limits the "0" patch for unparsable text to one per change.
        /// </summary>
        private bool reparsing;
        /// <summary>
        /// Set while the box shows a minus on a zero value, so the sign survives reformatting until
        /// a nonzero value arrives.
        /// </summary>
        private bool hasMinusWhenZero;
        /// <summary>
        /// Tick applied to the tracked equity; starts at double.MaxValue so any computed tick
        /// counts as finer.
        /// </summary>
        private double _assignedTickSize = double.MaxValue;
        /// <summary>
        /// Symbol whose price updates may narrow the tick; null means no tracking.
        /// </summary>
        private string _trackedEquitySymbol;

        public PriceEditBox()
        {
            KeyDown += PriceEditBox_KeyDown;
            KeyUp += PriceEditBox_KeyUp;
            KeyPress += PriceEditBox_KeyPress;
            MouseUp += PriceEditBox_MouseUp;
            TextChanged += PriceEditBox_TextChanged;
            Enter += PriceEditBox_Enter;

            foreach (Control ctrl in Controls)
            {
                if (ctrl is TextBox)
                {
                    textBox = (TextBox)ctrl;
                }
            }

            base.AutoSize = false;
        }

        /// <summary>
        /// Pinned off: the getter reports false and the setter ignores the value.
        /// </summary>
        public override bool AutoSize
        {
            get { return false; }
            set { }
        }

        public override void DownButton()
        {
            priceIntern.Dec();
            textBox.Text = priceIntern.ToString();
        }

        public override void UpButton()
        {
            priceIntern.Inc();
            textBox.Text = priceIntern.ToString();
        }

        protected override void UpdateEditText()
        {
        }

        private void PriceEditBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Plain arrows and Backspace first collapse the selection to a bare caret; KeyUp then
            // reselects a digit.
            if (e.Modifiers == Keys.None)
            {
                if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left || e.KeyCode == Keys.Back)
                {
                    textBox.SelectionLength = 0;
                    return;
                }
            }

            // Plus steps only when the minimum is non-negative; in a signed range it does nothing.
            // The '+' character itself is dropped in KeyPress.
            if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus)
            {
                if (priceIntern.MinValue >= 0f)
                {
                    UpButton();
                }
                return;
            }

            if (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus)
            {
                if (priceIntern.MinValue >= 0f)
                {
                    DownButton();
                    return;
                }

                // With negatives allowed, minus flips the sign. A fully selected text, which
                // includes an empty box, becomes a lone "-" with the caret after it, which
                // TextChanged keeps as a pending negative zero.
                if (textBox.SelectionLength == textBox.Text.Length)
                {
                    textBox.Text = "-";
                    textBox.SelectionStart = 1;
                    textBox.SelectionLength = 0;
                    return;
                }

                // The caret keeps its distance from the end across the flip: in "12.50" with the
                // caret at 2 the distance is 3, and in "-12.50" it lands at 6 - 3 = 3, still after
                // "12"; it is clamped at 0.
                int caret = textBox.Text.Length - textBox.SelectionStart;

                priceIntern.Value = -priceIntern.Value;
                textBox.Text = priceIntern.ToString();

                caret = textBox.Text.Length - caret;
                if (caret < 0)
                {
                    caret = 0;
                }
                textBox.SelectionStart = caret;
            }

        }

        private void PriceEditBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Comma, period and space are never inserted. With a bare caret before the end, the
            // next character is selected and, if it is a separator, the caret moves past it.
            if (",. ".IndexOf(e.KeyChar) != -1)
            {
                if (textBox.SelectionStart < textBox.Text.Length && textBox.SelectionLength == 0)
                {
                    textBox.SelectionLength = 1;

                    if (",. ".IndexOf(textBox.SelectedText) != -1)
                    {
                        textBox.SelectionStart++;
                    }
                    else if ("/" == textBox.SelectedText && textBox.Text.IndexOfAny(new char[] { ',', '.' }) == -1)
                    {
                        // Before a "/" in text with no decimal separator, the value steps down
                        // when negative and up otherwise; if a separator then appears the caret
                        // goes just after it, else the step is undone.
                        if (textBox.Text.StartsWith("-"))
                        {
                            DownButton();
                        }
                        else
                        {
                            UpButton();
                        }

                        int separatorIndex = textBox.Text.IndexOfAny(new char[] { ',', '.' });
                        if (separatorIndex == -1)
                        {
                            if (textBox.Text.StartsWith("-"))
                            {
                                UpButton();
                            }
                            else
                            {
                                DownButton();
                            }
                        }
                        else
                        {
                            textBox.SelectionStart = separatorIndex + 1;
                        }
                    }
                }

                e.Handled = true;
                return;
            }

            if (e.KeyChar == '\b')
            {
                // Backspace right of the separator does not delete: the character after the caret
                // becomes "0" and the caret ends one left of where it began. For "1.25" with the
                // caret at 3, the text becomes "1.20" and the caret moves to 2, where KeyUp
                // selects the "2".
                int separatorIndex = textBox.Text.IndexOfAny(new char[] { '.', ',' });
                if (separatorIndex != -1 && separatorIndex < textBox.SelectionStart)
                {
                    textBox.SelectionLength = 1;
                    textBox.SelectedText = "0";
                    textBox.SelectionStart -= 2;
                    e.Handled = true;
                    return;
                }
            }
            else if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                // Other printable non-digits, including '+' and '-', are dropped; digits and
                // control characters reach the TextBox.
                e.Handled = true;
            }
        }

        private void PriceEditBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.adjustSelection(SelectionSource.KEYBOARD);
        }

        private void PriceEditBox_MouseUp(object sender, MouseEventArgs e)
        {
            this.adjustSelection(SelectionSource.MOUSE);
        }

        private void PriceEditBox_TextChanged(object sender, EventArgs e)
        {
            // Red marks a negative value or a pending minus on zero.
            this.ForeColor = Color.FromKnownColor((priceIntern.Value < 0.0 || this.hasMinusWhenZero) ? KnownColor.Red : KnownColor.WindowText);
            // Text already in canonical form ends the pass, which also stops this handler's own
            // rewrite below from recursing.
            if (textBox.Text == (hasMinusWhenZero ? "-" : "") + priceIntern.ToString())
            {
                return;
            }

            // Empty text is zero, a lone "-" is a pending negative zero, a single digit is parsed
            // with invariant rules, and anything else goes through fromString.
            if (textBox.Text == "")
            {
                priceIntern.Value = 0.0;
            }
            else if (textBox.Text == "-")
            {
                hasMinusWhenZero = true;
                priceIntern.Value = 0.0;
            }
            else if (textBox.TextLength == 1 && char.IsDigit(textBox.Text, 0))
            {
                priceIntern.Value = double.Parse(textBox.Text, NumberFormatInfo.InvariantInfo);
            }
            else if (!priceIntern.fromString(textBox.Text) && !reparsing)
            {
                // A failed parse replaces the selection with "0", raising TextChanged again; the
                // nested pass parses the patched text while reparsing blocks another patch. If
                // that also fails, the rewrite below shows the value PriceIntern still holds.
                reparsing = true;
                textBox.SelectedText = "0";
            }
            reparsing = false;

            // Selection is saved and restored around the rewrite so editing keeps its place.
            int selectionStart = textBox.SelectionStart;
            int selectionLength = textBox.SelectionLength;
            string text = priceIntern.ToString();
            // The pending minus is kept only while the value is zero; a nonzero value clears it
            // and PriceIntern supplies the sign.
            if (hasMinusWhenZero)
            {
                if (priceIntern.Value == 0.0)
                {
                    text = "-" + text;
                }
                else
                {
                    hasMinusWhenZero = false;
                }
            }
            textBox.Text = text;
            // Colour is set again because the pending minus may have been cleared above.
            this.ForeColor = Color.FromKnownColor((priceIntern.Value < 0.0 || this.hasMinusWhenZero) ? KnownColor.Red : KnownColor.WindowText);
            textBox.SelectionStart = selectionStart;
            textBox.SelectionLength = selectionLength;
        }

        private void PriceEditBox_Enter(object sender, EventArgs e)
        {
            textBox.SelectAll();
        }
  
        /// <summary>
        /// Keeps a one-digit overtype selection. A bare caret at or past the "/" (or the end) moves
        /// there when the text has no decimal separator, else one character before it; a digit
        /// under the caret is then selected. For "12.34" with the caret at 5, it moves to 4 and
        /// selects "4". An existing selection becomes select-all after a mouse action, and after a
        /// key only if it is longer than one character.
        /// </summary>
        private void adjustSelection(SelectionSource source)
        {
            if (textBox.SelectionLength == 0)
            {
                int slashOrEnd = textBox.Text.IndexOf('/');
                if (slashOrEnd == -1)
                {
                    slashOrEnd = textBox.TextLength;
                }
                if (textBox.SelectionStart >= slashOrEnd)
                {
                    if (Math.Max(textBox.Text.IndexOf('.'), textBox.Text.IndexOf(',')) == -1)
                    {
                        textBox.SelectionStart = slashOrEnd;
                        return;
                    }
                    textBox.SelectionStart = slashOrEnd - 1;
                }
                if (char.IsDigit(textBox.Text, textBox.SelectionStart))
                {
                    textBox.SelectionLength = 1;
                    return;
                }
            }
            else
            {
                switch (source)
                {
                    case SelectionSource.MOUSE:
                        {
                            textBox.SelectAll();
                            break;
                        }
                    case SelectionSource.KEYBOARD:
                        {
                            if (textBox.SelectionLength != 1)
                            {
                                textBox.SelectAll();
                            }
                            break;
                        }

                }
            }
        }

        /// <summary>
        /// Setting Price, MinValue or MaxValue writes into PriceIntern and then shows PriceIntern's
        /// formatted text.
        /// </summary>
        [Description("get/set price value")]
        public double Price
        {
            get { return priceIntern.Value; }
            set
            {
                priceIntern.Value = value;
                textBox.Text = priceIntern.ToString();
            }
        }

        [Description("get/set min price value")]
        public double MinValue
        {
            get { return priceIntern.MinValue; }
            set
            {
                priceIntern.MinValue = value;
                textBox.Text = priceIntern.ToString();
            }
        }

        [Description("get/set max price value")]
        public double MaxValue
        {
            get { return priceIntern.MaxValue; }
            set
            {
                priceIntern.MaxValue = value;
                textBox.Text = priceIntern.ToString();
            }
        }

        /// <summary>
        /// Returns the formatted PriceIntern value, not the raw box contents; the setter ignores
        /// fromString's result and shows whatever value PriceIntern then holds.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get { return priceIntern.ToString(); }
            set
            {
                priceIntern.fromString(value);
                textBox.Text = priceIntern.ToString();
            }
        }

        private enum SelectionSource
        {
            MOUSE,
            KEYBOARD,
        }

        /// <summary>
        /// Replaces PriceIntern and stops tick tracking. The four-argument SetParameters resets the
        /// range to 0..MaxPrice, while the lower-case setParameters keeps the current MinValue and
        /// MaxValue.
        /// </summary>
        public void SetParameters(int priceFormat, int PriceMultiplier, double tickSize, double value, double minValue, double maxValue)
        {
            priceIntern = new TORLAFEN.API.PriceIntern(priceFormat, PriceMultiplier, tickSize, value, minValue, maxValue);
            textBox.Text = priceIntern.ToString();
            _trackedEquitySymbol = null;
        }

        public void SetParameters(int priceFormat, int PriceMultiplier, double tickSize, double value)
        {
            SetParameters(priceFormat, PriceMultiplier, tickSize, value, 0, MaxPrice);
        }

        public void setParameters(int priceFormat, int PriceMultiplier, double tickSize, double value)
        {
            SetParameters(priceFormat, PriceMultiplier, tickSize, value, MinValue, MaxValue);
        }

        /// <summary>
        /// Non-equity contracts get a PriceIntern built from the contract with the current bounds
        /// and no tracking; equity assets go through AssignTrackingContract, which tracks only when
        /// the base contract kind is EQ, and then the value is set.
        /// </summary>
        public void setParameters(Contract contract, double value)
        {
            if (contract.IsEquityAsset == false)
            {
                priceIntern = new TORLAFEN.API.PriceIntern(contract, value, priceIntern.MinValue, priceIntern.MaxValue);
                _trackedEquitySymbol = null;
                textBox.Text = priceIntern.ToString();
            }
            else
            {
                AssignTrackingContract(contract);
                Price = value;
            }
        }

        /// <summary>
        /// The decimal count is the tick's text length minus the two characters of its "0." prefix,
        /// so 0.01 gives 2 and 0.0001 gives 4. The minimum becomes 0, or the current price if that
        /// is negative, and the maximum MaxPrice. A null or non-EQ contract only stops tracking.
        /// </summary>
        public void AssignTrackingContract(Contract contract)
        {
            if (contract == null || contract.BaseContract.ContractKind != TORLAFEN.Data.ContractKind.EQ)
            {
                _trackedEquitySymbol = null;
                return;
            }

            _trackedEquitySymbol = contract.Symbol;
            double tickSize = GetBestTickSize(contract);
            priceIntern = new TORLAFEN.API.PriceIntern(tickSize.ToString().Length - 2, 0, tickSize, Price, Math.Min(0, Price), MaxPrice);
            textBox.Text = priceIntern.ToString();
            _assignedTickSize = tickSize;
        }

        /// <summary>
        /// Takes the smallest of the contract tick, the tick implied by the last price when one
        /// exists, and the cached tick for the symbol.
        /// </summary>
        private static double GetBestTickSize(Contract contract)
        {
            double tickSize = contract.TickSize;
            if (contract.CurrentPrice != null)
            {
                double newTickSize = GetTicketSizeFromLastPrice(contract.CurrentPrice.LastPrice);
                if (newTickSize < tickSize)
                    tickSize = newTickSize;
            }
            double previousTickSize;
            if (_tickSizes.TryGetValue(contract.Symbol, out previousTickSize) &&
                previousTickSize < tickSize)
            {
                tickSize = previousTickSize;
            }
            return tickSize;
        }

        /// <summary>
        /// Uses the cached finer tick for the symbol when present, else the contract tick, or 0
        /// without a contract.
        /// </summary>
        public void SetMinValueToTickSize(Contract contract)
        {
            if(contract != null && _tickSizes.ContainsKey(contract.Symbol))
                this.MinValue = _tickSizes[contract.Symbol];
            else
                this.MinValue = contract != null ? contract.TickSize : 0;
        }

        /// <summary>
        /// Subscribes to global price updates once the control is created; Dispose removes the
        /// handler.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (TORLAFENClient.Global != null)
                TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;
        }

        void Global_OnPriceChanged(Contract contract, Price price)
        {
            CheckForNewTickSize(contract, price);
        }

        /// <summary>
        /// Narrows only for the tracked symbol and only downward: the tick implied by the new last
        /// price must be below the contract tick, the assigned tick and any cached tick. With a
        /// 0.01 tick and a last price of 0.85, the new tick is 0.001 and the format becomes 3
        /// decimals. The shared cache is updated and PriceIntern is rebuilt around the current
        /// price.
        /// </summary>
        private void CheckForNewTickSize(Contract contract, Price price)
        {
            if (_trackedEquitySymbol == null || _trackedEquitySymbol != contract.Symbol || contract.CurrentPrice == null)
                return;

            double tickSize = contract.TickSize;
            double newTickSize = GetTicketSizeFromLastPrice(price.LastPrice);
            if (newTickSize >= tickSize || newTickSize >= _assignedTickSize)
                return;

            double previousTickSize;
            if (_tickSizes.TryGetValue(contract.Symbol, out previousTickSize))
            {
                if (newTickSize >= previousTickSize)
                    return;

                _tickSizes[contract.Symbol] = newTickSize;
            }
            else
            {
                _tickSizes.Add(contract.Symbol, newTickSize);
            }

            _assignedTickSize = newTickSize;
            int tradeFormat = newTickSize.ToString().Length - 2;
            // The four-argument constructor is used, so the current MinValue and MaxValue are not
            // passed on.
            priceIntern = new TORLAFEN.API.PriceIntern(tradeFormat, 0, newTickSize, this.Price);
            textBox.Text = priceIntern.ToString();
        }

        /// <summary>
        /// Two decimals at or above 1, three below 1, four below 0.1: 5.00 gives 0.01, 0.5 gives
        /// 0.001 and 0.05 gives 0.0001.
        /// </summary>
        private static double GetTicketSizeFromLastPrice(double price)
        {
            int decimals = 2 + ((price < 1.0) ? 1 : 0) + ((price < .1) ? 1 : 0);

            return 1 / (Math.Pow(10, decimals));
        }
 
        protected override void Dispose(bool disposing)
        {
            if (TORLAFENClient.Global != null)
                TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
            base.Dispose(disposing);
        }
    }
}
