/*
 * Holds the contract list preferences, stored as XML attributes, and applies them. Filter yields
 * the contracts that match the kind flags, the exchange and the contract type. GetGroupName
 * returns a group label chosen by GroupBy, and Compare and Format give the sort and display
 * delegates chosen by OrderBy. Setting OrderBy replaces both delegates together through
 * UpdateOrderBy, so they stay paired; until it is set, symbol ordering applies. TypeItem wraps a
 * contract type number for display, where -1 means all types.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// This class retains the contract list preferences
    /// </summary>
    [XmlSerializable()]
    public class PrefContractConfig
    {
        public List<TORLAFEN.UI.View.ColumnState> ColumnStates = new List<TORLAFEN.UI.View.ColumnState>();
        [XmlAttribute]
        public bool Options = false;
        [XmlAttribute]
        public bool Futures = true;
        [XmlAttribute]
        public bool Compounds = false;
        [XmlAttribute]
        public string Exchange = "All";
        [XmlAttribute]
        public int ContractType = -1;
        [XmlAttribute]
        public GroupByType GroupBy;
        private OrderByType m_OrderBy;
        [XmlAttribute]
        public OrderByType OrderBy
        {
         get {return m_OrderBy;}
         set
         {
            m_OrderBy = value;
            // Must follow the assignment, because UpdateOrderBy switches on the OrderBy getter,
            // which reads m_OrderBy.
            UpdateOrderBy();
         }
        }
        private Comparison<BaseContract> m_Compare = new Comparison<BaseContract>(PrefContractConfig.SymbolCompare);
        private Converter<BaseContract, string> m_Format = new Converter<BaseContract, string>(PrefContractConfig.SymbolFormat);

        public static int SymbolCompare(BaseContract left, BaseContract right)
        {
        return left.Symbol.CompareTo(right.Symbol);
        }

        public static int DescriptionCompare(BaseContract left, BaseContract right)
        {
        return left.Name.CompareTo(right.Name);
        }

        public static int TypeCompare(BaseContract left, BaseContract right)
        {
            int val = left.ContractKind.CompareTo(right.ContractKind);
            // Contracts of the same kind fall back to symbol order, so two futures sort by their
            // symbols.
            if (val==0) val = left.Symbol.CompareTo(right.Symbol);
            return val;
        }

        public IEnumerable<BaseContract> Filter(IEnumerable<BaseContract> list)
        {
            foreach (BaseContract bc in list)
           {
                // A compound passes only when Compounds is on and one of these holds: only Futures
                // is on and it has only future legs, only Options is on and it has option legs, or
                // Futures equals Options. For example, with Futures on, Options off and Compounds
                // on, a compound with an option leg is dropped. The exchange and type tests must
                // also pass.
                if ( ((Futures && bc.IsFuture) ||
                    (Options && bc.IsOption) ||
                    (Compounds && bc.IsCompound && ((Futures && !Options && bc.HasOnlyFutureLegs) ||
                                                    (!Futures && Options && bc.HasOptionLegs) ||
                                                     Futures == Options)
                    )) &&
                    (Exchange == "All" || Exchange == bc.Exchange.Name) &&
                    (ContractType == -1 || ContractType == (int)bc.Type))
                    yield return bc;
           }
        }

        public string GetGroupName(BaseContract bc)
        {
            switch (GroupBy)
            {
                case GroupByType.Group:
                    return bc.ContractGroup.Name;
                case GroupByType.Exchange:
                    return bc.Exchange.Name;
                case GroupByType.Type:
                    // Order matters here: IsFuture is tested first, and a compound with option
                    // legs is labelled "Option Strategy" before the only-future-legs test is
                    // reached.
                    if (bc.IsFuture)
                        return "Future";
                    else if (bc.IsOption)
                        return "Option";
                    else if (bc.IsCompound && bc.HasOptionLegs)
                        return "Option Strategy";
                    else if (bc.IsCompound && bc.HasOnlyFutureLegs)
                        return "Future Strategy";
                    else if (bc.IsCompound)
                        return "Stragegy";
                    else
                        return "Unknown";
                case GroupByType.Strategy:
                    // Compounds are grouped by their expanded CompoundType name, options go under
                    // "<Outright>", and everything else goes under "<Future>".
                    if (bc.IsCompound)
                        return Tools.ExpandCamelCasing(bc.CompoundType.ToString());
                    else if (bc.IsOption)
                        return "<Outright>";
                    else
                        return "<Future>";
                // Any GroupBy value not listed puts every contract in one group.
                default:
                    return "Contracts";
            }
        }

        public Comparison<BaseContract> Compare { get { return m_Compare; } }
        public Converter<BaseContract,string> Format { get { return m_Format; } }

        private void UpdateOrderBy()
        {
            switch (OrderBy)
            {
                case OrderByType.Description:
                {
                    m_Compare = new Comparison<BaseContract>(PrefContractConfig.DescriptionCompare);
                    m_Format = new Converter<BaseContract,string>(PrefContractConfig.DescriptionFormat);
                    break;
                }
                case OrderByType.Type:
                {
                    m_Compare = new Comparison<BaseContract>(PrefContractConfig.TypeCompare);
                    m_Format=new Converter<BaseContract,string>(PrefContractConfig.TypeFormat);
                    break;

                }
                case OrderByType.Symbol:
                // Symbol and any unlisted OrderBy value both use the symbol delegates.
                default:
                {
                    m_Compare = new Comparison<BaseContract>(PrefContractConfig.SymbolCompare);
                    m_Format=new Converter<BaseContract,string>(PrefContractConfig.SymbolFormat);
                    break;
                }
            }
        }

        private static string DescriptionFormat(BaseContract bc)
        {
            // Puts the name first: symbol "ABC" with name "Alpha" gives "Alpha - ABC".
            return string.Format("{1} - {0}",bc.Symbol,bc.Name);
        }

        private static string SymbolFormat(BaseContract bc)
        {
            return string.Format("{0} - {1}",bc.Symbol,bc.Name);
        }

        private static string TypeFormat(BaseContract bc)
        {
            // Adds the GetTypeStr prefix, e.g. "Opt ABC - Alpha" for an option.
            return string.Format("{2} {0} - {1}",bc.Symbol,bc.Name,GetTypeStr(bc));
        }
        public static string GetTypeStr(BaseContract bc)
        {
            // Compound is tested last, so a contract that is both option and compound gets "Str".
            string type = "Fut"; //default for futures
            if (bc.IsOption)
                type = "Opt";
            if (bc.IsCompound)
                type = "Str";
            return type;
        }
    }

    internal struct TypeItem
    {
        public int value;
        public TypeItem(int n) { value = n; }
        
        public override string ToString()
        {
            // -1 matches the ContractType value that means no filter in PrefContractConfig; other
            // values show the TORLAFEN.Data.ContractType name.
            if (value==-1) return "All";
            return ((TORLAFEN.Data.ContractType)value).ToString();
        }
    }
}
