/*
 * Integer greatest common divisor by Euclid's algorithm, plus double helpers that round values to
 * a tick grid or compare them within a tolerance. RoundFillPrice divides by the tick size, rounds
 * with Ceiling or Floor, then multiplies back.
 */
namespace TORLAFEN
{
    using System;

    public static class MathExt
    {
        /// <summary>
        /// 求出两个数的最大公约数
        /// 采用辗转相除法，又名欧几里德算法
        /// </summary>
        public static int GCD(int a, int b)
        {
            // The shortcut also makes GCD(0, 0) return 0.
            if (a == b) return a;

            int r = 0;
            if (a < b)
            {
                int temp = a;
                a = b;
                b = temp;
            }

            // With b == 0 after the swap (only one input zero), the other value is the
            // greatest common divisor.
            if (b == 0) return a;

            // Example GCD(12, 18): the swap gives a=18, b=12. Then r=6 gives a=12, b=6, and r=0
            // gives a=6, b=0, so the result is 6.
            do
            {
                r = a % b;
                a = b;
                b = r;
            }
            while (r > 0);

            return a;
        }

        /// <summary>
        /// 求出多个数的最大公约数
        /// 依次采用GCD
        /// </summary>
        /// <param name="values">多个值</param>
        public static int GCD(params int[] values)
        {
            // An empty array throws IndexOutOfRangeException. A single value is returned
            // unchanged.
            int v = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                v = MathExt.GCD(v, values[i]);
            }
            return v;
        }

        // round fillPrice according to tick size - round fillPrice up/down to next tick size
        public static double RoundFillPrice(double fillPrice, double tickSize, bool buy)
        {
            // Works in tick units. Example: 10.03 with tick 0.05 is 200.6 ticks, which a buy
            // rounds up to 201 (10.05) and a sell rounds down to 200 (10.00).
            fillPrice /= tickSize;

            if (buy)
                fillPrice = Ceiling(fillPrice, 5e-08);
            else
                fillPrice = Floor(fillPrice, 5e-08);

            fillPrice *= tickSize;
            return fillPrice;
        }

        /// <summary>
        /// A value within precision above an integer stays at that integer. Example: 3.00000002
        /// gives 3, not 4, so float noise doesn't add a tick.
        /// </summary>
        public static double Ceiling(double value, double precision)
        {
            var fl = Math.Floor(value);
            if (value - fl < precision)
                return fl;

            return Math.Ceiling(value);
        }

        /// <summary>
        /// Mirror of Ceiling: 2.99999998 gives 3, not 2.
        /// </summary>
        public static double Floor(double value, double precision)
        {
            var cl = Math.Ceiling(value);
            if (cl - value < precision)
                return cl;

            return Math.Floor(value);
        }

        /// <summary>
        /// Values within precision of each other count as equal, so neither is less.
        /// </summary>
        public static bool LessDouble(double a, double b, double precision)
        {
            if (Math.Abs(a - b) < precision)
                return false;

            return a < b;
        }

        public static bool EqualDouble(double a, double b, double precision)
        {
            return Math.Abs(a - b) < precision;
        }
    }
}
