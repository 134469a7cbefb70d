/*
 * Models one allocation line (an account or external account with contract, lots and price) and
 * the grid that edits it. Lines are built from a post-allocation block item, where the fill's
 * business day decides whether the line stays editable, or split from an existing line. The view's
 * editors draw their choices from the fills returned by CurrentFills, and the quantity and
 * residual columns read CurrentFill. The host has to set CurrentFill, CurrentFills and IsChecked,
 * whose defaults return null or false.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using MoneyFormatter = TORLAFEN.API.UI.Views.MoneyFormatter;

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
  public class Instruction : IComparable<Instruction>
  {
    public Account Account { get; set; }
    public ExtAccount ExternalAccount { get; set; }
    public Contract Contract { get; set; }
    public Int32 Qty { get; set; }
    public Double Price { get; set; }
    public InstructionStatus Status { get; set; }

    /// <summary>
    /// Money gap per line between the price reachable on the tick grid and the requested Price,
    /// scaled by contract size. The residual column multiplies it by the currency's current price
    /// and only calls it when Qty is above zero, which keeps freeQty from being zero below.
    /// </summary>
    public Double GetResidual(Boolean buy)
    {
      return (CalculateReachablePrice(Qty, Price, Contract.TickSize, buy) - Price) * Contract.ContractSize;
    }

    /// <summary>
    /// Splits freeQty lots between the two tick-rounded prices from MathExt.RoundFillPrice (flag
    /// true gives down, false gives up) and averages them. cntDown is clamped at zero, so it is
    /// positive only when down lies above the average.
    /// </summary>
    private Double CalculateReachablePrice(Int32 freeQty, Double avgPrice, Double tickSize, Boolean buy)
    {
      var optPrice = freeQty * avgPrice / freeQty;
      var down = MathExt.RoundFillPrice(optPrice, tickSize, true);
      var up = MathExt.RoundFillPrice(optPrice, tickSize, false);
      // Example, if RoundFillPrice gave down 100.25 and up 100.00 for average 100.1, tick 0.25 and
      // 4 lots: cntDown = floor(4 × 0.15 / 0.25) = 2 and cntUp = 2, so approxPrice = (2 × 100 + 2
      // × 100.25) / 4 = 100.125.
      var cntDown = (Int32)Math.Max(Math.Floor(freeQty * (down - optPrice) / tickSize), 0);
      var cntUp = freeQty - cntDown;
      var approxPrice = (cntDown * up + cntUp * down) / freeQty;
      // Moves one lot between the two counts depending on side and on how the first estimate
      // compares with avgPrice. The count checks stop either count going below zero, and the
      // average is then recomputed.
      if (buy && approxPrice.LessDouble(avgPrice) && cntDown > 0)
      {
        ++cntUp;
        --cntDown;
      }
      else if (!buy && avgPrice.LessDouble(approxPrice) && cntUp > 0)
      {
        --cntUp;
        ++cntDown;
      }
      approxPrice = (cntDown * up + cntUp * down) / freeQty;
      return approxPrice;
    }

    public Instruction()
    {
      Status = InstructionStatus.New;
    }

    public Instruction(PostAllocationBlockItem abItem, Contract contract, TORLAFEN.API.Fill liveFill)
    {
      Account = abItem.Account;
      if (abItem.ExternalAccount != null)
        ExternalAccount = new ExtAccount { ClearingHouse = abItem.ExternalAccount.ClearingHouse, FirmID = abItem.ExternalAccount.FirmID, Spec = abItem.ExternalAccount.Spec };
      Contract = contract;
      Qty = abItem.Lots;
      Price = abItem.AllocationPrice;

      // A line from a fill on an earlier business day is locked as ReadOnly. With no live fill, or
      // a fill from today, it stays New.
      Status = liveFill != null && !IsTodayFill(liveFill) ? InstructionStatus.ReadOnly : InstructionStatus.New;
    }

    private Boolean IsTodayFill(TORLAFEN.API.Fill fill)
    {
      return GetBusinessDay(fill.Timestamp.ToLocalTime()) == GetBusinessDay(DateTime.Now);
    }

    private DateTime GetBusinessDay(DateTime timestamp)
    {
      var day = timestamp.Date;
      // Times past the base contract's StopTime belong to the next day. With a 17:00 stop, a fill
      // at 18:30 on Monday counts as Tuesday. The fill time is made local first so it matches
      // DateTime.Now.
      return day.AddDays(timestamp > timestamp.Date + Contract.BaseContract.StopTime ? 1 : 0);
    }

    /// <summary>
    /// Orders by account spec, external account spec, contract and finally price, so lines for the
    /// same account group together.
    /// </summary>
    public Int32 CompareTo(Instruction other)
    {
      var res = NullCompare(Account, other.Account, acc => acc.Spec);
      if (res != 0) return res;
      res = NullCompare(ExternalAccount, other.ExternalAccount, acc => acc.Spec);
      if (res != 0) return res;
      res = NullCompare(Contract, other.Contract, contract => contract);
      if (res != 0) return res;
      return Price.CompareTo(other.Price);
    }

    /// <summary>
    /// A null value sorts after a non-null one, because true compares above false. The getter runs
    /// only when both values are non-null.
    /// </summary>
    public Int32 NullCompare<T>(T val1, T val2, Func<T, IComparable> getter) where T : class
    {
      var res = (val1 == null).CompareTo(val2 == null);
      if (res == 0 && val1 != null)
        res = getter(val1).CompareTo(getter(val2));
      return res;
    }

    /// <summary>
    /// New line for the same account, external account and contract with zero Qty and Price and
    /// status New, ready to take part of the quantity.
    /// </summary>
    public Instruction Split()
    {
      return new Instruction {Account = Account, ExternalAccount = ExternalAccount, Contract = Contract};
    }

    /// <summary>
    /// Copies every field, but shares the Account, ExternalAccount and Contract objects with the
    /// source.
    /// </summary>
    internal Instruction Clone()
    {
      return
        new Instruction
          {Account = Account, Contract = Contract, ExternalAccount = ExternalAccount, Price = Price, Qty = Qty, Status = Status};
    }
  }

  public class ExtAccount
  {
    public String Spec;
    public ClearingHouse ClearingHouse;
    public String FirmID;

    public override string ToString()
    {
      // Shows the spec with the clearing house name in brackets, or with the firm id when there is
      // no clearing house.
      return String.Format("{0}({1})", Spec, ClearingHouse != null ? ClearingHouse.Name : FirmID);
    }

    internal bool EqualsTo(ExternalAccount externalAccount)
    {
      // Spec and firm id match ignoring case, while the clearing house must be the same by ==.
      return String.Compare(externalAccount.Spec, Spec, true) == 0 && externalAccount.ClearingHouse == ClearingHouse &&
             String.Compare(externalAccount.FirmID, FirmID, true) == 0;
    }
  }

  public class InstructionListView : ExtEditableListView<Instruction, BaseExtList<Instruction>, InstructionView>
  {
    public InstructionListView()
    {
      CheckBoxes = true;
      _acceptChangesOnEnter = true;
    }

    internal void Load(IEnumerable<Instruction> instructions)
    {
      List.Load(instructions);
      // Every loaded line starts checked.
      CheckAll();
    }
  }

  public class InstructionView : ExtView<Instruction>
  {
    private Boolean showContract;
    public Boolean ShowContract
    {
      get { return showContract; }
      set
      {
        showContract = value;
        CreateColumns();
      }
    }

    private Boolean showRisidual;
    public Boolean ShowRisidual
    {
      get { return showRisidual; }
      set
      {
        showRisidual = value;
        CreateColumns();
      }
    }

    /// <summary>
    /// Defaults return null or false, so quantity and price cells stay read-only and their values
    /// are not shown until the host replaces these.
    /// </summary>
    public Func<Fill> CurrentFill = () => null;
    public Func<IEnumerable<Fill>> CurrentFills = () => null;
    public Func<Instruction, Boolean> IsChecked = instr => false;

    public class AccountColumn : Column<Instruction, String>
    {
      public AccountColumn():base("Account", DefaultStyle, new DelegateField<Instruction, String>((Field<Instruction, String>.ReadCallback)null)){}

      public override string Get(Instruction item)
      {
        // Shows the internal account spec, else the external account text, else nothing.
        return item.Account == null ? item.ExternalAccount == null ? null : item.ExternalAccount.ToString() : item.Account.Spec;
      }
    }

    public class AccountTypeColumn : Column<Instruction, String>
    {
      public AccountTypeColumn() : base("Account Type", DefaultStyle, new DelegateField<Instruction, String>((Field<Instruction, String>.ReadCallback)null)) { }

      public override string Get(Instruction item)
      {
        return item.Account == null ? null : item.Account.Type.ToString();
      }
    }

    public InstructionView()
    {
      CreateColumns();
    }

    private void CreateColumns()
    {
      Columns.Clear();
      AddColumns(
        new AccountColumn(),
        new AccountTypeColumn(),
        new EditableColumn<Instruction, Int32>(new ConditionalColumn<Instruction, Int32>(new Column<Instruction, Int32>("Qty"), instr => IsChecked(instr)), new QuantityEditorStyle(),
          (instruction, value) =>
                                                                                                           {
                                                                                                             // A positive quantity takes the current fill's price
                                                                                                             // only while the line has no price yet. Zero or a
                                                                                                             // negative value clears the price.
                                                                                                             instruction.Qty = value;
                                                                                                             if (value > 0)
                                                                                                             {
                                                                                                               if (CurrentFill != null && CurrentFill() != null && instruction.Price == 0)
                                                                                                                 instruction.Price = CurrentFill().Price;
                                                                                                             }
                                                                                                             else
                                                                                                               instruction.Price = 0;
                                                                                                           },
          instruction => instruction.Status != InstructionStatus.ReadOnly && IsChecked(instruction)),
        new EditableColumn<Instruction, ContractPrice>(new ConditionalColumn<Instruction, ContractPrice>(new Column<ContractPrice>("Allocation Price", new DelegateField<Instruction, ContractPrice>(instr => new ContractPrice{Contract = instr.Contract, Price = instr.Price})), i => IsChecked(i)), new PriceEditorStyle(() => CurrentFills()),
          (instruction, value) => instruction.Price = value.Price,
          instruction => instruction.Status != InstructionStatus.ReadOnly && instruction.Qty > 0),
        new ConditionalColumn<Instruction, InstructionStatus>(new Column<InstructionStatus>("Status"), i => IsChecked(i))
        );
      if (ShowRisidual)
        AddColumns(
          new ConditionalColumn<Instruction, Double>(new Column<Double>("Residual", Singleton<MoneyFormatter>.Instance, instrction =>
                                                                                                                                      {
                                                                                                                                        var fill = CurrentFill();
                                                                                                                                        // Shows no residual when there is no current fill or
                                                                                                                                        // the line has no lots. The fill's side decides
                                                                                                                                        // which rounding direction GetResidual favours.
                                                                                                                                        return fill != null && instrction.Qty > 0 ? instrction.GetResidual(fill.IsBuySide)*instrction.Contract.Currency.CurrentPrice : 0;
                                                                                                                                      }), i => IsChecked(i))
          );
      if (ShowContract)
        this.InsertColumns(1, new EditableColumn<Instruction, Contract>(new Column<Contract>("Contract"), new ContractEditorStyle(() => CurrentFills()), (instruction, value) =>
                                                                                                                                    {
                                                                                                                                      if (value != null) instruction.Contract = value;
                                                                                                                                    }));
    }
  }

  class PriceEditorStyle : EditorStyle<ContractPrice>
  {
    private readonly Func<IEnumerable<Fill>> GetFills;

    public PriceEditorStyle(Func<IEnumerable<Fill>> getFills)
    {
      this.GetFills = getFills;
    }

    #region Implementation of EditorStyle<ContractPrice>
    public System.Windows.Forms.Control CreateControl()
    {
      return new System.Windows.Forms.ComboBox{DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList};
    }

    public ContractPrice Parse(System.Windows.Forms.Control editor)
    {
      // With nothing selected, a price of zero with no contract is returned.
      return (((System.Windows.Forms.ComboBox) editor).SelectedItem as ContractPrice) ?? new ContractPrice { Price = 0};
    }

    public void InitializeEditor(System.Windows.Forms.Control editor, ContractPrice value)
    {
      var combo = (System.Windows.Forms.ComboBox) editor;
      combo.Items.Clear();
      // Offers the distinct prices of fills on the same contract as the value. Setting
      // SelectedItem then finds the matching entry through ContractPrice.Equals.
      var contractPrices = Tools.Distinct(GetFills().Filter(f => f.Contract == value.Contract).Convert(f => f.GetContractPrice()));
      combo.Items.AddRange(contractPrices.Convert<ContractPrice, Object>(c => c).ToArray());
      combo.SelectedItem = value;
    }
    #endregion
  }

  class ContractEditorStyle : EditorStyle<Contract>
  {
    private readonly Func<IEnumerable<Fill>> GetFills;

    public ContractEditorStyle(Func<IEnumerable<Fill>> getFills)
    {
      this.GetFills = getFills;
    }

    public System.Windows.Forms.Control CreateControl()
    {
      return new System.Windows.Forms.ComboBox { DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList };
    }

    public Contract Parse(System.Windows.Forms.Control editor)
    {
      // Returns null when nothing is selected, which the contract column's setter ignores.
      return ((System.Windows.Forms.ComboBox)editor).SelectedItem as Contract;
    }

    public void InitializeEditor(System.Windows.Forms.Control editor, Contract value)
    {
      var combo = (System.Windows.Forms.ComboBox)editor;
      combo.Items.Clear();
      // Offers each distinct contract found among the current fills.
      combo.Items.AddRange(Tools.Distinct(GetFills().Convert(f => f.Contract)).Convert<Contract, Object>(c => c).ToArray());
      combo.SelectedItem = value;
    }
  }
}
