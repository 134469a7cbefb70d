using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// A small borderless editor of an order's price (and its second price, as a stop limit
    /// has), shown beside what it edits: Enter (or leaving it) keeps the prices, Escape gives up.
    /// The prices move by the contract's tick, or by whole ticks when the prices are in ticks.
    /// </summary>
    public class PriceEditor : Form
    {
        public delegate void OnFinishedDelegate(double? price, double originalPrice, double? price2, double originalPrice2, object tag);

        /// <summary>
        /// The new prices, or nulls when the edit was given up.
        /// </summary>
        public event OnFinishedDelegate OnFinished;

        private readonly NumericUpDown _price;
        private readonly NumericUpDown _price2;
        private readonly double _originalPrice, _originalPrice2;
        private bool _finished;

        public PriceEditor(double price, double price2, bool twoPrices, object tag, double tickSize, Contract contract, PriceType type)
        {
            _originalPrice = price;
            _originalPrice2 = price2;
            Tag = tag;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;

            decimal step = type == PriceType.Ticks || tickSize <= 0 ? 1m : (decimal)tickSize;
            int decimals = Math.Max(0, -(int)Math.Floor(Math.Log10((double)step) + 1e-9));
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            _price = CreateEditor(price, step, decimals);
            panel.Controls.Add(_price);
            if (twoPrices)
            {
                _price2 = CreateEditor(price2, step, decimals);
                panel.Controls.Add(_price2);
            }
            Controls.Add(panel);
            ClientSize = new Size(twoPrices ? 190 : 95, _price.PreferredHeight);
        }

        private static NumericUpDown CreateEditor(double value, decimal step, int decimals)
        {
            var editor = new NumericUpDown
            {
                Width = 90,
                Minimum = -1000000000m,
                Maximum = 1000000000m,
                Increment = step,
                DecimalPlaces = decimals,
                Margin = Padding.Empty
            };
            editor.Value = (decimal)value;
            return editor;
        }

        /// <summary>
        /// Shows the editor with the price selected for typing.
        /// </summary>
        public void Run()
        {
            Show();
            Activate();
            _price.Select(0, _price.Text.Length);
            _price.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                Finish(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Finish(false);
            }
            base.OnKeyDown(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Finish(true);
        }

        private void Finish(bool keep)
        {
            if (_finished)
                return;
            _finished = true;
            double? price = keep ? (double)_price.Value : (double?)null;
            double? price2 = keep && _price2 != null ? (double)_price2.Value : (double?)null;
            OnFinished?.Invoke(price, _originalPrice, price2, _originalPrice2, Tag);
            Close();
        }
    }
}
