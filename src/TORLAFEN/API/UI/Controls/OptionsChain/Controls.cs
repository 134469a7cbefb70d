/*
 * Windows Forms combo boxes for an option chain view: chain type, strike range, expiration filter
 * and chain builder. LoadDates turns each ExpDateTime into an exact-date DateRangeFilter and
 * appends one "All" range filter. A caller passes an ExpDateTime to the selected filter's Test to
 * decide whether it matches. ExpDateTime copies a contract's expiration date, expiration type and
 * base symbol, builds the caption shown in the list, and sorts by date, then symbol, then type.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Controls;

using System.Windows.Forms;
using TORLAFEN;

namespace TORLAFEN.API.UI.Controls.OptionsChain
{
    public class OptionChainTypeCombo : EnumExtCombo<OptionChainType>
    {
        public OptionChainTypeCombo()
            : base(new EnumFormatter<OptionChainType>())
        {
            // This default is only applied in OnCreateControl, so a caller can change InitialValue
            // after construction, but only before the control is created.
            InitialValue = OptionChainType.CallsPuts;
        }

        public OptionChainType InitialValue { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // This runs after base creation so that it overrides whatever selection the base class
            // set up.
            SelectedValue = InitialValue;
        }
    }


    public class OptionChainRangeCombo : EnumExtCombo<OptionChainRange>
    {
        public OptionChainRangeCombo()
            : base(new EnumFormatter<OptionChainRange>())
        {
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Every range combo starts on Near when created; there is no property to choose
            // another start value.
            SelectedValue = OptionChainRange.Near;
        }
    }

    public class OptionChainExpirationCombo : ExtCombo<OptionChainExpirationCombo.DateRangeFilter>
    {
        public OptionChainExpirationCombo()
        {
            // DropDownList stops free text, so SelectedValue always comes from the loaded filters.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public void LoadDates(IEnumerable<ExpDateTime> availableDates)
        {
            List<DateRangeFilter> source = new List<DateRangeFilter>();
            // The bounds are seeded with opposite extremes so the first date replaces both. With
            // no dates, the minimum stays at MaxValue, which makes the "All" range empty.
            System.DateTime minExpirationDate = System.DateTime.MaxValue;
            System.DateTime maxExpirationDate = System.DateTime.MinValue;

            foreach (var d in availableDates)
            {
                maxExpirationDate = d.Time > maxExpirationDate ? d.Time : maxExpirationDate;
                minExpirationDate = d.Time < minExpirationDate ? d.Time : minExpirationDate;

                source.Add(new DateRangeFilter(d));
            }

            System.DateTime leaps = DateTime.Now.AddYears(1);
            // "All" is added last and spans from the earliest loaded date to one year from now. A
            // date further out fails its Test.
            source.Add(new DateRangeFilter(
                            minExpirationDate,
                            leaps,
                                               "All"));

            Load(source);
        }

        public const string All = "All";
        public const string Leaps = "LEAPS";
        public const string AllLeaps = "All+LEAPS";

        public DateRangeFilter First
        {
            // With nothing loaded, this returns the default struct: both bounds are
            // DateTime.MinValue and type and symbol checks are off.
            get { return m_Values.Count > 0 ? m_Values[0] : DateRangeFilter.Empty; }
        }

        public struct DateRangeFilter
        {
            public static DateRangeFilter Empty;

            public DateRangeFilter(ExpDateTime expDateTime)
            {
                // Setting min equal to max means only this exact Time passes Test.
                _min = _max = expDateTime.Time;
                _expirationType = expDateTime.ExpirationType;
                _caption = expDateTime.ToString();
                _baseOption = expDateTime.BaseSymbol;
                _useExpTypeAndBaseOption = true;
            }

            /// <summary>
            /// Range filters ignore expiration type and base symbol, so any contract dated within
            /// [min, max] passes.
            /// </summary>
            public DateRangeFilter(System.DateTime min, System.DateTime max, string caption)
            {
                _min = min;
                _max = max;
                _caption = caption;
                _useExpTypeAndBaseOption = false;
                _expirationType = ExpirationType.UNDEFINED;
                _baseOption = null;
            }

            #region Fields

            private readonly System.DateTime _min;
            private readonly System.DateTime _max;
            private readonly string _caption;
            private readonly ExpirationType _expirationType;
            private readonly string _baseOption;
            private readonly bool _useExpTypeAndBaseOption;

            #endregion

            public bool Test(ExpDateTime item)
            {
                // Both bounds are inclusive.
                bool dateInRange = item.Time >= _min && item.Time <= _max;

                if(!_useExpTypeAndBaseOption)
                {
                    return dateInRange;
                }

                // For example, a filter built from a weekly expiry on a given day rejects a
                // quarterly contract dated that same day.
                return dateInRange && item.ExpirationType == _expirationType && item.BaseSymbol == _baseOption;
            }

            public override string ToString()
            {
                return _caption;
            }

        }
    }

    public partial class OptionChainShowByCombo : ExtCombo<IOptionChainBuilder>
    {
        public MyFunc<API.Contract, ExpDateTime> ExpirationDateCreator;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!DesignMode)
            {
                FillItems();
                // Index 0 is selected only at run time, after FillItems, so the designer never
                // triggers item loading.
                SelectedIndex = 0;
            }
        }

    }

    public struct ExpDateTime : IComparable<ExpDateTime>
    {
        /// <summary>
        /// The call to this() is needed so that the struct's auto-properties can be assigned in the
        /// constructor.
        /// </summary>
        public ExpDateTime(Contract optionContract, bool useBase) : this()
        {
            _useBase = useBase;

            Time = optionContract.ExpirationDate;
            ExpirationType = optionContract.ExpirationType;
            BaseSymbol = optionContract.BaseSymbol;
        }

        private readonly bool _useBase;

        public string BaseSymbol { get; private set; }
        public System.DateTime Time { get; private set; }
        public ExpirationType ExpirationType { get; private set; }

        public override string ToString()
        {
            string date = Time.ToString("MMM dd, yyyy");

            if (ExpirationType == ExpirationType.UNDEFINED)
            {
                // With useBase false, the symbol is left out of the caption.
                return _useBase ? string.Format("{0} {1}", BaseSymbol, date) : date;
            }

            return _useBase ? string.Format("{0} {1} {2}", BaseSymbol, ShortFor(ExpirationType), date) : string.Format("{0} {1}", ShortFor(ExpirationType), date);
        }

        private string ShortFor(ExpirationType type)
        {
            switch (type)
            {
                case ExpirationType.QUARTERLY:
                    // The quarter comes from the month: for month 8, (8 - 1) / 3 + 1 gives Q3.
                    return "Q" + ((Time.Month - 1) / 3 + 1);
                case ExpirationType.WEEKLY_1:
                    return "WK1";
                case ExpirationType.WEEKLY_2:
                    return "WK2";
                case ExpirationType.WEEKLY_3:
                    return "WK3";
                case ExpirationType.WEEKLY_4:
                    return "WK4";
                case ExpirationType.WEEKLY_5:
                    return "WK5";
                default:
                    // Expiration types without a short form show their enum name.
                    return type.ToString();
            }
        }
        public int CompareTo(ExpDateTime other)
        {
            int res = Time.CompareTo(other.Time);
            if(res==0)
            {
                // Same-dated items are ordered by symbol, using the string's culture-sensitive
                // CompareTo, and only then by type.
                res = BaseSymbol.CompareTo(other.BaseSymbol);
            }
            if(res==0)
            {
                res = ExpirationType.CompareTo(other.ExpirationType);
            }
            return res;
        }
    }
}
