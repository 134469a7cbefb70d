/*
 * Holds the settings of a symbol lookup and converts them into the server's form, where an
 * exchange, contract group, base contract or parent contract travels only as its ID, or 0 when
 * unset. Every instance takes a new ID from a counter shared by all instances, so the answer can
 * be matched to its request.
 */
using System.Collections.Generic;
using System.Threading;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>What a symbol lookup asks the server for; its ID matches the answer to the request.</summary>
	public class SymbolLookupCriteria
	{
		/// <summary>
		/// Shared by all criteria; it starts at 0, so the first criteria created get ID 1.
		/// </summary>
		static int s_lastID;

		/// <summary>
		/// Interlocked.Increment keeps IDs distinct even when criteria are created on several
		/// threads at once.
		/// </summary>
		public int ID { get; private set; } = Interlocked.Increment(ref s_lastID);
		public string SearchText { get; set; }
		public SymbolLookupMode Mode { get; set; }
		public int DesiredResultCount { get; set; }
		public bool ByBaseContractsOnly { get; set; }
		public bool OptionsRequired { get; set; }
		public SymbolLookupCriteriaOptionType OptionType { get; set; }
		public SymbolLookupCriteriaLockingType LockingType { get; set; }
		public ContractType ContractType { get; set; }
		public CompoundType CompoundType { get; set; }
		public List<ContractKind> ContractKinds { get; } = new List<ContractKind>();
		public Exchange Exchange { get; set; }
		public ContractGroup ContractGroup { get; set; }
		public BaseContract BaseContract { get; set; }
		public Contract ParentContract { get; set; }
		/// <summary>
		/// Together with MaxStrikePrice, these extreme defaults leave the strike range unbounded
		/// unless the caller narrows it.
		/// </summary>
		public double MinStrikePrice { get; set; } = double.MinValue;
		public double MaxStrikePrice { get; set; } = double.MaxValue;
		public SymbolLookupExpression AdditionalExpression { get; set; }

		/// <summary>The criteria as the server reads them.</summary>
		internal Data.SymbolLookupCriteria ToData()
		{
			// DesiredResultCount is sent as MaxRecords, and the two strike limits are sent
			// together as one StrikeRange.
			return new Data.SymbolLookupCriteria
			{
				ID = ID,
				SearchText = SearchText,
				Mode = Mode,
				MaxRecords = DesiredResultCount,
				ByBaseContractsOnly = ByBaseContractsOnly,
				OptionsRequired = OptionsRequired,
				OptionType = OptionType,
				LockingType = LockingType,
				ContractType = ContractType,
				CompoundType = CompoundType,
				ContractKinds = ContractKinds,
				ExchangeID = Exchange != null ? Exchange.ID : 0,
				ContractGroupID = ContractGroup != null ? ContractGroup.ID : 0,
				BaseContractID = BaseContract != null ? BaseContract.ID : 0,
				ParentContractID = ParentContract != null ? ParentContract.ID : 0,
				StrikeRange = new StrikeRange { Min = MinStrikePrice, Max = MaxStrikePrice },
				AdditionalExpression = AdditionalExpression,
			};
		}
	}
}
