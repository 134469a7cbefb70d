/*
 * Exposes a contract's static details as DDE data, casting the handler's Core object to a
 * Contract. The handler is marked constant and always valid. Several fields are answered with
 * empty strings, and the only exchange reported is the contract's own.
 */
using System;

namespace TORLAFEN.DDE
{
    /// <summary>
    /// Summary description for ContractHandler.
    /// </summary>
    [Constant(true)]
    public class ContractHandler : DdeHandler
    {
        protected TORLAFEN.API.Contract _this
        {
            // This is null when Core holds anything other than a Contract.
            get { return this.Core as TORLAFEN.API.Contract; }
        }

        /////////////////////////////////////////////////////////////////////////
        // Constructors and overridden properties
        /////////////////////////////////////////////////////////////////////////

        internal ContractHandler(AdvisedValue value, Definition def)
            : base(value, def)
        {
        }

        public override bool Valid
        {
            get { return true; }
        }
        public string MarketName
        {
            get { return this._this.Symbol; }
        }

        public string TradingClass
        {
            get { return string.Empty; }
        }

        public string ConID
        {
            get { return string.Empty; }
        }

        public double MinTick
        {
            get { return _this.TickSize; }
        }

        public double Multiplier
        {
            // PriceMultiplier is an exponent of ten, so 2 gives 100 and -2 gives 0.01.
            get { return Math.Pow(10, _this.PriceMultiplier); }
        }

        public string OrderTypes
        {
            get { return string.Empty; }
        }

        public string ValidExchanges
        {
            get { return _this.Exchange.Name; }
        }
    }
}
