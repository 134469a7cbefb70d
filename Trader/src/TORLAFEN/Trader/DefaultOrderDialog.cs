/*
 * Edits the default order settings (side, symbol, order type and flag) kept per account and per
 * allocation block in an OrderDefaults collection supplied by the caller. When a new entry is
 * picked in the account list, the form is first saved into the entry shown before, and then the
 * picked entry is loaded. _oldaccount records which entry the controls currently show, with null
 * meaning "All". OK saves once more and closes. Cancel only closes, so edits already saved by
 * switching accounts stay in the collection. The two combo classes at the end put "All" into an
 * account list as a null item at index 0.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Views;
using TORLAFEN.Data;
using Account = TORLAFEN.API.Account;
using AllocationBlock = TORLAFEN.API.AllocationBlock;


namespace TORLAFEN.Trader
{
	public class DefaultOrderDialog : TORLAFEN.UI.DialogBase
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox gbDO;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cbSide;
		private ContractSelectorCombo cbContract;
		private OrderTypeCombo cbType;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cbAccount;

		private System.ComponentModel.IContainer components = null;
    private OrderFlagsCombo cbFlag;
    private Label label6;
    /// <summary>
    /// Changed in place by Save, so the caller's own instance holds the result. It is looked up by
    /// account Spec, and the code treats a null result as "no stored default".
    /// </summary>
    private OrderDefaults OrderDefaults;
    private AccountOrBlock SelectedAccount;

    public DefaultOrderDialog(OrderDefaults OrderDefaults, AccountOrBlock SelectedAccount)
    {
      InitializeComponent();
      this.OrderDefaults = OrderDefaults;
      this.SelectedAccount = SelectedAccount;
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
        components.Dispose();
      base.Dispose( disposing );
    }

    /// <summary>
    /// The account or block whose values the controls show; null under "All" and before the first
    /// FillAccount call.
    /// </summary>
    AccountOrBlock _oldaccount;
    /// <summary>
    /// Resets all four controls first, so a field with no stored value shows blank instead of
    /// keeping the previous account's value.
    /// </summary>
    private void FillAccount(AccountOrBlock Account)
    {
      cbSide.SelectedIndex = 0;
      cbContract.SelectedValue = null;
      cbType.SelectedIndex = -1;
      cbFlag.SelectedIndex = -1;

      if (Account != null)
      {
        var od = OrderDefaults[Account.Spec];
        if (od != null)
        {
          // cbSide lists "None", "Buy", "Sell" at the values of OrderSide (Undefined 0, Buy 1, Sell 2);
          // a default with no side (-1) shows "None".
          cbSide.SelectedIndex = Math.Max(0, (int)od.Side);
          cbContract.ContractCombo.Text = od.Symbol;
          cbType.SelectedValue = od.Type;
          cbFlag.SelectedValue = od.Flag;
        }
      }
      else if (OrderDefaults.Count > 0)
      {
        // Under "All", a field is filled only when every stored default agrees on it. Otherwise it
        // stays blank.
        if (OrderDefaults.TrueForAll(od => od.Side == OrderDefaults[0].Side))
          cbSide.SelectedIndex = Math.Max(0, (int)OrderDefaults[0].Side);
        // Contracts are compared by reference, not by value.
        if (OrderDefaults.TrueForAll(od => (object)od.Contract == (object)OrderDefaults[0].Contract))
          cbContract.SelectedValue = OrderDefaults[0].Contract;
        if (OrderDefaults.TrueForAll(od => od.Type == OrderDefaults[0].Type))
          cbType.SelectedValue = OrderDefaults[0].Type;
        if (OrderDefaults.TrueForAll(od => od.Flag == OrderDefaults[0].Flag))
          cbFlag.SelectedValue = OrderDefaults[0].Flag;
      }
      // Recorded last, so the next Save writes the form back to this same entry.
      _oldaccount = Account;
    }

    /// <summary>
    /// Copies the form into od, or into a new entry keyed by the account's Spec ("All" when Account
    /// is null). Symbol, Type and Flag are always overwritten, even when the controls are blank.
    /// </summary>
    private OrderDefault GetOrderDefault(AccountOrBlock Account, OrderDefault od)
    {
      if (od == null)
        od = new OrderDefault { AccountSpec = Account != null ? Account.Spec : "All" };
      // "None" leaves Side unchanged: the value already stored, or the default for a new entry.
      if (cbSide.SelectedIndex > 0)
        od.Side = (OrderSide)cbSide.SelectedIndex;
      
      // The combo's text is stored as it stands, whether or not it names a listed contract.
      od.Symbol = cbContract.ContractCombo.Text;
      od.Type = cbType.SelectedValue;
      od.Flag = cbFlag.SelectedValue;

      return od;
    }

    private void Save()
    {
      if (_oldaccount != null)
      {
        // An existing entry is edited in place by GetOrderDefault, so it is only added when
        // absent.
        var od = OrderDefaults[_oldaccount.Spec];

        // An untouched form for an account with no stored default adds nothing.
        if (cbSide.SelectedIndex == 0 &&
           cbContract.SelectedValue == null &&
           cbType.SelectedIndex == -1 &&
           cbFlag.SelectedIndex == -1 &&
           od == null)
          return;

        // If od was found, GetOrderDefault has already updated it in place.
        var newOd = GetOrderDefault(_oldaccount, od);
        if (od == null)
          OrderDefaults.Add(newOd);
      }
      else
      {
        // Under "All", an untouched form neither prompts nor clears anything.
        if (cbSide.SelectedIndex == 0 &&
           cbContract.SelectedValue == null &&
           cbType.SelectedIndex == -1 &&
           cbFlag.SelectedIndex == -1)
          return;

        // Answering No drops the edits made under "All".
        if (MessageBox.Show("Are you sure you want to set these default order parameters for all accounts?",
         "Warning!", MessageBoxButtons.YesNo) == DialogResult.No)
          return;

        // Every per-account and per-block entry is replaced by one copy of the form's values.
        OrderDefaults.Clear();

        // Each entry takes the Spec of its own account or block, so no entry is stored under
        // "All".
        foreach (Account acc in TORLAFENClient.Global.Accounts)
          OrderDefaults.Add(GetOrderDefault((AccountOrBlock)acc, null));

        foreach (AllocationBlock ab in Hub.Instance.AllocationBlocks.Value)
          OrderDefaults.Add(GetOrderDefault((AccountOrBlock)ab, null));
      }
    }

		private void InitializeComponent()
		{
      this.label1 = new System.Windows.Forms.Label();
      this.cbAccount = new System.Windows.Forms.ComboBox();
      this.gbDO = new System.Windows.Forms.GroupBox();
      this.label6 = new System.Windows.Forms.Label();
      this.cbFlag = new TORLAFEN.API.UI.Controls.OrderFlagsCombo();
      this.cbType = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
      this.label5 = new System.Windows.Forms.Label();
      this.cbContract = new TORLAFEN.API.UI.Controls.ContractSelectorCombo();
      this.label4 = new System.Windows.Forms.Label();
      this.cbSide = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.gbDO.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(16, 14);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(88, 16);
      this.label1.TabIndex = 0;
      this.label1.Text = "Account:";
      // 
      // cbAccount
      // 
      this.cbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAccount.Location = new System.Drawing.Point(112, 11);
      this.cbAccount.Name = "cbAccount";
      this.cbAccount.Size = new System.Drawing.Size(136, 21);
      this.cbAccount.TabIndex = 1;
      this.cbAccount.SelectedIndexChanged += new System.EventHandler(this.cbAccount_SelectedIndexChanged);
      // 
      // gbDO
      // 
      this.gbDO.Controls.Add(this.label6);
      this.gbDO.Controls.Add(this.cbFlag);
      this.gbDO.Controls.Add(this.cbType);
      this.gbDO.Controls.Add(this.label5);
      this.gbDO.Controls.Add(this.cbContract);
      this.gbDO.Controls.Add(this.label4);
      this.gbDO.Controls.Add(this.cbSide);
      this.gbDO.Controls.Add(this.label2);
      this.gbDO.Location = new System.Drawing.Point(6, 38);
      this.gbDO.Name = "gbDO";
      this.gbDO.Size = new System.Drawing.Size(264, 128);
      this.gbDO.TabIndex = 2;
      this.gbDO.TabStop = false;
      this.gbDO.Text = "Default Order for";
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(16, 93);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(88, 16);
      this.label6.TabIndex = 16;
      this.label6.Text = "Flag:";
      // 
      // cbFlag
      // 
      this.cbFlag.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbFlag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cbFlag.Location = new System.Drawing.Point(104, 93);
      this.cbFlag.Name = "cbFlag";
      this.cbFlag.SelectedValue = ((TORLAFEN.Data.OrderFlags)(0));
      this.cbFlag.Size = new System.Drawing.Size(56, 21);
      this.cbFlag.TabIndex = 15;
      // 
      // cbType
      // 
      this.cbType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbType.DropDownWidth = 200;
      this.cbType.Location = new System.Drawing.Point(104, 69);
      this.cbType.Name = "cbType";
      this.cbType.SelectedValue = ((TORLAFEN.Data.OrderType)(0));
      this.cbType.Size = new System.Drawing.Size(136, 21);
      this.cbType.TabIndex = 9;
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(16, 69);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(88, 16);
      this.label5.TabIndex = 8;
      this.label5.Text = "OrderType:";
      // 
      // cbContract
      // 
      this.cbContract.DropDownWidth = 300;
      this.cbContract.Location = new System.Drawing.Point(104, 45);
      this.cbContract.Name = "cbContract";
      this.cbContract.SelectedValue = null;
      this.cbContract.Size = new System.Drawing.Size(136, 21);
      this.cbContract.TabIndex = 7;
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(16, 45);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(88, 16);
      this.label4.TabIndex = 6;
      this.label4.Text = "Symbol:";
      // 
      // cbSide
      // 
      this.cbSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbSide.Items.AddRange(new object[] {
            "None",
            "Buy",
            "Sell"});
      this.cbSide.Location = new System.Drawing.Point(104, 20);
      this.cbSide.Name = "cbSide";
      this.cbSide.Size = new System.Drawing.Size(136, 21);
      this.cbSide.TabIndex = 3;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(16, 24);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(88, 16);
      this.label2.TabIndex = 2;
      this.label2.Text = "Buy/Sell:";
      // 
      // btnOK
      // 
      this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnOK.Location = new System.Drawing.Point(114, 172);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 3;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnCancel.Location = new System.Drawing.Point(195, 172);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // DefaultOrderDialog
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(282, 204);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.gbDO);
      this.Controls.Add(this.cbAccount);
      this.Controls.Add(this.label1);
      this.Name = "DefaultOrderDialog";
      this.Text = "Order Defaults";
      this.Load += new System.EventHandler(this.DefaultOrderDialog_Load);
      this.gbDO.ResumeLayout(false);
      this.ResumeLayout(false);

		}

    /// <summary>
    /// Setting SelectedIndex raises SelectedIndexChanged. No Save runs because _oldaccount is still
    /// null.
    /// </summary>
    private void DefaultOrderDialog_Load(object sender, EventArgs e)
    {
      // Index 0 holds a plain string; the "as AccountOrBlock" cast in
      // cbAccount_SelectedIndexChanged turns it into null, which means "All".
      cbAccount.Items.Add("All");
      foreach (Account acc in TORLAFENClient.Global.Accounts)
        cbAccount.Items.Add(new AccountOrBlock(acc));
      foreach (AllocationBlock ab in Hub.Instance.AllocationBlocks.Value)
        cbAccount.Items.Add(new AccountOrBlock(ab));

      // This match depends on how AccountOrBlock defines equality; with no account selected, "All".
      cbAccount.SelectedIndex = SelectedAccount != null ? cbAccount.Items.IndexOf(SelectedAccount) : -1;
      if (cbAccount.SelectedIndex == -1)
        cbAccount.SelectedIndex = 0;

      // Fills from SelectedAccount itself rather than from the combo item, and sets _oldaccount
      // for later saves.
      FillAccount(SelectedAccount);
    }

    private void cbAccount_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Save must run before FillAccount overwrites the controls. Edits made under "All" are saved
      // only by OK, not on switching.
      if (_oldaccount != null)
        Save();

      // Stays null for "All" or no selection, which FillAccount treats as the aggregate view.
      AccountOrBlock ac = null;
      if (cbAccount.SelectedIndex > -1)
        ac = cbAccount.Items[cbAccount.SelectedIndex] as AccountOrBlock;

      FillAccount(ac);
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // Save writes to _oldaccount, the entry currently on screen.
      Save();
      Close();
    }

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
      // Leaves the form's current edits unsaved.
      Close();
		}
	}

  public class AccountAndAllExtList : AccountExtList
  {
    public AccountAndAllExtList()
    {
    }

    /// <summary>
    /// The base list is loaded first, so inserting at 0 puts the null entry ahead of every account.
    /// </summary>
    public override void Load(IEnumerable<TORLAFEN.API.Account> list)
    {
      base.Load(list);
      // A null entry at index 0 stands for "All".
      Insert(0, (Account)null);
    }
  }

  public class AccountAndAllCombo : AccountCombo
  {
    public AccountAndAllCombo()
    {
      // Replaces the base combo's list so that it includes the null "All" entry.
      m_List = new AccountAndAllExtList();
    }

    protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
    {
      // Index -1 (no selection) and index 0 (the null entry) both draw as "All".
      if (e.Index < 1)
      {
        string t = "All";
        e.DrawBackground();
        // Only the text is drawn here; other items are drawn by the base class.
        e.Graphics.DrawString(t, e.Font, new SolidBrush(e.ForeColor), e.Bounds);
      }
      else
        base.OnDrawItem(e);
    }
  }
}
