/*
 * Exposes an open futures position as DDE data, reading contract fields from its Contract and
 * balance fields from its Account. The handler's Core object is cast to a position wrapper, and
 * every position-dependent value is read through it. AccTp fills in Core by looking up an open
 * position when none is attached yet. Position, price and profit values fall back to zero when no
 * position is attached, while SecType, Strike, Right and AccTv are fixed.
 */
using System;

namespace TORLAFEN.DDE
{
    /// <summary>
    /// Summary description for AcctHandler.
    /// </summary>
    [Constant(false)]
    public class AcctHandler : DdeHandler
    {
        internal AcctHandler(AdvisedValue value, Definition def)
            :base(value, def)
		{
		}

        public override bool Valid
        {
            get { return true; }
        }

        private API.IPositionWrapper _Position
        {
            get { return Core as API.IPositionWrapper; }
        }

        private API.IAccountOrBlock Account
        {
            get
            {
                return _Position == null ? null : _Position.Account;
            }
        }

        private API.Contract _this
        {
            get
            {
                return _Position == null ? null : _Position.Contract;
            }
        }

        public string Symbol
        {
            get { return _this.Symbol; }
        }

        public string SecType
        {
            get { return "FUT"; }
        }


        public string Expiry
        {
            get
            {
                // ExpirationMonth is read as a year digit times 100 plus the month, and the
                // current decade times 1000 is added to it. In 2024 the base is 202000, and 503
                // gives "202503". A year digit below the current one is taken as the next decade,
                // so 312 gives 203000 + 312 = "203312".
                int now = DateTime.Now.Year;
                int yr = 1000*(now / 10);
                if (_this.ExpirationMonth / 100 < now % 10) yr += 1000; // expiry falls in the next decade
                return (yr + _this.ExpirationMonth).ToString();
            }
        }

        public string Strike
        {
            get { return string.Empty; }
        }

        public string Right
        {
            get { return string.Empty; }
        }

        public string Exchange
        {
            get { return _this.Exchange.Name; }
        }

        public string Currency
        {
            get { return _this.Currency.Name; }
        }

        public string LocalSymbol
        {
            get { return _this.BaseSymbol; }
        }

        public string AccTv
        {
            get { return string.Empty; }
        }


        public void AccTp()
        {
            // The lookup by this handler's id runs only while no position is attached, so a found
            // position is kept.
            if (_Position != null) return;
            Def.Core = Def.Api.FindOpenPosition(id);
        }

        public string Key
        {
            get { return Account.Spec; }
        }

        public double Value
        {
            get { return Account.TotalBalance.NetLiquidatingValue; }
        }

        public string KeyCurrency
        {
            get { return Account.TotalBalance.Currency == null ? string.Empty : Account.TotalBalance.Currency.Name; }
        }

        public string AcctTime
        {
            get { return DateTime.Now.ToString(); }
        }

        public int Position
        {
            // The position size is the net volume, or 0 when no position is attached.
            get { return _Position == null ? 0 : _Position.Net.Volume; }
        }

        public double MarketPrice
        {
            get { return _this.CurrentPrice == null ? 0 : _this.CurrentPrice.LastPrice; }
        }

        public double MarketValue
        {
            // This is the last price times the net volume, so 2.5 and 4 give 10. It is 0 when
            // either one is missing.
            get { return this.MarketPrice * this.Position; }
        }

        public double AvgCost
        {
            get { return _Position == null ? 0 : _Position.Net.Price; }
        }

        public double UnrealizedPNL
        {
            get { return _Position == null ? 0 : _Position.OTE; }
        }

        public double RealizedPNL
        {
            get { return _Position == null ? 0 : _Position.NetGain; }
        }

    }
}
