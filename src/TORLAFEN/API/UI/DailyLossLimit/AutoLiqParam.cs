/*
 * Sweeps one numeric field of a TotalBalance through the values Start, Start+Step, … up to End.
 * The column constructor binds to the column's double field, or to its int field if there is no
 * double field. Init must run first: it attaches the balance, sets Value to Start and returns how
 * many values the sweep has. Each DoStep then moves to the next value and reports when the sweep
 * wraps back to Start.
 */
using System;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI.DailyLossLimit
{
	public class AutoLiqParam : IComparable<AutoLiqParam>
    {
        private readonly Field<TotalBalance, double> Field;
        private readonly Field<TotalBalance, int> FieldInt;
        private readonly IColumn<TotalBalance> Column;
        private TotalBalance _balance;

        [XmlSerializable]
        public string Name;
        [XmlSerializable]
        public double Start;
        [XmlSerializable]
        public double End;
        [XmlSerializable]
        public double Step;
        [XmlSerializable]
        public bool Enabled;
        
        /// <summary>
        /// Reads and writes go through whichever field was bound. Writing to an int field truncates
        /// the value. With neither field bound, reads give 0 and writes do nothing.
        /// </summary>
        public double Value
        {
            get
            {
                if (Field != null)
                    return Field.Get(_balance);
                if (FieldInt != null)
                    return FieldInt.Get(_balance);
                return 0;
            }
            set
            {
                if (Field != null)
                    Field.Set(_balance, value);
                if (FieldInt != null)
                    FieldInt.Set(_balance, (int)value);
            }
        }

        public AutoLiqParam()
        {
        }

        public AutoLiqParam(IColumn<TotalBalance> column)
        {
            Column = column;
            Name = column.FullTitle;
            Field = column.GetField<double>();
            if (Field == null)
            {
                FieldInt = column.GetField<int>();
                if (FieldInt == null)
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Example: Start 0, End 100, Step 30 gives trunc(3.33)+1 = 4 values (0, 30, 60, 90). An
        /// End on the wrong side of Start can give 0 or a negative count.
        /// </summary>
        public int Init(TotalBalance balance)
        {
            _balance = balance;
            Value = Start;
            if (Step == 0)
                return 1;
            return (int)Math.Truncate((End - Start) / Step) + 1;
        }

        public bool DoStep()
        {
            if (Step == 0)
            {
                // A zero step gives a single value, so the parameter wraps on every step.
                Value = Start;
                return true;
            }
            Value += Step;
            // Equal signs mean Value has moved past End. Example: 90+30 = 120, and sign(120-0) =
            // sign(120-100) = +1, so it resets to 0 and returns true. A value exactly at End gives
            // sign 0 and is kept.
            if (Math.Sign(Value - Start) == Math.Sign(Value - End))
            {
                Value = Start;
                return true;
            }
            return false;
        }

        #region IComparable<AutoLiqParam> Members

        public int CompareTo(AutoLiqParam other)
        {
            return Name.CompareTo(other.Name);
        }

        #endregion
    }
}
