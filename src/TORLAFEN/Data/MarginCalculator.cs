using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Margin of hypothetical positions and orders of an account: the request fills the inputs,
   /// the answer with the same RequestID fills the results.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class MarginCalculator
   {
      [Tag(1)] public int RequestID;
      [Tag(2)] public int AccountID;
      [Tag(3)] public List<HypoPosition> Positions;
      [Tag(4)] public List<HypoOrder> Orders;

      [Tag(10)] public double InitialMarginRequirements;
      [Tag(11)] public double MaintenanceMarginRequirements;
      [Tag(12)] public double NetOptionValue;
      [Tag(13)] public double PreTradeCashRequirements;
      [Tag(14)] public double RiskValue;

      [EditorBrowsable(EditorBrowsableState.Never)]
      public class HypoPosition
      {
         [Tag(1)] public int ContractID;
         [Tag(2)] public int MinHypoNet;
         [Tag(3)] public int MaxHypoNet;
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public class HypoOrder
      {
         [Tag(1)] public int ContractID;
         [Tag(2)] public OrderSide Side;
         [Tag(3)] public int Qty;
      }
   }
}
