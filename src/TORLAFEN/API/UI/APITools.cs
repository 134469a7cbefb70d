/*
 * Static helpers for the trading UI. They build display text for order commands, order drafts,
 * login failures, plugins and contract headers, and they resolve and step through contracts. They
 * also check session hours and pick order sides, where precious-metal assets use Short and Cover.
 * The rest are comparers, column styles and formatters for grid views. Many helpers read global
 * client collections (accounts, contracts, base contracts, routes) or the selected account.
 * Timestamps are treated as UTC and shown in local time, with the date left out for values that
 * fall today.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.Data;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class APITools
    {
        /// <summary>
        /// Shared by the formatters below: the "Today" patterns are used when a value falls on the
        /// current local date, the "Full" ones otherwise, and the "Precise" pair adds milliseconds.
        /// </summary>
        public const string FullTimeFormat = "MMM/dd HH:mm";
        public const string TodayTimeFormat = "HH:mm:ss";
        public const string FullTimeFormatPrecise = "MMM/dd HH:mm:ss.fff";
        public const string TodayTimeFormatPrecise = "HH:mm:ss.fff";

        static public TimeSpan OpenPeriod = TimeSpan.FromMinutes(30);

        static public TimeSpan ClosePeriod = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Lazily yields every regular account first, then every wash account, re-reading the
        /// global lists on each enumeration.
        /// </summary>
        static public IEnumerable<Account> AllAccounts
        {
            get
            {
                foreach (Account a in TORLAFENClient.Global.Accounts)
                    yield return a;
                foreach (Account a in TORLAFENClient.Global.WashAccounts)
                    yield return a;
            }
        }

        /// <summary>
        /// Returns the command's version text when it has one, prefixed with "to " for cancels;
        /// otherwise the command type name.
        /// </summary>
        static public string OrderCommandShort(Order order, Command cmd)
        {
            Version ver = cmd.Version;
            if (ver != null)
            {
                string res = ver.ToString();
                if (cmd.Type == CommandType.Cancel)
                    res = "to " + res;
                return res;
            }
            else return cmd.Type.ToString();
        }

        /// <summary>
        /// Builds a line such as "&lt;state&gt;: &lt;comments&gt; at 14:03:22.125 exch. ord. id:
        /// 77, sent by X". Each part after the state appears only when its value is present.
        /// </summary>
        static public string CommandComment(Command cmd)
        {
            string res = cmd.State.ToString();
            if (!String.IsNullOrEmpty(cmd.ResultComments))
                res += ": " + cmd.ResultComments;
            // Place commands never show a time, and a MinValue timestamp counts as unset.
            if (cmd.Type != CommandType.Place && cmd.ResultTimestamp != DateTime.MinValue)
            {
                res += Resources.Localize(" at ");
                // The "today" test compares the raw timestamp's date with the UTC date, and only
                // then converts to local time for display.
                res += cmd.ResultTimestamp.Date == DateTime.UtcNow.Date ?
                    cmd.ResultTimestamp.ToLocalTime().ToString(TodayTimeFormatPrecise) :
                    cmd.ResultTimestamp.ToLocalTime().ToString(FullTimeFormatPrecise);
            }
            if (!string.IsNullOrEmpty(cmd.ExchangeOrderID))
            {
                res += Resources.Localize(" exch. ord. id: {0}", cmd.ExchangeOrderID);
            }
            if (!string.IsNullOrEmpty(cmd.AppSoftware))
            {
                res += Resources.Localize(", sent by {0}", cmd.AppSoftware);
            }
            return res;
        }

        /// <summary>
        /// Looks the symbol up directly. If that fails, it falls back to the base contract's
        /// nearest contract, dropping the last two characters as the expiry code.
        /// </summary>
        static public Contract GetContractOrNearest(string symbol)
        {
            Contract contract = TORLAFENClient.Global.Contracts[symbol];
            if (contract == null && symbol.Length > 2)
            {
                string baseSymbol = symbol.Substring(0, symbol.Length - 2);
                BaseContract bc = TORLAFENClient.Global.BaseContracts[baseSymbol];
                if (bc != null)
                    contract = bc.GetNearestContract();

                string expirationStr = symbol.Substring(symbol.Length - 2, 2);

                // The first character's 1-based position in the letter list plus 100 times the
                // digit. For example "Z4" gives 12 + 400 = 412. An unlisted letter contributes 0.
                int expiration =
                  "FGHJKMNQUVXZ".IndexOf(expirationStr[0]) + 1 + (expirationStr[1] - '0') * 100;
                // The nearest contract is rejected when it expires before the requested code, so
                // the caller gets null rather than an older contract.
                if (contract != null && contract.ExpirationMonth < expiration)
                    contract = null;
            }
            return contract;
        }

        /// <summary>
        /// Brothers are returned in the enumeration order of the base contract's collection, which
        /// the next/previous helpers rely on.
        /// </summary>
        static public IEnumerable<Contract> GetBrotherContracts(Contract contract)
        {
            // No contract has no brothers (a contract combo before its contract is set).
            if (contract == null)
                return new Contract[0];
            // For options, brothers share the put/call flag and the strike, compared with a
            // tolerance instead of exact equality.
            if (contract.IsOption)
            {
                return Tools.Filter(contract.BaseContract.Contracts.Values,
                    delegate(Contract x)
                    {
                        return x.Put == contract.Put && Math.Abs(x.Strike - contract.Strike)<Double.Epsilon;
                    });
            }

            // For other contracts, brothers are all non-continuous contracts of the base. A
            // continuous contract is therefore not among its own brothers, and the next/previous
            // lookups return null for it.
            return Tools.Filter(contract.BaseContract.Contracts.Values,
                    delegate(Contract x)
                    {
                        return !x.IsContinuous;
                    });
        }

        /// <summary>
        /// Returns the brother enumerated right after the contract. Returns null when the contract
        /// is last or not found.
        /// </summary>
        static public Contract GetNextMonthContract(Contract contract)
        {
            if (contract == null) return null;
            Contract res = null;
            IEnumerator<Contract> enumerator = GetBrotherContracts(contract).GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (contract == enumerator.Current)
                {
                    if (!enumerator.MoveNext()) break;
                    res = enumerator.Current;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Tracks the previously enumerated brother. The first element is never compared, so a
        /// contract that comes first yields null.
        /// </summary>
        static public Contract GetPrevMonthContract(Contract contract)
        {
            if (contract == null) return null;
            Contract res = null;
            IEnumerator<Contract> enumerator = GetBrotherContracts(contract).GetEnumerator();
            if (enumerator.MoveNext())
            {
                Contract prev = enumerator.Current;
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current == contract)
                    {
                        res = prev;
                        break;
                    }
                    prev = enumerator.Current;
                }
            }
            return res;
        }

        static public bool InsideSession(Contract contract, DateTime dtCheck)
        {
            return InsideSession(contract.StartTime, contract.StopTime, dtCheck);
        }

        /// <summary>
        /// Session bounds are inclusive and only the time of day counts. For example, with start
        /// 17:00 and stop 16:00 the session wraps midnight: 18:00 is inside and 16:30 is outside.
        /// </summary>
        static public bool InsideSession(TimeSpan startTime, TimeSpan stopTime, DateTime dtCheck)
        {
            // Equal start and stop mean the session never closes.
            if (startTime == stopTime)
                return true;
            TimeSpan time = dtCheck.TimeOfDay;
            // A stop time of zero means midnight at the end of the day. So 09:30–00:00 becomes
            // 09:30–24:00 instead of a wrapping range.
            if (Math.Abs(stopTime.TotalMinutes) < Double.Epsilon)
                stopTime = TimeSpan.FromHours(24);

            if (startTime < stopTime)
                return startTime <= time && time <= stopTime;
            else
                return startTime <= time || time <= stopTime;
        }

        /// <summary>
        /// Known reasons map to fixed messages passed through the localized alert. Any other reason
        /// gets a generic message that includes the reason value.
        /// </summary>
        static public void DisplayLoginFailed(FailReason reason)
        {
            string str;
            switch (reason)
            {
                case FailReason.FR_WrongLoginPassword:
                    str = "Login failed. User name or password is wrong.";
                    break;
                case FailReason.FR_AlreadyConnected:
                    str = "Login failed. User is connected from another location.";
                    break;
                case FailReason.FR_InvalidClientVersion:
                    str = "Login failed. Invalid client version.";
                    break;
                case FailReason.FR_AccountExpired:
                    str = "Login failed. Account expired.";
                    break;
                case FailReason.FR_AccountDisabled:
                    str = "Login failed. Account disabled.";
                    break;
                case FailReason.FR_TooManyLoginAttempts:
                    str = "Login failed. Too many login attempts.";
                    break;
                case FailReason.FR_SoftwareDisabled:
                    str = "Login failed. Software disabled.";
                    break;
                default:
                    MessageDialog.AlertLocalized(OwnerStyle.Default, "Login failed. Please call support. [{0}]", reason);
                    return;
            }
            MessageDialog.AlertLocalized(OwnerStyle.Default, str);
        }

        /// <summary>
        /// Tolerance for price comparisons: 1.00000004 and 1.0 are not considered different.
        /// </summary>
        const double eps = 0.00000005;

        static public bool IsDifferent(double v1, double v2)
        {
            return Math.Abs(v1 - v2) > eps;
        }

        /// <summary>
        /// Expiring contracts get the expiry appended, for example "&lt;name&gt; March 24" for year
        /// 2024 and month 3.
        /// </summary>
        static public string GetContractTicketHeader(Contract value)
        {
            if (value == null) return String.Empty;
            return value.HasExpiration ? String.Format("{0} {1}", value.Name, GetDateStr(value)) : value.Name;
        }

        /// <summary>
        /// Returns empty when ExpirationMonth is 0 or when Year/Month cannot form a valid date,
        /// because the DateTime constructor throws and the catch swallows it.
        /// </summary>
        static private string GetDateStr(Contract value)
        {
            try
            {
                if (value.ExpirationMonth == 0) return String.Empty;
                DateTime date = new DateTime(value.Year, value.Month, 1);
                return date.ToString("MMMM yy", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { return String.Empty; }
        }

        static public OrderSide GetSide(IPositionWrapper position, bool isBuy)
        {
            return GetSide(position.Contract, position.Net.Volume, isBuy);
        }

        /// <summary>
        /// Only precious metals need the current position. It is read from the selected account's
        /// averaged positions for that asset class, and it counts as flat when no account is
        /// selected or no position exists.
        /// </summary>
        static public OrderSide GetSide(Contract contract, bool isBuy)
        {
            AssetClass asset = AssetClassConditions.GetAssetClass(contract);
            if (asset == AssetClass.PreciousMetal)
            {
                IPositionWrapper position = Hub.Instance.SelectedAccount.Value != null ? Hub.Instance.SelectedAccount.Value[asset].AvgPositions[contract] : null;
                int netPos = position == null ? 0 : position.Net.Volume;
                return GetSide(contract, netPos, isBuy);
            }
            return isBuy ? OrderSide.Buy : OrderSide.Sell;
        }

        /// <summary>
        /// Outside precious metals the side is a plain Buy or Sell.
        /// </summary>
        static public OrderSide GetSide(Contract contract, int netPos, bool isBuy)
        {
            if (AssetClassConditions.GetAssetClass(contract) != AssetClass.PreciousMetal)
                return isBuy ? OrderSide.Buy : OrderSide.Sell;
            // Buying against a short position becomes Cover. Selling against a long position stays
            // Sell. Selling while flat or short becomes Short, and buying while flat or long stays
            // Buy.
            if (isBuy)
                return netPos < 0 ? OrderSide.Cover : OrderSide.Buy;
            else //sell
                return netPos > 0 ? OrderSide.Sell : OrderSide.Short;
        }

        /// <summary>
        /// Opening sides ignore the position: precious metals open with Buy or Short, and every
        /// other class with Buy or Sell.
        /// </summary>
        static public OrderSide GetOpenSide(AssetPolicyType uiAssetClass, bool isBuy)
        {
            if (AssetClassConditions.GetPolicy(uiAssetClass).AssetClass != AssetClass.PreciousMetal)
                return isBuy ? OrderSide.Buy : OrderSide.Sell;
            return isBuy ? OrderSide.Buy : OrderSide.Short;
        }

        /// <summary>
        /// Closing sides for precious metals are Cover or Sell, and for every other class Buy or
        /// Sell.
        /// </summary>
        static public OrderSide GetCloseSide(AssetPolicyType uiAssetClass, bool isBuy)
        {
            if (AssetClassConditions.GetPolicy(uiAssetClass).AssetClass != AssetClass.PreciousMetal)
                return isBuy ? OrderSide.Buy : OrderSide.Sell;
            return isBuy ? OrderSide.Cover : OrderSide.Sell;
        }

        /// <summary>
        /// Modify drafts use the detailed localized format only when they have a contract or no
        /// custom compound, and their "F" format is not "0". Every other draft uses its plain
        /// ToString.
        /// </summary>
        static public string DraftToString(OrderDraft draft)
        {
            string msg;
            if (draft is ModifyOrderDraft)
            {
                if (draft.Contract != null || draft.CustomCompound == null)
                {
                    if (draft.ToString("F") != "0")
                        msg = String.Format(Resources.Localize("{0:ST} {0:L} (total qty {0:Q}) {0:EU}"), draft);
                    else
                        msg = draft.ToString();
                }
                else
                    msg = draft.ToString();
            }
            else
                msg = draft.ToString();
            // Start and end times are appended in local time. The short date is included only when
            // the value is not today, so a start later today reads " at 15:30:00".
            if (!Strings.IsDefaultTime(draft.Start))
                msg += Resources.Localize(" at ")
                    + (draft.Start.ToLocalTime().Date != DateTime.Today ? draft.Start.ToLocalTime().ToShortDateString() + " " : "")
                    + draft.Start.ToLocalTime().ToLongTimeString();
            if (!Strings.IsDefaultTime(draft.End))
                msg += Resources.Localize(" until ")
                    + (draft.End.ToLocalTime().Date != DateTime.Today ? draft.End.ToLocalTime().ToShortDateString() + " " : "")
                    + draft.End.ToLocalTime().ToLongTimeString();
            return msg;
        }

        static public bool IsFlat(IPositionWrapper value)
        {
            return value.Net.Volume == 0;
        }

        /// <summary>
        /// Two exchange codes are renamed to route names before the lookup. Any other code is used
        /// as is, and null or empty input returns null.
        /// </summary>
        static public Route GetRouteFromExchange(string exchange)
        {
            if (string.IsNullOrEmpty(exchange))
                return null;
            string tmp = exchange;
            if (exchange == "NOM") tmp = "NASDAQ OPTIONS MARKET";
            if (exchange == "AMEX") tmp = "AMEX OPTIONS";
            return TORLAFENClient.Global.Routes[tmp];
        }

        /// <summary>
        /// Checks every ContractKind value against the predicate via its policy and returns the
        /// matches in enum order as a fully built list.
        /// </summary>
        static public IEnumerable<ContractKind> GetContractKinds(Predicate<AssetClassConditions.IAssetPolicy> predicate)
        {
            List<ContractKind> res = new List<ContractKind>();
            foreach (ContractKind ck in Enum<ContractKind>.GetValues())
            {
                if (predicate(AssetClassConditions.GetPolicy(ck)))
                {
                    res.Add(ck);
                }
            }
            return res;
        }

        /// <summary>
        /// Returns a localized "none" message, or a header line followed by one plugin per line.
        /// </summary>
        static public string GetPluginsInfo()
        {
            string pl = GetPluginsList();
            if (string.IsNullOrEmpty(pl))
            {
                return Resources.Localize("No plugins found");
            }
            else
            {
                StringBuilder sb = new StringBuilder(pl);
                sb.Insert(0, Resources.Localize("Plugins:") + Environment.NewLine);
                // Turns the ';' separators from GetPluginsList into line breaks.
                sb.Replace(";", Environment.NewLine);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns null when there are no plugins; otherwise entries like "A 1.0;B 2.0".
        /// </summary>
        static public string GetPluginsList()
        {
            List<PluginInfo> pluginsInfo = Plugins.Plugins.GetPluginMetadata();
            if (pluginsInfo.Count == 0)
                return null;

            StringBuilder sb = new StringBuilder();
            foreach (PluginInfo pl in pluginsInfo)
                sb.AppendFormat("{0} {1};", pl.Title, pl.Version);
            //remove last ';'
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Only Saturday is excluded; Sunday counts as a trading day.
        /// </summary>
        static internal bool IsTradingDay(DateTime day)
        {
            return day.DayOfWeek != DayOfWeek.Saturday;
        }
    }

    /// <summary>
    /// Orders keyed items by their keys using the default comparer for the key type, with null
    /// items sorted before all others.
    /// </summary>
    public class KeyComparer<T, TKey> : IComparer<T>
        where T : TORLAFEN.API.Bases.IKeyed<TKey>
    {
        int IComparer<T>.Compare(T x, T y)
        {
            if (x == null && y == null)
                return 0;
            else if (x == null)
                return -1;
            else if (y == null)
                return 1;
            else
                return Comparer<TKey>.Default.Compare(x.Key, y.Key);
        }
    }

    public class NamedComparer<T> : KeyComparer<T, string>
        where T : TORLAFEN.API.Bases.IKeyed<string>
    { }

    /// <summary>
    /// Groups contracts by comparison symbol, then orders by year, month, strike and put flag, and
    /// finally by ID to break remaining ties.
    /// </summary>
    public class ContractComparer : IComparer<TORLAFEN.API.Contract>
    {
        public int Compare(TORLAFEN.API.Contract x, TORLAFEN.API.Contract y)
        {
            string xcompare = GetCompareSymbol(x);
            string ycompare = GetCompareSymbol(y);

            int res = Comparer<string>.Default.Compare(xcompare, ycompare);
            if (res != 0) return res;

            // Non-option equities get year -1, so they sort before any dated contract under the
            // same symbol.
            int xYear = x.IsEquityAsset && !x.IsOption ? -1 : x.Year;
            int yYear = y.IsEquityAsset && !y.IsOption ? -1 : y.Year;

            res = Comparer<int>.Default.Compare(xYear, yYear);
            if (res != 0) return res;

            res = Comparer<int>.Default.Compare(x.Month, y.Month);
            if (res != 0) return res;

            res = x.Strike.CompareTo(y.Strike);
            if (res != 0) return res;

            res = x.Put.CompareTo(y.Put);
            return res != 0 ? res : x.ID.CompareTo(y.ID);
        }

        /// <summary>
        /// Equity options group under their parent's symbol, equities under their own, and
        /// everything else under the base symbol.
        /// </summary>
        string GetCompareSymbol(TORLAFEN.API.Contract x)
        {
            return x.IsEquityAsset ? (x.IsOption ? x.ParentContract.Symbol : x.Symbol) : x.BaseSymbol;
        }
    }

    /// <summary>
    /// Left-aligned string column that sorts by name through a shared comparer instance.
    /// </summary>
    public class NamedStyle<T> : TORLAFEN.UI.View.ColumnStyle<T>
        where T : TORLAFEN.API.Bases.INamed
    {
        public NamedStyle()
            : base(new TORLAFEN.UI.View.StringFormatter<T>(),
                HorizontalAlignment.Left,
                TORLAFEN.UI.View.ColumnStyle<T>.DefaultColorer,
                 Singleton<NamedComparer<T>>.Instance)
        { }
    }

    /// <summary>
    /// Same layout for items with keys of any type, with an optional custom colorer.
    /// </summary>
    public class NamedStyle<T, TKey> : TORLAFEN.UI.View.ColumnStyle<T>
        where T : TORLAFEN.API.Bases.IKeyed<TKey>
    {
        public NamedStyle()
            : this(TORLAFEN.UI.View.ColumnStyle<T>.DefaultColorer)
        { }
        public NamedStyle(TORLAFEN.UI.View.Colorer<T> colorer)
            : base(new TORLAFEN.UI.View.StringFormatter<T>(),
                  HorizontalAlignment.Left,
                  colorer,
                  Singleton<KeyComparer<T, TKey>>.Instance)
        { }
    }

    /// <summary>
    /// MinValue and MaxValue mean "no time" and display as empty. Other values show in local time
    /// with milliseconds, with the date included only when it is not today.
    /// </summary>
    public class UTCTimeFormatter : TORLAFEN.UI.View.Formatter<DateTime>
    {
        public override string Format(DateTime value)
        {
            if (value == DateTime.MinValue || value == DateTime.MaxValue)
                return String.Empty;
            value = value.ToLocalTime();
            return value.ToString(
                value.Date == DateTime.Today ? APITools.TodayTimeFormatPrecise : APITools.FullTimeFormatPrecise);
        }
    }

    /// <summary>
    /// Second-precision variant; for past days it shows only month, day, hours and minutes.
    /// </summary>
    public class UTCTimeFormatterSec : TORLAFEN.UI.View.Formatter<DateTime>
    {
        public override string Format(DateTime value)
        {
            if (value == DateTime.MinValue || value == DateTime.MaxValue)
                return String.Empty;
            value = value.ToLocalTime();
            return value.ToString(
                value.Date == DateTime.Today ? APITools.TodayTimeFormat : APITools.FullTimeFormat);
        }

    }
    /// <summary>
    /// Right-aligned timestamp column using the millisecond formatter.
    /// </summary>
    public class TimestampStyle : TORLAFEN.UI.View.ColumnStyle<DateTime>
    {
        public TimestampStyle()
            : base(Singleton<UTCTimeFormatter>.Instance, HorizontalAlignment.Right,
                DefaultColorer, DefaultComparer)
        { }
    }

    public class ExecutionTimeFormatter : Formatter<DateTime>
    {
        public override string Format(DateTime value)
        {
            return TORLAFEN.API.Strings.UTCExecutionTimeToText(value);
        }
    }
}
