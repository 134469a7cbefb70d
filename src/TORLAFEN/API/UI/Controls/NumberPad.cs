using System;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls
{
    /// <summary>
    /// A pad of quantity buttons, 3 by 3, with the numbers of the trading options
    /// (DomOptions.NumPadNumbers); a click reports its number.
    /// </summary>
    public class NumberPad : UserControl
    {
        public delegate void NumberSelectedDelegate(int number);

        public event NumberSelectedDelegate OnNumberSelected;

        private readonly TableLayoutPanel _table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3 };
        private DomOptions _options;

        public NumberPad()
        {
            for (int i = 0; i < 3; i++)
            {
                _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / 3));
                _table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / 3));
            }
            Controls.Add(_table);
            Width = 150;
            Height = 100;
            Options = null;
        }

        /// <summary>
        /// The options whose numbers the buttons show; null shows the default numbers.
        /// </summary>
        public DomOptions Options
        {
            get { return _options; }
            set
            {
                _options = value;
                var numbers = (value != null && value.NumPadNumbers != null) ? value.NumPadNumbers : new DomOptions().NumPadNumbers;
                _table.Controls.Clear();
                for (int i = 0; i < numbers.Length && i < 9; i++)
                {
                    int number = numbers[i];
                    var button = new Button { Text = number.ToString(), Dock = DockStyle.Fill, Margin = new Padding(1), TabIndex = i };
                    button.Click += delegate { Select(number); };
                    _table.Controls.Add(button, i % 3, i / 3);
                }
            }
        }

        public void Select(int number)
        {
            if (OnNumberSelected != null)
                OnNumberSelected(number);
        }
    }
}
