/*
 * A modal dialog that edits how six order kinds (buy and sell at market, limit and stop) are
 * redirected to other side and type combinations in a NamedOrderMapping. The constructor fills
 * each drop-down and preselects the entry that the mapping's FindMap returns. On OK, a new
 * mapping's name is validated and the mapping is added to Config.OrderMap.List, then its Pairs are
 * rebuilt from the drop-downs. CreateNew and Edit wrap the dialog. The mapping is changed only in
 * btnOK_Click, so Cancel leaves it untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.DalraTor.UI
{
    public class OrderTypeMappingForm : DialogBase
    {
        /// <summary>
        /// Edited in place, so callers see the new name and pairs on the same object they passed
        /// in.
        /// </summary>
        private NamedOrderMapping _Mapping;
        readonly private TSConfig Config;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox txtName;
        private ComboBox cmbBuyLimit;
        private Label label2;
        private Label label3;
        private ComboBox cmbBuyStop;
        private Label label4;
        private ComboBox cmbBuyMarket;
        private Label label5;
        private ComboBox cmbSellMarket;
        private Label label6;
        private ComboBox cmbSellStop;
        private Label label7;
        private ComboBox cmbSellLimit;
        private Button btnOK;
        private Button btnCancel;
        public OrderTypeMappingForm(NamedOrderMapping Mapping, TSConfig Config)
        {
            InitializeComponent();
            _Mapping = Mapping;
            this.Config = Config;
            FillMarketCmb(cmbBuyMarket, OrderSide.Buy);
            FillMarketCmb(cmbSellMarket, OrderSide.Sell);
            FillConditionalCmb(cmbBuyLimit, OrderSide.Buy, OrderType.Limit);
            FillConditionalCmb(cmbBuyStop, OrderSide.Buy, OrderType.Stop);
            FillConditionalCmb(cmbSellLimit, OrderSide.Sell, OrderType.Limit);
            FillConditionalCmb(cmbSellStop, OrderSide.Sell, OrderType.Stop);
            txtName.Text = _Mapping.Name;
            // Only an unnamed (new) mapping gets an editable name; an existing mapping keeps its
            // name and skips every name check in btnOK_Click.
            txtName.Enabled = string.IsNullOrEmpty(_Mapping.Name);
        }
        static public NamedOrderMapping CreateNew(TSConfig Config)
        {
            var m = new NamedOrderMapping();
            // On OK, btnOK_Click has already appended m to Config.OrderMap.List before it is
            // returned here.
            using (var f = new OrderTypeMappingForm(m, Config))
                if (f.ShowDialog() == DialogResult.OK)
                    return m;
                else
                    return null;
        }
        static public Boolean Edit(NamedOrderMapping mapping, TSConfig Config)
        {
            using (var f = new OrderTypeMappingForm(mapping, Config))
                return (f.ShowDialog() == DialogResult.OK);
        }
        private void FillConditionalCmb(ComboBox cmb, OrderSide orderSide, OrderType orderType)
        {
            // Limit and stop orders may be redirected to any of these ten side and type
            // combinations.
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Buy, OrderType.Market));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Buy, OrderType.Limit));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Buy, OrderType.Stop));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Buy, OrderType.StopLimit));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Buy, OrderType.TrailingStopLimit));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Sell, OrderType.Market));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Sell, OrderType.Limit));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Sell, OrderType.Stop));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Sell, OrderType.StopLimit));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Sell, OrderType.TrailingStopLimit));
            var pair = _Mapping.FindMap(new NamedOrderMapping.Atom(orderSide,orderType));
            // ComboBox looks the item up in Items by equality; if nothing matches, no entry is
            // selected.
            cmb.SelectedItem = pair;
        }

        private void FillMarketCmb(ComboBox cmb, OrderSide orderSide)
        {
            // The parameter is reused to hold the mapped side, because market orders can map only
            // to Market on either side. For example, if Buy Market is mapped to Sell Market, this
            // yields Sell and index 1.
            orderSide = _Mapping.FindMap(new NamedOrderMapping.Atom(orderSide, OrderType.Market)).Side;
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Buy, OrderType.Market));
            cmb.Items.Add(new NamedOrderMapping.Atom(OrderSide.Sell, OrderType.Market));
            cmb.SelectedIndex = orderSide == OrderSide.Buy ? 0 : 1;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtName.Enabled)
            {
                // The reserved names are rejected before the empty check, and then the name is
                // checked for uniqueness against the config list.
                if (txtName.Text == "Standard" || txtName.Text == "Ignore")
                {
                    // btnOK carries DialogResult.OK, so resetting it to None keeps the dialog open
                    // for correction.
                    DialogResult = DialogResult.None;
                    txtName.Focus();
                    MessageDialog.Alert("Name of mapping is in use. Please select another.");
                    return;
                }
                else if(string.IsNullOrEmpty(txtName.Text))
                {
                    DialogResult = DialogResult.None;
                    txtName.Focus();
                    MessageDialog.Alert("Please enter name of mapping");
                    return;
                }
                var ls = Config.OrderMap.List;
                if (ls.Find(m=>m.Name == txtName.Text) != null)
                {
                    DialogResult = DialogResult.None;
                    txtName.Focus();
                    MessageDialog.Alert("Name of mapping is in use. Please select another.");
                    return;
                }
                _Mapping.Name = txtName.Text;
                Config.OrderMap.List.Add(_Mapping);
            }
            // Pairs are rebuilt from scratch so that a redirect set back to its own type does not
            // linger.
            _Mapping.Pairs.Clear();
            GetCmbValue(cmbBuyMarket, OrderSide.Buy, OrderType.Market);
            GetCmbValue(cmbSellMarket, OrderSide.Sell, OrderType.Market);
            GetCmbValue(cmbBuyLimit, OrderSide.Buy, OrderType.Limit);
            GetCmbValue(cmbBuyStop, OrderSide.Buy, OrderType.Stop);
            GetCmbValue(cmbSellLimit, OrderSide.Sell, OrderType.Limit);
            GetCmbValue(cmbSellStop, OrderSide.Sell, OrderType.Stop);
        }

        private void GetCmbValue(ComboBox cmb, OrderSide orderSide, OrderType orderType)
        {
            var item = cmb.SelectedItem as NamedOrderMapping.Atom;
            // Only non-identity choices are stored. If Buy Limit is set to Sell Stop, Pair(Buy
            // Limit, Sell Stop) is added; if it stays Buy Limit, nothing is added.
            if (item.Side != orderSide ||
                item.Type != orderType)
                _Mapping.Pairs.Add(new NamedOrderMapping.Pair(new NamedOrderMapping.Atom(orderSide, orderType), item));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// All six combos use DropDownList, so a user can pick only the atoms the Fill methods
        /// added.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtName = new TextBox();
            this.cmbBuyLimit = new ComboBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.cmbBuyStop = new ComboBox();
            this.label4 = new Label();
            this.cmbBuyMarket = new ComboBox();
            this.label5 = new Label();
            this.cmbSellMarket = new ComboBox();
            this.label6 = new Label();
            this.cmbSellStop = new ComboBox();
            this.label7 = new Label();
            this.cmbSellLimit = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(53, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(138, 20);
            this.txtName.TabIndex = 1;
            // 
            // cmbBuyLimit
            // 
            this.cmbBuyLimit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBuyLimit.FormattingEnabled = true;
            this.cmbBuyLimit.Location = new Point(82, 38);
            this.cmbBuyLimit.Name = "cmbBuyLimit";
            this.cmbBuyLimit.Size = new Size(109, 21);
            this.cmbBuyLimit.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(52, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Buy Limit:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 68);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Buy Stop:";
            // 
            // cmbBuyStop
            // 
            this.cmbBuyStop.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBuyStop.FormattingEnabled = true;
            this.cmbBuyStop.Location = new Point(82, 65);
            this.cmbBuyStop.Name = "cmbBuyStop";
            this.cmbBuyStop.Size = new Size(109, 21);
            this.cmbBuyStop.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 95);
            this.label4.Name = "label4";
            this.label4.Size = new Size(64, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Buy Market:";
            // 
            // cmbBuyMarket
            // 
            this.cmbBuyMarket.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBuyMarket.FormattingEnabled = true;
            this.cmbBuyMarket.Location = new Point(82, 92);
            this.cmbBuyMarket.Name = "cmbBuyMarket";
            this.cmbBuyMarket.Size = new Size(109, 21);
            this.cmbBuyMarket.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(208, 95);
            this.label5.Name = "label5";
            this.label5.Size = new Size(63, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Sell Market:";
            // 
            // cmbSellMarket
            // 
            this.cmbSellMarket.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSellMarket.FormattingEnabled = true;
            this.cmbSellMarket.Location = new Point(277, 92);
            this.cmbSellMarket.Name = "cmbSellMarket";
            this.cmbSellMarket.Size = new Size(109, 21);
            this.cmbSellMarket.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(208, 68);
            this.label6.Name = "label6";
            this.label6.Size = new Size(52, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Sell Stop:";
            // 
            // cmbSellStop
            // 
            this.cmbSellStop.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSellStop.FormattingEnabled = true;
            this.cmbSellStop.Location = new Point(278, 65);
            this.cmbSellStop.Name = "cmbSellStop";
            this.cmbSellStop.Size = new Size(109, 21);
            this.cmbSellStop.TabIndex = 10;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(208, 41);
            this.label7.Name = "label7";
            this.label7.Size = new Size(51, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "Sell Limit:";
            // 
            // cmbSellLimit
            // 
            this.cmbSellLimit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSellLimit.FormattingEnabled = true;
            this.cmbSellLimit.Location = new Point(278, 38);
            this.cmbSellLimit.Name = "cmbSellLimit";
            this.cmbSellLimit.Size = new Size(109, 21);
            this.cmbSellLimit.TabIndex = 8;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(230, 119);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(311, 119);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // OrderTypeMappingForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(401, 154);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbSellMarket);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbSellStop);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cmbSellLimit);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbBuyMarket);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbBuyStop);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbBuyLimit);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "OrderTypeMappingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Order Type Mapping";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
