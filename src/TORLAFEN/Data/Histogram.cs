using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Volume at price: Volumes[i] was traded at Prices[i].
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class Histogram
   {
      [Tag(1)] public List<double> Prices;
      [Tag(2)] public List<int> Volumes;
   }
}
