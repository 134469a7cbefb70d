using System;
using System.ComponentModel;
using TORLAFEN.API.Bases;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    /// <summary>
    /// Provides access to Total Balance information.
    /// </summary>
    public class TotalBalance
    {
        private readonly DailyLossConfig _config;

        /// <summary>
        /// Recreates daily loss limit object from config.
        /// </summary>
        /// <param name="config">option for Daily Loss Limit</param>
        public TotalBalance(DailyLossConfig config)
        {
            _config = config;
        }

        #region Init
        /// <summary>
        /// Read on each access, never cached, so every figure follows the current account balance;
        /// the value is null while no config is attached.
        /// </summary>
        private Balance Balance
        {
            get { return _config.Account.TotalBalance; }
        }

        #endregion Init

        #region Balance
        /// <summary>Capital gains or losses already accrued from closed trades.</summary>
        virtual public double RealizedPnL { get { return Balance.RealizedPnL; } internal set { throw new Exception("Not supported"); } }
        /// <summary>Compareable value to end day net liq</summary>
        virtual public double BeginDayNetLiq { get { return _config.CurrentDayNetLiq; } internal set { throw new Exception("Not supported"); } }
        /// <summary>
        /// How much current net lidq lossed in comparation to begin day net liq, in persent.
        /// Doesn't go lower than 0.
        /// </summary>
        virtual public double DailyLossesPersent { get { return Math.Max(0, (1 - NetLiq / BeginDayNetLiq) * 100); } internal set { throw new Exception("Not supported"); } }
        /// <summary>
        /// Make sence only when value is > 0 otherwise - profit
        /// </summary>
        virtual public double DailyLosses { get { return Math.Max(0, BeginDayNetLiq - NetLiq); } internal set { throw new Exception("Not supported"); } }
        /// <summary>Capital gains or losses for open trades.</summary>
        virtual public double OpenPnL { get { return Balance.OpenPnL; } internal set { throw new Exception("Not supported"); } }
        /// <summary>For futures position the PAndL based on prior day settlement price. Cash distribution occurs on the trading day following a market settlement.</summary>
        virtual public double SettlePnL { get { return Balance.SettlePnL; } internal set { throw new Exception("Not supported"); } }
        /// <summary>The net present dollar value of the account if all positions were liquidated at the last quoted sell price.</summary>
        virtual public double NetLiquidatingValue { get { return Balance.NetLiquidatingValue; } internal set { throw new Exception("Not supported"); } }
        /// <summary>
        /// Minimum margin requirement the broker will allow for overnight portfolio collateral purposes.
        /// Warning: Maintenance value is not determined until after the market closes.
        /// It is typically under stated during the trading room hours with 
        /// the broker source being updated at the end of each trading day.
        /// </summary>
        virtual public double MaintenanceMargin { get { return Balance.MaintenanceMargin; } internal set { throw new Exception("Not supported"); } }
        /// <summary>Minimum prudent cushion amount to continue holding.</summary>
        virtual public double InitialMargin { get { return Balance.InitialMargin; } internal set { throw new Exception("Not supported"); } }
        /// <summary>Remaining cash balance after margin requirements are satisfied.</summary>
        virtual public double Cash { get { return Balance.Cash; } internal set { throw new Exception("Not supported"); } }
        /// <summary>The value of an account is defined by: Cash + Fut PnL + Opt PnL + Long Opt Value + Short Opt Value</summary>
        virtual public double NetLiq { get { return Balance.NetLiq; } internal set { throw new Exception("Not supported"); } }
        /// <summary>Open PnL + Realized PnL.</summary>
        virtual public double TotalPL { get { return OpenPnL + RealizedPnL; } internal set { throw new Exception("Not supported"); } }
        /// <summary>
        /// Initial margin as a percentage of net liq, for example 25000 / 100000 * 100 = 25. A net
        /// liq of 0 gives 0 instead of a division by zero.
        /// </summary>
        public virtual double TotalOvernightMargin
        {
            get
            {
                double netLiq = NetLiq;
                return netLiq == 0 ? 0 : 100 * InitialMargin / netLiq;
            }
            internal set { throw new Exception("Not supported"); }
        }
        virtual public double OptPnL { get { return Balance.OptPnL; } internal set { throw new Exception("Not supported"); } }
        virtual public double FutPnL { get { return Balance.FutPnL; } internal set { throw new Exception("Not supported"); } }
        #endregion Balance
        #region Extensions

        /// <summary>
        /// Converts value of money to instrument specified format. 
        /// Thousand separator is added with sertain interval, currency
        /// symbol can be added. Negative values maybe shown in brackets.
        /// </summary>
        /// <param name="value">
        /// <returns>
        /// String which precisely reflects money value even with different
        /// cultures
        /// </returns>
        /// </param>
        public string MoneyToString(double value)
        {
            return Balance.MoneyToString(value);
        }
        #endregion Extensions
    }
    /// <summary>
    /// Provides access to Total Balance information.
    /// Can be used in DesignMode
    /// </summary>
    public class TestTotalBalance : TotalBalance
    {
        public double _RealizedPnL;
        public double _OpenPnL;
        public double _SettlePnL;
        public double _NetLiquidatingValue;
        public double _MaintenanceMargin;
        public double _InitialMargin;
        public double _NetLiq;
        public double _Cash;
        public double _TotalPL;
        public double _TotalOvernightMargin;
        public double _BeginDayNetLiq;
        public double _DailyLossesPersent;
        public double _DailyLosses;
        public double _OptPnL;
        public double _FutPnL;

        /// <summary>
        /// Construct DailyLoss object to work in Designer
        /// </summary>
        public TestTotalBalance()
            : base(null)
        {
        }
        #region Balance
        /// <summary>
        /// Capital gains or losses already accrued from closed trades.
        /// </summary>
        public override double RealizedPnL { get { return _RealizedPnL; } internal set { _RealizedPnL = value; } }
        /// <summary>
        /// Compareable value to end day net liq
        /// </summary>
        public override double BeginDayNetLiq { get { return _BeginDayNetLiq; } internal set { _BeginDayNetLiq = value; } }
        /// <summary>
        /// How much current net lidq lossed in comparation to begin day net liq, in persent.
        /// Doesn't go lower than 0.
        /// </summary>
        public override double DailyLossesPersent { get { return _DailyLossesPersent; } internal set { _DailyLossesPersent = value; } }
        /// <summary>
        /// Make sence only when value is > 0 otherwise - profit
        /// </summary>
        public override double DailyLosses { get { return _DailyLosses; } internal set { _DailyLosses = value; } }
        /// <summary>
        /// Capital gains or losses for open trades.
        /// </summary>
        public override double OpenPnL { get { return _OpenPnL; } internal set { _OpenPnL = value; } }
        /// <summary>
        /// For futures position the PAndL based on prior day settlement 
        /// price. Cash distribution occurs on the trading day following 
        /// a market settlement.
        /// </summary>
        public override double SettlePnL { get { return _SettlePnL; } internal set { _SettlePnL = value; } }
        /// <summary>
        /// The net present dollar value of the account if all positions
        /// were liquidated at the last quoted sell price.
        /// </summary>
        public override double NetLiquidatingValue { get { return _NetLiquidatingValue; } internal set { _NetLiquidatingValue = value; } }
        /// <summary>
        /// Minimum margin requirement the broker will allow for 
        /// overnight portfolio collateral purposes.
        /// Warning: Maintenance value is not determined until after the market closes.
        /// It is typically under stated during the trading room hours with 
        /// the broker source being updated at the end of each trading day.
        /// </summary>
        public override double MaintenanceMargin { get { return _MaintenanceMargin; } internal set { _MaintenanceMargin = value; } }
        /// <summary>
        /// Minimum prudent cushion amount to continue holding.
        /// </summary>
        public override double InitialMargin { get { return _InitialMargin; } internal set { _InitialMargin = value; } }
        /// <summary>
        /// Remaining cash balance after margin requirements are satisfied.
        /// </summary>
        public override double Cash { get { return _Cash; } internal set { _Cash = value; } }
        /// <summary>
        /// The value of an account is defined by: Cash + Fut PnL + Opt PnL + Long Opt Value + Short Opt Value
        /// </summary>
        public override double NetLiq { get { return _NetLiq; } internal set { _NetLiq = value; } }
        /// <summary>
        /// Open PnL + Realized PnL.
        /// </summary>
        public override double TotalPL { get { return _TotalPL; } internal set { _TotalPL = value; } }
        /// <summary>
        /// InitialMargin/NetLiq*100
        /// </summary>
        public override double TotalOvernightMargin { get { return _TotalOvernightMargin; } internal set { _TotalOvernightMargin = value; } }
        public override double OptPnL { get { return _OptPnL; } internal set { _OptPnL = value; } }
        public override double FutPnL { get { return _FutPnL; } internal set { _FutPnL = value; } }

        #endregion Balance
    }
    /// <summary>
    /// Config file for daily loss rule limits. =)
    /// </summary>
    [XmlSerializable]
    public class DailyLossConfig
    {
        private string _accountKey = string.Empty;
        private TotalBalance _totalBalance;
        /// <summary>
        /// Both defaults are worked out once, in the static constructor, from the date on which the
        /// type was first used, and every new config shares that same range object. TimeInterval
        /// covers that whole day up to 23:59:59.999, and DateInterval runs for one year from it.
        /// </summary>
        private SimpleTimeRange _timeInterval = DefaultTimeInterval;
        private SimpleTimeRange _dateInterval = DefaultDateInterval;
        private static readonly SimpleTimeRange DefaultTimeInterval;
        private static readonly SimpleTimeRange DefaultDateInterval;
        private Account _account;

        private System.Text.StringBuilder _logBoard = new System.Text.StringBuilder();

        static DailyLossConfig()
        {
            DefaultTimeInterval = new SimpleTimeRange(DateTime.Today, DateTime.Today.AddDays(1).AddMilliseconds(-1));
            DefaultDateInterval = new SimpleTimeRange(DateTime.Today, DateTime.Today.AddYears(1));
        }

        /// <summary>
        /// Construct a new DailyLossConfig
        /// </summary>
        public DailyLossConfig()
        {
            // This runs on every construction, including each instance made while deserializing,
            // so the TotalBalance columns get registered again each time.
            FilterConfig.Instance.RegisterColumnProvider(new TotalBalanceView());
            Rules = new System.Collections.Generic.List<DailyLossRule>();
            _totalBalance = new TotalBalance(this);
        }

        /// <summary>
        /// Construct a new DaiylLossConfig with account
        /// </summary>
        /// <param name="account">key of preffered account</param>
        public DailyLossConfig(string account)
            : this()
        {
            AccountKey = account;
        }

        #region Properties
        /// <summary>
        /// Key of account object. This config file belongs to.
        /// </summary>
        public string AccountKey
        {
            get { return _accountKey; }
            set
            {
                _accountKey = value;
            }
        }

        /// <summary>
        /// Is monitoring of daily loss limit enabled.
        /// </summary>
        [DefaultValue(false)]
        public bool IsMonitoring { get; set; }

        /// <summary>
        /// Date of current NetLiq limit
        /// </summary>
        public DateTime CurrentNetLiqDay { get; set; }

        /// <summary>
        /// NetLiq value at the begin of day on CurrentNetLiqDay
        /// </summary>
        [DefaultValue(0)]
        public double CurrentDayNetLiq { get; set; }

        /// <summary>
        /// List of daily loss rules for loss limit
        /// </summary>
        public System.Collections.Generic.List<DailyLossRule> Rules { get; set; }
        /// <summary>
        /// Is always active or not
        /// </summary>
        [DefaultValue(true)]
        public bool IsAllwaysActive { get; set; }
        /// <summary>
        /// Is used date interval
        /// </summary>
        [DefaultValue(false)]
        public bool UseDateInterval { get; set; }
        /// <summary>
        /// Is used time interval
        /// </summary>
        [DefaultValue(false)]
        public bool UseTimeInterval { get; set; }
        /// <summary>
        /// Time interval on a day
        /// </summary>
        public SimpleTimeRange TimeInterval { get { return _timeInterval; } set { _timeInterval = value; } }
        /// <summary>
        /// Date interval (interval of days)
        /// </summary>
        public SimpleTimeRange DateInterval { get { return _dateInterval; } set { _dateInterval = value; } }
        #endregion Properties

        #region Rule Filter Helpers

        /// <summary>
        /// Provides parameters to be used to setup filter
        /// </summary>
        internal TotalBalance TotalBalance
        {
            get
            {
                return _totalBalance;
            }
        }

        /// <summary>
        /// Setup data which is used to by daily loss limit
        /// </summary>
        internal void SetCurrentDayData()
        {
            // The start-of-day net liq is captured at most once per calendar day, and only when
            // the balance passes IsBalanceValid, so an incomplete snapshot is not used as the
            // day's baseline. If the balance is invalid, later calls try again.
            if (Account != null && CurrentNetLiqDay != DateTime.Today && IsBalanceValid())
            {
                CurrentNetLiqDay = DateTime.Today;
                CurrentDayNetLiq = Account.TotalBalance.NetLiq;
            }
        }
        #endregion Rule Filter Helpers
        #region Tools

        internal Account Account
        {
            get
            {
                // The account is looked up once by AccountKey and then cached, so changing
                // AccountKey later does not change it; RefreshAccount forces a new lookup.
                return _account ?? (_account = TORLAFENClient.Global.Accounts[AccountKey]);
            }
        }

        /// <summary>
        /// The balance is treated as valid only when every open position has a current price, and
        /// the position settle PnL values add up to the account's SettlePnL. The sums are compared
        /// as formatted money values, so floating-point rounding differences are ignored.
        /// </summary>
        internal bool IsBalanceValid()
        {
            var total = Account.TotalBalance;
            double calculatedPnl = 0;
            foreach (var position in Account.AvgPositions)
            {
                // A flat position with no price does not invalidate the balance; only positions
                // with non-zero volume need a price.
                if (position.Net.Volume != 0 && position.Contract.CurrentPrice == null)
                    return false;
                calculatedPnl += position.SettlePnL;
            }
            return total.MoneyToString(calculatedPnl) == total.MoneyToString(total.SettlePnL);
        }

        #endregion Tools

        #region Log Controll

        internal void Log(string message)
        {
            // New entries are inserted at the front, so the log reads newest first.
            LogBoard.Insert(0, DateTime.Now.ToLongTimeString() + ": " + message + Environment.NewLine);
        }

        internal System.Text.StringBuilder LogBoard
        {
            get { return _logBoard; }
            private set { _logBoard = value; }
        }

        #endregion Log Controll
        /// <summary>
        /// Replaces the cached account with a fresh lookup, for example after the account
        /// collection has changed.
        /// </summary>
        internal void RefreshAccount()
        {
            _account = TORLAFENClient.Global.Accounts[AccountKey];
        }
    }
    /// <summary>
    /// Serialisable list of DailyLossConfigs
    /// </summary>
    [XmlSerializable]
    public class DailyLossConfigList : System.Collections.Generic.List<DailyLossConfig>
    {
        /// <summary>
        /// Construct a new list.
        /// </summary>
        public DailyLossConfigList()
            : base()
        {
        }
    }
}
