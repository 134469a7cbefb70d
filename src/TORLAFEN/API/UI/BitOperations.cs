/*
 * Copies the low bits of an int into a BitArray and reads them back, with index i of the array
 * holding bit i of the value.
 */
using System;
using System.Collections;

namespace TORLAFEN.API.UI
{
    public class BitOperations
    {
        public static void SetIntToBitArray(BitArray t, int value)
        {
            // Only as many bits as the array holds are written; for example, 5 on a four-bit array
            // gives true, false, true, false.
            for (byte i = 0; i < t.Count; i++)
            {
                t[i] = (value >> i & 1) == 1;
            }
        }

        public static Int32 GetIntFromBitArray(BitArray t)
        {
            int value = 0;
            for (byte i = 0; i < t.Count; i++)
            {
                value |= t[i] ? (1 << i) : 0;
            }
            return value;
        }
    }
}
