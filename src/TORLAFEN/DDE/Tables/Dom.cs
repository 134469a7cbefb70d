/*
 * Market-depth cells per contract. Dom subscribes and unsubscribes depth for its contract, and
 * each DomCell reads one size or price at one level of that contract's DOM. TableDOM creates a Dom
 * per contract and turns every OnDOMChanged event into a Refresh for that contract.
 */
using System;
using TORLAFEN.API;
using TORLAFEN.DDE.Tables;

namespace TORLAFEN.DDE.Tables
{
	///<summary>
    /// Dom is the market depth subobject of a contract.
    /// Dom collects DomCell values which represent bid / ask sizes and levels.
    /// </summary> 
	public class Dom : ContractSubobject<DomCell>
	{
		public Dom(Contract Contract) 
			: base(Contract)	{	}

		protected override DomCell Create(AdvisedValue value) {
			return new DomCell(this, value);
		}
        internal API.DOM DOM { get { return Contract.DOM; } }

        protected override void Subscribe()
        {
            TORLAFENClient.Global.SubscribeDOM(Contract);
        }
        protected override void Unsubscribe()
        {
            TORLAFENClient.Global.UnsubscribeDOM(Contract);
        }
	}

    /// <summary>
    /// The attribute's default requires at least two parameters, which the constructor indexes.
    /// </summary>
    [AdvisedValueParamsDependent()]
    public class DomCell : ContractSubobjectCell<Dom>
    {
        public DomCell(Dom Dom, AdvisedValue AdvisedValue)
            :base(Dom, AdvisedValue)
        {
            // A first parameter of "SIZE" selects sizes, and anything else selects prices. The
            // second parameter is a level such as "2" for bid or "2_ASK" for ask index 2. A
            // non-numeric level throws.
            Size = AdvisedValue.Params[0].ToUpper() == "SIZE";
            string dtpos = AdvisedValue.Params[1].ToUpper();
            string[] parts = dtpos.Split('_');           
            Index = Int32.Parse(parts[0]);
            if (parts.Length > 1)
                Ask = parts[1] == "ASK";
            else
                Ask = false;
        }
        
        private readonly int Index;
        private readonly bool Ask;
        private readonly bool Size;

        /// <summary>
        /// A level beyond the array length yields an empty string. Prices are formatted with
        /// DDECulture, while sizes use default formatting.
        /// </summary>
        public override void Refresh(){
            if(Size){
                var sizes = Ask ? Parent.DOM.AskSizes : Parent.DOM.BidSizes;
                if (Index < sizes.Length)
                    AdvisedValue.Data = sizes[Index].ToString();
                else AdvisedValue.Data = String.Empty;
            }
            else{
                var sizes = Ask ? Parent.DOM.AskLevels : Parent.DOM.BidLevels;
                if (Index < sizes.Length)
                    AdvisedValue.Data = sizes[Index].ToString(Manager.DDECulture);
                else AdvisedValue.Data = String.Empty;
            }
        }
    } 


    public class TableDOM : TableContractSubobjects<Dom>
    {
        public TableDOM(string TableName):base(TableName)
        {
            // The DOM event is attached here and detached in Dispose.
            API.TORLAFENClient.Global.OnDOMChanged += Global_OnDOMChanged;
        }

        private void Global_OnDOMChanged(API.Contract Contract)
        {
            Refresh(Contract);
        }

        protected override Dom Create(API.Contract Contract)
        {
            return new Dom(Contract);
        }

        public override void Dispose()
        {
            API.TORLAFENClient.Global.OnDOMChanged -= Global_OnDOMChanged;
            base.Dispose();
        }
    }
}
