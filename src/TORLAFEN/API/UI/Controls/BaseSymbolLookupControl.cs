/*
 * Lookup text box for base contracts, searched through the BaseContractLookupProvider built in its
 * constructor; Criteria passes straight through to that provider.
 */
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using System.ComponentModel;

namespace TORLAFEN.API.UI.Controls
{
	public class BaseSymbolLookupControl : LookupTextBox<BaseContract, LookupBaseSymbolList, LookupBaseSymbolDropDownView>
	{
		public BaseSymbolLookupControl()
			: base(new BaseContractLookupProvider()) { }

		/// <summary>
		/// Hidden from the designer, so it is neither shown nor serialized there and is set only at
		/// run time.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BaseSymbolLookupCriteria Criteria
		{
			get { return ((BaseContractLookupProvider)this.Provider).Criteria; }
			set { ((BaseContractLookupProvider)this.Provider).Criteria = value; }
		}
	}
}
