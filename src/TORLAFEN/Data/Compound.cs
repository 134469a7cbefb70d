/*
 * Describes a multi-leg compound instrument: its compound type, tagged legs and base contract.
 * ComposeContractName builds a display name from leg declarations in two passes. The first pass
 * finds whether all legs share one month-year, whether every quantity is ±1, whether every
 * quantity is positive, and whether any leg is equity or forex. The second pass writes each leg
 * and uses those flags to leave out repeated parts. CompoundLeg derives its side from the sign of
 * Quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   public class Compound
   {
      [Tag(1)] public int ID;
      [Tag(10)] public CompoundType CompoundType;
      [Tag(11)] public List<CompoundLeg> Legs;
      [Tag(12)] public int BaseContractID;
      [Tag(13)] public string CQGSymbol; 

      public struct CommonLegDeclaration
      {
         public int Quantity;
         public DateTime ExpirationDate;
         public bool IsOption;
         public bool IsFuture;
         public bool IsEquity;
         public bool IsForex;
         public string MonthYear;
         public string Suffix;
      }

      public string ComposeContractName(string baseSymbol, DateTime expirationDate,
         List<CommonLegDeclaration> legs) {
         bool sameMonthYear = true;
         bool allQuantitiesOne = true;
         bool allPositive = true;
         string monthYear = string.Empty;

         DateTime expDate = expirationDate;
         bool hasEquity = false;
         bool hasForex = false;

         foreach (CommonLegDeclaration leg in legs) {
            CommonLegDeclaration optionLeg = leg;
            if (optionLeg.ExpirationDate < expDate || expDate == DateTime.MinValue) {
               expDate = optionLeg.ExpirationDate;
            }

            int qty = leg.Quantity;
            if (!string.IsNullOrEmpty(optionLeg.MonthYear)) {
               // The first non-empty month-year sets the reference. Legs without a month-year do
               // not affect sameMonthYear.
               if (monthYear == string.Empty)
                  monthYear = optionLeg.MonthYear;
               sameMonthYear &= (optionLeg.MonthYear == monthYear);
            }
            if (optionLeg.IsEquity)
               hasEquity = true;
            if (optionLeg.IsForex)
               hasForex = true;

            allQuantitiesOne &= (Math.Abs(qty) == 1);
            allPositive &= qty > 0;
         }


         // Keeps the base symbol up to its first space, e.g. "ES Z4" becomes "ES". A space at
         // index 0 leaves the symbol whole.
         var sBase = (baseSymbol.IndexOf(' ') > 0) ? baseSymbol.Remove(baseSymbol.IndexOf(' ')) : baseSymbol;
         var sb = new StringBuilder();
         sb.Append(sBase);
         // A shared month-year is written once after the base symbol instead of once per leg.
         if (sameMonthYear) {
            if (hasEquity)
               sb.Append(" ");
            sb.Append(monthYear);
         }

         // Forex names get only a space; other names get the compound type abbreviation between
         // spaces.
         if (hasForex)
            sb.Append(" ");
         else
            sb.AppendFormat(" {0} ", Tools.MakeAbbrev(CompoundType.ToString()));

         var j = 0;
         foreach (CommonLegDeclaration item in legs) {
            CommonLegDeclaration optionLeg = item;
            int quantity = item.Quantity;
            // Signs appear only when some quantity is zero or negative, and zero is written as
            // "-". Example: legs +1 Z4 and -1 H5 give "ES <abbrev> +Z4,-H5".
            if (!allPositive)
               sb.Append(quantity > 0 ? "+" : "-");
            if (!allQuantitiesOne)
               sb.Append(Math.Abs(quantity).ToString());
            
            if (!string.IsNullOrEmpty(optionLeg.MonthYear)) {
               // Separates the written quantity from the month-year or suffix.
               if (!allQuantitiesOne)
                  sb.Append(" ");
               if (!sameMonthYear) {
                  sb.Append(optionLeg.MonthYear);
                  if (optionLeg.IsEquity)
                     sb.Append(" ");
               }
               sb.Append(optionLeg.Suffix);
            }


            // Puts commas between legs, with none after the last.
            if (++j < legs.Count)
               sb.Append(",");
         }

         return sb.ToString();
      }
   }
   
    public class CompoundLeg
   {
      [Tag(1)] public int ContractID;
      [Tag(2)] public int Quantity;
      [Tag(3)] public string ContractSymbol;
      /// <summary>
      /// CompoundID and LegNo have no Tag, so they are not serialized.
      /// </summary>
      public int CompoundID;
      public int LegNo;

      [Tag(5)] public double Weight;

      public OrderSide     Side {
         // A zero quantity counts as Sell.
         get { return Quantity <= 0 ? OrderSide.Sell : OrderSide.Buy; }
      }
   }
}
