/*
 * Holds the tagged, serializable description of a base contract, from which individual Contract
 * records derive. The Kind integer packs two enums: the low 16 bits hold the ContractKind and the
 * upper bits hold the CompoundType. The ContractKind and CompoundType properties each rewrite only
 * their own half of Kind. A static helper maps a timestamp to its business day, and Clone returns
 * a shallow copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class BaseContract : NamedEntityEx
   {
      [Tag(2)] public string              Name;
      [Tag(3)] public string              PitName;
      [Tag(4)] public string              ProviderName;
      [Tag(5)] public string              Description;
      [Tag(6)] public int                 PriceFormat;
      [Tag(7)] public int                 PriceMultiplier;
      [Tag(8)] public int                 GroupID;
      [Tag(9)] public bool                Active;
      [Tag(10)] public ContractType       Type;
      [Tag(11)] public TimeSpan           PitStartTime;
      [Tag(12)] public TimeSpan           PitStopTime;
      [Tag(13)] public TimeSpan           StartTime;
      [Tag(14)] public TimeSpan           StopTime;
      [Tag(15)] public TimeSpan           DayClose;
      [Tag(18)] public int                Kind;
      [Tag(19)] public double             TickSize;
      [Tag(20)] public int                ExchangeID;
      [Tag(21)] public string             Symbol;
      [Tag(22)] public int                CurrencyID;
      [Tag(23)] public double             ContractSize;
      [Tag(24)] public string             ParentSymbol;
      [Tag(25)] public string             ExchangeName;
      [Tag(26)] public string             CurrencyName;
      [Tag(27)] public int                FrontExpirationMonth;
      [Tag(28)] public bool               HasActiveContracts;
      [Tag(29)] public List<BaseContractExtendedParameter> ExtParams;
      [Tag(30)] public ContinuousContractRule ContinuousContractRule;
      [Tag(31)] public string             Months;
      [Tag(32)] public DateTime           Timestamp;
      [Tag(33)] public double             StrikeDisplayFactor;
      /// <summary>
      /// This is the only mandatory tag here, and it defaults to true, so a new instance counts as
      /// tradable until the field is set otherwise.
      /// </summary>
      [MandatoryTag(34)]
      public bool IsTradable = true;

      /// <summary>
      /// Has no Tag, so it is not one of the tagged serialized fields.
      /// </summary>
      public Contract                     FirstContract;

      /// <summary>
      /// The entity key is the provider name, not Name or an ID.
      /// </summary>
      public override string              Key {
         get { return ProviderName; }
      }

      public override string ToString() {
         return string.Format("{0} {1}/{2} {3}", ProviderName, Name, PitName, Description);
      }
      public ContractKind ContractKind {
         // Example: Kind 0x00030002 gives ContractKind 2 here and CompoundType 3.
         get { return (ContractKind)(Kind & 0x0000ffff); }
         // Replaces the low 16 bits and keeps bits 16 to 30 of the upper half.
         set { Kind = (Kind & 0x7fff0000) | ((int) value & 0x0000ffff); }
      }
      public CompoundType CompoundType {
         get { return (CompoundType)(Kind >> 16); }
         // Keeps the low 16 bits (the ContractKind) and puts the new value above them.
         set { Kind = (Kind & 0x0000ffff) | ((int)value << 16); }
      }

      public bool IsActiveAndTradable { get { return Active && IsTradable; } }

      public int DefaultID {
         get {
            if (ContractKind == ContractKind.ForexForward)
               return -3;
            return ContractKind == ContractKind.Option ? 0 : -1;
         }
      }

      public static DateTime              GetBusinessDay(DateTime timestamp, TimeSpan closingTime, TimeSpan closingShift) {
         // After close plus shift, the timestamp belongs to the next day. Example: closing 16:00,
         // shift 1h, Saturday 17:30 is past 17:00, so the date becomes Sunday, and the line below
         // moves it to Monday.
         var date = timestamp.Date + TimeSpan.FromDays(timestamp > timestamp.Date + closingTime + closingShift ? 1 : 0);
         return date.DayOfWeek == DayOfWeek.Sunday ? date.AddDays(1) : date;
      }

      public BaseContract                      Clone() {
         // Shallow copy: ExtParams, ContinuousContractRule and FirstContract are shared with the
         // original.
         return (BaseContract)MemberwiseClone();
      }
   }
}
