using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using TORLAFEN.API;
using TORLAFEN.UI.Classes;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI.Controls
{
    /// <summary>
    /// Quantity combo that accepts K/M shorthand, such as 1.5K, and is capped at MaxValue.
    /// </summary>
    public class QuantityEditor : ComboBox
    {
        public int[] AvailableQuantities;
        private const string ZeroItemName = "None";
        private int _maxValue;
        private int _multiplier = 0;

        public int Value
        {
            get
            {
                // A blank entry is treated as 0.
                if (string.IsNullOrEmpty(Text.Trim()))
                    return 0;

                int val;
                try
                {
                    // A decimal point is accepted only with a K or M suffix, because a plain "1.5"
                    // cannot be a whole quantity. Any other text that fails to parse also gives 0.
                    if (Text.Contains("."))
                    {
                        switch (Text.ToUpper()[Text.Length - 1])
                        {
                            case 'K':
                            case 'M':
                                break;
                            default:
                                return 0;
                        }
                    }
                    val = (int)(Strings.KiloNumberFormatter.Parse(Text) ?? 0);                
                }
                catch
                {
                    val = 0;
                }
                return val;
            }
            set
            {
                ApplyValue(value);
            }
        }

        /// <summary>
        /// Adds "None" item to combobox with value 0
        /// </summary>
        [DefaultValue(false)]
        public bool ZeroItem { get; set; }

        /// <summary>
        /// Gets or sets the maximal value.
        /// When changed, internal maxlength is recalculated
        /// </summary>
        public int MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue != value)
                {
                    _maxValue = value;
                    // MaxLength follows the digit count of MaxValue, for example 5 for 10000. This
                    // also caps what can be typed with K/M shorthand.
                    if (_maxValue > 0)
                        MaxLength = _maxValue.ToString().Length;
                    CheckValue();
                }
            }
        }

        public QuantityEditor()
        {
            MaxLength = 2;
        }

        public QuantityEditor(IContainer container)
            : this()
        {
            container.Add(this);
        }

        void Init2()
        {
            if (ControlHelper.IsInRuntimeMode(this))
                Fill(1);
        }

        /// <summary>
        /// Fills combobox with quantites so each next one is nominal*multiplier. MaxValue and given multiplier could be limits of filling
        /// </summary>
        /// <param name="multiplier">Specifies the up to to which quantities shold be filled</param>
        public void Fill(int multiplier)
        {
            // Skips refilling when the multiplier is unchanged. _multiplier starts at 0, so the
            // first call always fills.
            if (_multiplier == multiplier)
                return; // already filled
            _multiplier = multiplier;
            Refill();
        }

        private void Refill()
        {
            // Saves the typed text so that clearing Items does not lose it.
            var text = Text;
            var values = new List<object>();

            // Each preset is multiplied by _multiplier, and presets whose product is above
            // MaxValue are left out.
            foreach (int qty in AvailableQuantities ?? Global.QuantityPred)
                if (qty * _multiplier <= MaxValue)
                    values.Add(qty * _multiplier);

            Items.Clear();
            if (ZeroItem)
                Items.Add(0);
            
            Items.AddRange(values.ToArray());

            if (text != string.Empty)
                Text = text;
            else
                Text = "0";

            if (Text == "0" && ZeroItem) Text = ZeroItemName;
        }

        /// <summary>
        /// Check that Items contains only proper supported quantities. Useful when e.g. maxQty has been changed 
        /// </summary>
        public void CheckItems()
        {
            // Pulls the current limit from Hub and then drops items above it. The index only
            // advances when nothing was removed.
            MaxValue = Hub.Instance.MaxOrderQty;
            int index = 0;
            while (index < Items.Count)
            {
                int qty = 0;
                int.TryParse(Items[index].ToString(), out qty);
                if (qty > MaxValue)
                    Items.RemoveAt(index);
                else
                    index++;
            }
        }

        /// <summary>
        /// Checks that current Value is inside the limitations (maxValue)
        /// </summary>
        private void CheckValue()
        {
            if (Value > MaxValue)
            {
                Value = MaxValue; // value always >=0 due to parsing model 
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Init2();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // K, M and the decimal point are allowed only when MaxValue is over 1000. Below that,
            // shorthand could not produce a valid value.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == (char)Keys.Back ||
                (MaxValue > 1000 && (e.KeyChar == 'k' || e.KeyChar == 'm' || e.KeyChar == 'K' || e.KeyChar == 'M' || e.KeyChar == '.')))
                base.OnKeyPress(e);
            else
                e.Handled = true;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
           // Reformats the typed text into its canonical form. ApplyValue writes Text only when it
           // differs, which ends the recursion. Text with a decimal point but no K/M suffix yet is
           // still being typed and is left as is.
           var upperText = Text.ToUpper();
           if (Text.Contains(".") && !upperText.EndsWith("K") && !upperText.EndsWith("M"))
               return;
           ApplyValue(Value);
        }
            

        protected override void OnFormat(ListControlConvertEventArgs e)
        {
            base.OnFormat(e);
            // Integer items are shown in K/M form, and 0 is shown as "None".
            if (e.ListItem is int)
            {
                int value = (int)e.ListItem;
                if (value != 0)
                    e.Value = Strings.KiloNumberFormatter.Format(value);
                else
                    e.Value = ZeroItemName;
                return;
            }
            e.Value = e.ListItem;
        }

        public void UpdateAssetClass(AssetPolicyType ac, int[] availableQty)
        {            
            MaxValue = (int)AssetClassConditions.GetPolicy(ac).MaxSupportedQuantity;
            var q = AvailableQuantities;
            // Custom quantities apply only to GTX. The list is refilled only when the array
            // reference changes.
            if (ac == AssetPolicyType.GTX) AvailableQuantities = availableQty; else AvailableQuantities = null;
            if (q!=AvailableQuantities)  
                Refill();
        }

        private void ApplyValue(int value)
        {
            var s = Strings.KiloNumberFormatter.Format(value);

            if (this.Text != s)
            {
                // Clamping runs after the text is updated, so an out-of-range value is written and
                // then replaced by MaxValue.
                this.Text = value == 0 && ZeroItem ? ZeroItemName : Strings.KiloNumberFormatter.Format(value);
                this.SelectionStart = this.Text.Length;
                this.SelectionLength = 0;                
            }
            
            CheckValue();
        }
    }
}
