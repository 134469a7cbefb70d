/*
 * A route entity that lists the contract kinds it handles. ParseKinds turns the text in Kinds into
 * the ContractKinds list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class Route : NamedEntity
   {
      [Tag(100)] public List<ContractKind> ContractKinds;
      [Tag(101)] public int ProviderID;
      public string Kinds;

      public void ParseKinds() {
         ContractKinds = new List<ContractKind>();
         // Splits on comma, space or semicolon. Empty pieces between adjacent separators also go
         // to Parse.
         foreach (string kind in Kinds.Split(',', ' ', ';')) {
            try {
               ContractKinds.Add(Enum<ContractKind>.Parse(kind));
            } catch {
               Log.WriteLine(Severity.Err, "Wrong contract kind in route: {0} {1}", Name, kind);
            }
         }

         // Kinds is cleared, so a second call needs Kinds set again; Split on null would throw.
         Kinds = null;
      }
   }
}
