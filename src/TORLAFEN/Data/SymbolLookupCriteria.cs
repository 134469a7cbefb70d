/*
 * A tagged set of filters for a symbol lookup request, with no logic of its own. It holds search
 * text and mode, contract kinds, exchange, contract group and type, parent or base contract,
 * compound and option filters, locking type and strike range. MaxRecords caps the number of
 * results.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class SymbolLookupCriteria: IDEntity
   {
      [Tag(10)] public string                      SearchText;
      [Tag(11)] public List<ContractKind>          ContractKinds;
      [Tag(12)] public int                         MaxRecords;
      [Tag(13)] public SymbolLookupMode            Mode;
      [Tag(14)] public int                         ExchangeID;
      [Tag(15)] public int                         ContractGroupID;
      [Tag(16)] public ContractType                ContractType;
      [Tag(17)] public bool                        ByBaseContractsOnly;
      [Tag(18)] public bool                        OptionsRequired;
      [Tag(19)] public SymbolLookupCriteriaOptionType OptionType;
      [Tag(20)] public int                         ParentContractID;
      [Tag(21)] public int                         BaseContractID;
      [Tag(22)] public CompoundType                CompoundType;
      [Tag(23)] public SymbolLookupExpression      AdditionalExpression;
      [Tag(24)] public SymbolLookupCriteriaLockingType LockingType;
      [Tag(25)] public StrikeRange                 StrikeRange;
      /// <summary>
      /// Sits on tag 1000, apart from the filters on tags 10 to 25.
      /// </summary>
      [Tag(1000)] public int            Priority;
   }
}
