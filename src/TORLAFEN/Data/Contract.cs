/*
 * Represents one contract, such as a future, option, spread or forex forward, with tagged
 * serialized fields and its display forms. ToString asks an IFormatProvider for the ContractInfo
 * type that matches the kind, and uses Symbol when none is found. ExpirationMonth keeps the month
 * in its last two digits and the year above them, and the month codes are built from it. A forex
 * forward stores its Tenor as days after a fixed base date in ExpirationDate. The static cache
 * methods index a contract under its parent key and under either its CQG symbol or its Symbol,
 * chosen by Cache.CQGSymbolCaching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class Contract: NameChildEntity, IFormattable
   {
      [Tag(2)] public string              Symbol;
      [Tag(3)] public string              BaseSymbol;
      [Tag(4)] public int                 CurrencyID;
      [Tag(6)] public double              TickSize;
      [Tag(7)] public double              ContractSize;
      [Tag(8)] public DateTime            ExpirationDate;
      [Tag(9)] public int                 ExpirationMonth;
      [Tag(10)] public int                 ParentID;
      [Tag(11)] public ContractKind        ContractKind;
      [Tag(12)] public double              Strike;
      [Tag(13)] public bool                Put;
      [Tag(14)] public bool                European;
      [Tag(16)] public Compound            Compound;
      [Tag(17)] public int                 BaseContractID;
      [Tag(18)] public string              EleSymbol;
      [Tag(19)] public string              PitSymbol;
      [Tag(20)] public string              ParentSymbol;
      [Tag(22)] public string              CurrencyName;
      [Tag(23)] public int                 FirstChildOptionsID;
      [Tag(24)] public ExpirationType      ExpirationType;
      [Tag(25)] public EquityOptionsType   EquityOptionsType;
      [Tag(26)] public bool                Deleted;
      [Tag(27)] public DateTime            ExpirationTime;
      [Tag(28)] public double              Initial;
      [Tag(29)] public double              Maintenance;
      [Tag(30)] public string              CQGSymbol;
      [Tag(31)] public DateTime            Timestamp;
      [Tag(32)] public int                 FeedID;

      /// <summary>
      /// Has no Tag, so it is set locally. IsAvailable needs it true and Deleted false.
      /// </summary>
      public bool                          IsValid;

      public bool IsAvailable {
         get { return IsValid && !Deleted; }
      }

      public override string ToString() {
         return ToString(null);
      }

      public string ToString(string format, IFormatProvider formatProvider) {
         return ToString(formatProvider);
      }

      public string ToString(IFormatProvider formatProvider) {
         // Kinds other than future, option and the three spread kinds get no format type.
         var formatType = GetSymbolTypeFormatProvider();
         // When no provider is given or no ContractInfo comes back, the plain Symbol is used.
         return ToStringInternal(formatType, formatProvider) ?? Symbol;
      }
      
      private string ToStringInternal(Type formatType, IFormatProvider formatProvider) {
         // A format object of any type other than ContractInfo is treated as none.
         var info = formatProvider != null ? formatProvider.GetFormat(formatType) as ContractInfo : null;
         return info?.ContractToString(this);
      }

      private Type GetSymbolTypeFormatProvider() {
         switch (ContractKind) {
            case ContractKind.Future:
               return typeof(FuturesContractInfo);
            case ContractKind.Option:
               return typeof(OptionsContractInfo);
            case ContractKind.CalendarSpread:
            case ContractKind.TimeSpread:
            case ContractKind.BoxSpread:
               return typeof(CompoundContractInfo);
         }
         return null;
      }

      /// <summary>
      /// Forex forward tenors are encoded as a number of days after this date.
      /// </summary>
      static DateTime                      TenorBaseExpirationDate = new DateTime(2100, 1, 1);
      /// <summary>
      /// Month codes for January to December, indexed by month minus one.
      /// </summary>
      public const string                  Months = "FGHJKMNQUVXZ";

      public string                        MonthYear {
         get {
            return ContractKind == ContractKind.EquityOption ? GetEquityOptionsExpiration(ExpirationType, ExpirationMonth) : GetMonthYear(ExpirationMonth);
         }
      }
      
      public static Tenor                  GetTenorFromDate(DateTime dt) {
         // Only dates strictly after the base count. The day count must also be below the number
         // of Tenor values, so the base date itself and later unmatched days give Unknown.
         if (dt > TenorBaseExpirationDate) {
            var days = (dt - TenorBaseExpirationDate).Days;
            if (days < Enum<Tenor>.GetValues().Length)
               return (Tenor)days;
         }
         return Tenor.Unknown;
      }

      static DateTime                      GetDateFromTenor(Tenor tenor) {
         return TenorBaseExpirationDate.AddDays((int)tenor);
      }

      public Tenor                         Tenor {
         get {
            if (ContractKind == ContractKind.ForexForward) {
               return GetTenorFromDate(ExpirationDate);
            }
            return Tenor.Unknown;
         }
         set {
            // Only forex forwards accept a tenor; other kinds throw.
            if (ContractKind == ContractKind.ForexForward) {
               ExpirationDate = GetDateFromTenor(value);
            }
            else {
               throw new Exception("Cannot set tenor for " + ContractKind);
            }
         }
      }

      public static string                 GetEquityOptionsExpiration(ExpirationType ExpirationType, int ExpirationMonth) {
         // The month part (ExpirationMonth % 100) must be 1 to 12, or the index goes out of range.
         var month = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames[ExpirationMonth % 100 - 1].ToUpper();
         switch (ExpirationType) {
            case ExpirationType.WEEKLY_1:
            case ExpirationType.WEEKLY_2:
            case ExpirationType.WEEKLY_3:
            case ExpirationType.WEEKLY_4:
            case ExpirationType.WEEKLY_5:
               // Week number is counted from WEEKLY_1, e.g. WEEKLY_3 gives "WK3".
               return string.Format("{0}WK{1}", month, (int)ExpirationType - (int)ExpirationType.WEEKLY_1 + 1);
            case ExpirationType.QUARTERLY:
               // Example: 2412 gives quarter (12-1)/3+1 = 4, so "4Q24".
               return string.Format("{0}Q{1:d2}", (ExpirationMonth % 100 - 1) / 3 + 1, ExpirationMonth / 100);
            default:
               // Example: 2412 gives "DEC24".
               return string.Format("{0}{1:d2}", month, ExpirationMonth / 100);
         }
      }

      public static string                 GetMonthYear(int ExpirationMonth) {
         // Example: 2412 gives Months[11] plus 24 % 10, so "Z4". A zero value or zero month part
         // gives an empty string.
         return ExpirationMonth == 0 || ExpirationMonth % 100 == 0 ? string.Empty : Months[ExpirationMonth % 100 - 1].ToString() + (ExpirationMonth / 100 % 10);
      }

      public string                        YearMonth {
         get {
            // The reverse order of GetMonthYear: 2412 gives "4Z".
            return ExpirationMonth == 0 || ExpirationMonth % 100 == 0 ? string.Empty : (ExpirationMonth / 100 % 10).ToString() + Months[ExpirationMonth % 100 - 1];
         }
      }

      public string                        Suffix(BaseContract baseContract) {
         // Without a base contract the strike display factor is 1.
         return GetSuffix(ContractKind, Put, Strike, baseContract != null ? baseContract.StrikeDisplayFactor : 1d);
      }

      public static string                 GetSuffix(ContractKind contractKind, bool put, double strike, double displayFactor) {
         if (contractKind == ContractKind.Option) {
            var right = put ? "P" : "C";
            // A zero display factor is treated as 1.
            displayFactor = Tools.EqualDouble(displayFactor, 0d) ? 1d : displayFactor;
            // The strike is rounded to five decimals and then scaled. Example: a call with strike
            // 1.2345678 and factor 1 gives "C1.23457".
            var strikePrice = displayFactor * Math.Round(strike * 100000) / 100000;
            return string.Format("{0}{1}", right, strikePrice);
         }
         return string.Empty;
      }

      public override string               ParentKey {
         get { return BaseSymbol; }
      }

      public Contract                      Clone() {
         return (Contract)MemberwiseClone();
      }

      public new static void               CacheItem<T>(T item)  where T : Contract {
         // First indexes the contract through the base child-entity cache, then adds a symbol
         // index.
         ChildEntity<string>.CacheItem(item);
         // In CQG mode, a contract without a CQG symbol gets no symbol index.
         if (Cache.CQGSymbolCaching) {
            if (!string.IsNullOrEmpty(item.CQGSymbol))
               Cache.Put(item.CQGSymbol, item);
         } else {
            Cache.Put(item.Symbol, item);
         }
      }
      
      public new static void               DeleteItem<T>(T item)  where T : Contract {
         // Mirrors CacheItem, so removal hits the same key only if CQGSymbolCaching has not
         // changed since the contract was cached.
         ChildEntity<string>.DeleteItem(item);
         if (Cache.CQGSymbolCaching) {
            if (!string.IsNullOrEmpty(item.CQGSymbol))
               Cache<string, T>.Remove(item.CQGSymbol);
         } else {
            Cache<string, T>.Remove(item.Symbol);
         }
      }

      public new static void               CacheList<T>(IEnumerable<T> list) where T : Contract {
         // A null list caches nothing.
         if (list != null) {
            foreach (var item in list) {
               CacheItem(item);
            }
         }
      }
   }
}
