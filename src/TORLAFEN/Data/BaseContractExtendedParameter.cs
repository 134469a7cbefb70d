using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BaseContractExtendedParameter : IDChildEntity
    {
        public const string TASPair = @"TASPair";        //Used by Trade API Service, Discouraged for use outside of Trade (API, UI).
        public const string Secured = @"Secured";        //Used by Trade UI to represent Fx Metals, but is Discouraged for use outside of Trade UI.
        public const string FxMetal = @"Metal";          //Used by Trade UI to represent Fx Metals.
        public const string Weekly = @"Weekly";          //Represents Weekly listed Options.
        public const string TASInDeltaPrice = @"TASInDeltaPrice"; // Switches TAS tuq price source between "delta" price and midpoint
        public const string CanAutoLiquidate = @"CanAutoLiquidate"; // Allowed or not to auto-liquidate
        /// <summary>
        /// Name keys that are stored in the Name field. Two or more rows of the same contract can
        /// hold different keys.
        /// </summary>
        public const string OptionModel = @"OptionModel"; // Black76 or Black-Scholes

        [Tag(2)] public int BaseContractID;
        [Tag(3)] public string Name;
        [Tag(4)] public string Value;

        /// <summary>
        /// Links the parameter to its contract through BaseContractID.
        /// </summary>
        public override int ParentKey
        {
            get { return BaseContractID; }
        }
    }
}
