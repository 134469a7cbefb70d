/*
 * Serializable monitoring rule entity. Its fields hold identity, ownership, scope filters, exit
 * settings, a strategy, and three condition strings for warning, liquidation-only and
 * automatic-liquidation levels. Tag numbers, grouped in tens by concern, identify each field in
 * serialized form, so renumbering a tag changes how data already written maps to fields.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data.Monitoring
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Rule : IDEntity
    {
        [Tag(2)] public string Name;
        [Tag(10)] public bool Enabled;
        [Tag(11)] public bool Exemption;
        [Tag(12)] public int Priority;
        [Tag(13)] public int OwnerUserID;
        [Tag(14)] public int OwnerUserCategoryID;
        [Tag(15)] public bool Personal;

        [Tag(20)] public Scope Scope;
        [Tag(21)] public string PreFilterAccount;
        [Tag(22)] public string PreFilterTrader;
        [Tag(23)] public string SelectedAccounts;

        [Tag(30)] public ExitMethod ExitMethod;
        [Tag(31)] public bool StepByStep;

        [Tag(40)] public string StrategyName;
        [Tag(41)] public string StrategyParameters;

        /// <summary>
        /// The conditions are kept as plain strings, and nothing here parses or evaluates them.
        /// </summary>
        [Tag(50)] public string WarningCondition;
        [Tag(51)] public string LiquidationOnlyCondition;
        [Tag(52)] public string AutoLiquidationCondition;

        [Tag(60)] public DateTime ChangeTimestamp;
        [Tag(61)] public string GUID;
        [Tag(62)] public bool Automatic;
        [Tag(63)] public bool AutomaticClear;
    }
}
