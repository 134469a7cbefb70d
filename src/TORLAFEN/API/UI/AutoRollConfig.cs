/*
 * Matches a contract to a user-configured roll rule and finds the contract it should roll into.
 * AutoRollConfig.Find picks the first AutoRoll whose source month equals the contract's month and
 * whose symbol list holds the contract's base symbol or that of its paired contract.
 * FindRollContract then builds the target symbol from the base symbol, the rule's roll month and a
 * one-digit year, and looks it up in the global contract table. AutoRoll holds one rule, and its
 * constructor defaults to rolling from the current month's code to the next month's code.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
public class AutoRollConfig
{
  [XmlSerializable]
  public List<AutoRoll>  List=new List<AutoRoll>();

  /// <summary>
  /// Rules are scanned in list order, so the first matching rule wins. A rule that names only the
  /// pit or only the electronic symbol still matches the other through the paired contract.
  /// </summary>
  public AutoRoll Find(Contract contract)
  {
    foreach (var auto in List)
    {
      if (auto.SourceMonth == contract.MonthChar)
      {
        
        if (auto.Contracts.IndexOf(contract.BaseSymbol) > -1)
        {
          return auto;
        }
        else
        {
          var paired = contract.Type == ContractType.Electronic ? contract.PitContract : contract.ElectronicContract;
          if (auto.Contracts.IndexOf(paired.BaseSymbol) > -1)
          {
            return auto;
          }
        }
      }
    }
    return null;
  }

  internal Contract FindRollContract(Contract currContract)
  {
    var auto = Find(currContract);	  
    if (auto != null)
	  {
      int year = currContract.Year;
      // Month letters in the code string run in ascending character order, so comparing them
      // compares months; rolling Z into F (or a month into itself) moves to the next year, e.g.
      // year digit 9 becomes 0.
      if (auto.SourceMonth >= auto.RollMonth) // move from U to Z in 09
      {
        year = (year + 1) % 10;
      }
      return TORLAFENClient.Global.Contracts[currContract.BaseSymbol + auto.RollMonth.ToString() + year.ToString()];
	  }
	  return null;
  }
}

[XmlSerializable]
public class AutoRoll : IComparable
{
  public char RollMonth;
  public char SourceMonth;
  public List<string> Contracts=new List<string>();
  public DateTime FinalWarningDate=DateTime.MinValue;
  public DateTime RollDate = DateTime.MinValue;
  public DateTime WarningDate=DateTime.MinValue;
  public AutoRoll()
  {
    // Month codes come from a twelve-letter string indexed by month; in December, Month 12 gives
    // index 11 for the source and 12 % 12 = 0 for the roll month, wrapping to the first letter.
    SourceMonth = "FGHJKMNQUVXZ"[DateTime.Today.Month-1];
    RollMonth = "FGHJKMNQUVXZ"[DateTime.Today.Month % 12];
  }

  public string ContractsStr
  {
    get
    {
      string str = string.Empty;
      foreach (string c in Contracts)
      {
        if (!string.IsNullOrEmpty(str))
          str += ", ";
        str += c;
      }
      return str;
    }
  }

  #region IComparable Members

  /// <summary>
  /// Ordering follows the sign of the difference of the two hash codes; any object that is not an
  /// AutoRoll sorts before this one (result 1).
  /// </summary>
  public int CompareTo(object obj)
  {
    AutoRoll a = obj as AutoRoll;
    if (a != null)
    {
			int me = GetHashCode();
			int he = a.GetHashCode();
			int res = me - he;
			return Math.Sign(res);
    }
    return 1;
  }

  #endregion

  /// <summary>
  /// Looks up the source-month contract for this year's and next year's digit; if both exist the
  /// one expiring first is returned, otherwise whichever exists, or null.
  /// </summary>
  public  Contract Find(string symbol)
  {
    Contract c=TORLAFENClient.Global.Contracts[symbol + SourceMonth.ToString() + (DateTime.Today.Year % 10).ToString()];
    Contract c1 = TORLAFENClient.Global.Contracts[symbol + SourceMonth.ToString() + ((DateTime.Today.Year + 1) % 10).ToString()];
    
    return c == null ? c1 : c1 == null ? c : c.ExpirationDate < c1.ExpirationDate ? c : c1;
  }

}
}
