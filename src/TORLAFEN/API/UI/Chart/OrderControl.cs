/*
 * Edits one traced order in a WinForms panel: side, type, quantity, and either a fixed price or a
 * formula editor backed by the chart calculator. Set copies an order into the editors and keeps a
 * reference to it in the Order field, and Get writes the editors back into that same object, so
 * Get returns null until Set has loaded an order. Every editor's change event goes through
 * OnChanged, which resizes the panel with UpdatePreview and then raises Changed. Market order
 * types hide the price row and the formula editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.UI.Chart;
using TORLAFEN.Chart.Expressions;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Data;
using TORLAFEN.UI.Expressions;
using TORLAFEN.UI.Controls;
using TORLAFEN.API.UI.Controls;
using System.ComponentModel;

namespace TORLAFEN.API.UI.Chart
{
    public class OrderControl : UserControl
    {
        public OrderControl()
        {
            // Designer defaults, such as the starting side, type and quantity, are assigned here
            // while Changed has no subscriber, so OnChanged does nothing for them.
            InitializeComponent();
        }

        public ChartCalculator Calculator 
        {
            // The as cast yields null when the editor holds a calculator of another type.
            get { return ExpressionCtrl.Calculator as ChartCalculator; }
            set { ExpressionCtrl.Calculator = value; }
        }

        /// <summary>
        /// Price and formula only count while their editors are both enabled and visible. Quantity
        /// must always be positive.
        /// </summary>
        public bool Valid 
        {
            // For market types UpdatePreview hides the price box and the formula editor, so a
            // market order with quantity 3 and price 0 counts as valid.
            get { return Qty > 0 
                && (ExpressionCtrl.Expression.State != ExpressionState.Invalid || !ExpressionCtrl.Enabled || !ExpressionCtrl.Visible)
                && (tbPrice.Price > 0 || !tbPrice.Enabled || !tbPrice.Visible); }
        }

        public int Qty
        {
            get { return cmbQty.Value; }
            set { cmbQty.Value = value; }
        }

        public event EventHandler Changed;

        /// <summary>
        /// These five types count as market orders; every other type uses the price row.
        /// </summary>
        bool IsMarket
        {
            get
            {
                OrderType type = cmbType.SelectedValue;
                return
                    type == OrderType.Market ||
                    type == OrderType.MarketOnClose ||
                    type == OrderType.MarketOnOpen ||
                    type == OrderType.MarketOnPitOpen ||
                    type == OrderType.MarketOnPitClose;
            }
        }

        /// <summary>
        /// Writes the panel back into the current order and returns it, or returns null when no
        /// order is loaded. Market types leave price and expression untouched, but the Tracing flag
        /// is always written.
        /// </summary>
        public TracedOrder Get()
        {
            if (Order != null)
            {
                Order.OrderDraft.Side = cmbSide.SelectedValue;
                Order.OrderDraft.Type = cmbType.SelectedValue;
                Order.OrderDraft.Quantity = Qty;
                if (!IsMarket)
                {
                    // When tracing with a usable formula, price flows the other way: the order's
                    // price is shown in the box and only the formula text is stored.
                    if (rbExpr.Checked && ExpressionCtrl.Expression.State >= ExpressionState.Usable)
                    {
                        tbPrice.Price = Order.OrderDraft.Price;
                        Order.Expression.Text = ExpressionCtrl.Expression.Text;
                    }
                    else
                        Order.OrderDraft.Price = tbPrice.Price;
                }
                Order.Tracing = this.rbExpr.Checked;
                return Order;
            }
            return null;
        }

        public void SetColors(Color BackColor, Color ForeColor)
        {
            ExpressionCtrl.ExpressionBackColor = BackColor;
            ExpressionCtrl.ExpressionForeColor = ForeColor;
        }

        /// <summary>
        /// Loads an order into the panel, or hides the panel when the order is null. Order is
        /// cleared first and assigned only after every field is filled, so Get returns null while
        /// the change events raised during loading run.
        /// </summary>
        public void Set(TracedOrder Order)
        {
            this.Order = null;
            bool visible = Order != null;
            Visible = visible;
            if (visible)
            {
                // The expression is a fresh copy, so edits reach the order only through Get.
                DoubleExpression expression = new DoubleExpression();
                expression.Text = Order.Expression.Text;
                ExpressionCtrl.Expression = expression;
                cmbSide.SelectedValue = Order.OrderDraft.Side;
                cmbType.SelectedValue = Order.OrderDraft.Type;
                // Quantity is read from Order.Qty here, while Get writes it to
                // OrderDraft.Quantity.
                Qty = Order.Qty;
                if (Order.OrderDraft.Contract != null)
                    tbPrice.setParameters(Order.OrderDraft.Contract, Order.OrderDraft.Price);
                else
                    tbPrice.Price = Order.OrderDraft.Price;
                // Both radio buttons are set explicitly, and their CheckedChanged events run while
                // Order is still null.
                rbExpr.Checked = Order.Tracing;
                rbSimplePrice.Checked = !Order.Tracing;
                this.Order = Order;
                // Called directly because Changed may have no subscriber yet, and placed after the
                // radio buttons are set so the height reflects the tracing mode.
                UpdatePreview();
                // Quantity is editable only for Main orders. Side is editable only when
                // Order.Order is null.
                cmbQty.Enabled = Order.LinkedType == OrderLinkedType.Main;
                cmbSide.Enabled = Order.Order == null;
            }
        }

        /// <summary>
        /// Holds the order being edited, shared by Set and Get; it is null before the first Set and
        /// after Set(null).
        /// </summary>
        TracedOrder Order;

        void OnChanged()
        {
            // The preview is refreshed only when Changed has a subscriber, which is why Set calls
            // UpdatePreview itself.
            if (Changed != null)
            {
                UpdatePreview();
                Changed(this, EventArgs.Empty);
            }
        }

        void UpdatePreview()
        {
            // One chained assignment hides the price box and both radio buttons together for
            // market types.
            tbPrice.Visible = this.rbExpr.Visible = this.rbSimplePrice.Visible = !IsMarket;
            this.ExpressionCtrl.Visible = rbExpr.Visible && rbExpr.Checked;
            // The height is header row, plus price row, plus 100 when tracing, plus 4. With
            // 24-pixel rows, a traced limit order gives 152 and a market order gives 28.
            float height = tableLayoutPanel.RowStyles[0].Height;
            if (!IsMarket)
            {
                height += tableLayoutPanel.RowStyles[1].Height;
                if (rbExpr.Checked)
                    height += 100;
            }
            // The width is fixed at 400, and ClientSize is set to the minimum so the panel shrinks
            // as well as grows.
            MinimumSize = new Size(400, (int)height + 4);
            ClientSize = MinimumSize;
        }

        void cmbSide_SelectedValueChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        void cmbType_SelectedValueChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// This handler is wired to both radio buttons.
        /// </summary>
        void rbSimplePrice_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
            // Exactly one of the two editors stays enabled. Because these flags change after
            // OnChanged, a Changed handler that reads Valid still sees the enabled states from
            // before the toggle.
            ExpressionCtrl.Enabled = rbExpr.Checked;
            tbPrice.Enabled = rbSimplePrice.Checked;
        }

        void ExpressionCtrl_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        void tbPrice_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        void cmbQty_SelectedValueChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing is true, not when the call
            // comes from finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbSide = new TORLAFEN.API.UI.Controls.OrderSideCombo();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbType = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbQty = new TORLAFEN.API.UI.Controls.QuantityEditor();
            this.rbSimplePrice = new System.Windows.Forms.RadioButton();
            this.tbPrice = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.rbExpr = new System.Windows.Forms.RadioButton();
            this.ExpressionCtrl = new TORLAFEN.Chart.Controls.ExpressionControl();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 6;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 84F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.cmbSide, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.cmbType, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.label3, 4, 0);
            this.tableLayoutPanel.Controls.Add(this.cmbQty, 5, 0);
            this.tableLayoutPanel.Controls.Add(this.rbSimplePrice, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.tbPrice, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.rbExpr, 3, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(406, 53);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Side:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbSide
            // 
            this.cmbSide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbSide.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbSide.DropDownHeight = 150;
            this.cmbSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSide.FormattingEnabled = true;
            this.cmbSide.IntegralHeight = false;
            this.cmbSide.Location = new System.Drawing.Point(60, 3);
            this.cmbSide.Name = "cmbSide";
            this.cmbSide.SelectedValue = TORLAFEN.Data.OrderSide.Buy;
            this.cmbSide.Size = new System.Drawing.Size(78, 21);
            this.cmbSide.TabIndex = 1;
            this.cmbSide.SelectedValueChanged += new System.EventHandler(this.cmbSide_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(144, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 23);
            this.label2.TabIndex = 13;
            this.label2.Text = "Type:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbType
            // 
            this.cmbType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbType.DropDownHeight = 150;
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.IntegralHeight = false;
            this.cmbType.Location = new System.Drawing.Point(192, 3);
            this.cmbType.Name = "cmbType";
            this.cmbType.SelectedValue = TORLAFEN.Data.OrderType.Market;
            this.cmbType.Size = new System.Drawing.Size(101, 21);
            this.cmbType.TabIndex = 14;
            this.cmbType.SelectedValueChanged += new System.EventHandler(this.cmbType_SelectedValueChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(299, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 23);
            this.label3.TabIndex = 15;
            this.label3.Text = "Qty:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbQty
            // 
            this.cmbQty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbQty.DropDownHeight = 70;
            this.cmbQty.FormattingEnabled = true;
            this.cmbQty.IntegralHeight = false;
            this.cmbQty.Location = new System.Drawing.Point(336, 3);
            this.cmbQty.MaxLength = 3;
            this.cmbQty.MaxValue = 100;
            this.cmbQty.Name = "cmbQty";
            this.cmbQty.Size = new System.Drawing.Size(67, 21);
            this.cmbQty.TabIndex = 16;
            this.cmbQty.Text = "0";
            this.cmbQty.Value = 0;
            this.cmbQty.SelectedValueChanged += new System.EventHandler(this.cmbQty_SelectedValueChanged);
            // 
            // rbSimplePrice
            // 
            this.rbSimplePrice.AutoSize = true;
            this.rbSimplePrice.Location = new System.Drawing.Point(3, 27);
            this.rbSimplePrice.Name = "rbSimplePrice";
            this.rbSimplePrice.Size = new System.Drawing.Size(49, 17);
            this.rbSimplePrice.TabIndex = 7;
            this.rbSimplePrice.TabStop = true;
            this.rbSimplePrice.Text = "Price";
            this.rbSimplePrice.UseVisualStyleBackColor = true;
            this.rbSimplePrice.CheckedChanged += new System.EventHandler(this.rbSimplePrice_CheckedChanged);
            // 
            // tbPrice
            // 
            this.tbPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbPrice.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tbPrice.Location = new System.Drawing.Point(60, 27);
            this.tbPrice.MaxValue = 1000000000;
            this.tbPrice.MinValue = -1000000;
            this.tbPrice.Name = "tbPrice";
            this.tbPrice.Price = 0;
            this.tbPrice.Size = new System.Drawing.Size(78, 20);
            this.tbPrice.TabIndex = 8;
            this.tbPrice.Text = "0.0000";
            this.tbPrice.TextChanged += new System.EventHandler(this.tbPrice_TextChanged);
            // 
            // rbExpr
            // 
            this.rbExpr.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.rbExpr, 2);
            this.rbExpr.Location = new System.Drawing.Point(192, 27);
            this.rbExpr.Name = "rbExpr";
            this.rbExpr.Size = new System.Drawing.Size(59, 17);
            this.rbExpr.TabIndex = 9;
            this.rbExpr.TabStop = true;
            this.rbExpr.Text = "Traced";
            this.rbExpr.UseVisualStyleBackColor = true;
            this.rbExpr.CheckedChanged += new System.EventHandler(this.rbSimplePrice_CheckedChanged);
            // 
            // ExpressionCtrl
            // 
            this.ExpressionCtrl.AllowColoring = true;
            this.ExpressionCtrl.Calculator = null;
            this.ExpressionCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExpressionCtrl.Expression = null;
            this.ExpressionCtrl.ExpressionBackColor = System.Drawing.SystemColors.Window;
            this.ExpressionCtrl.ExpressionForeColor = System.Drawing.SystemColors.WindowText;
            this.ExpressionCtrl.Location = new System.Drawing.Point(0, 53);
            this.ExpressionCtrl.Name = "ExpressionCtrl";
            this.ExpressionCtrl.ReadOnly = false;
            this.ExpressionCtrl.Size = new System.Drawing.Size(406, 83);
            this.ExpressionCtrl.TabIndex = 12;
            this.ExpressionCtrl.Changed += new System.EventHandler(this.ExpressionCtrl_Changed);
            // 
            // OrderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ExpressionCtrl);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "OrderControl";
            this.Size = new System.Drawing.Size(406, 136);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private Label label1;
        private RadioButton rbExpr;
        private RadioButton rbSimplePrice;
        private ExpressionControl ExpressionCtrl;
        private Label label2;
        private Label label3;
        private OrderSideCombo cmbSide;
        private OrderTypeCombo cmbType;
        /// <summary>
        /// The designer gives this editor a starting value of 0 and a maximum of 100, so Valid
        /// stays false until a positive quantity is set.
        /// </summary>
        private QuantityEditor cmbQty;
        private PriceEditBox tbPrice;

        #endregion
    }
}
