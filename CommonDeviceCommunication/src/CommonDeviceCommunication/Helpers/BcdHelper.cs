using System;

namespace CommonDeviceCommunication.Helpers
{
    /// <summary>
    /// Liczby jako BCD (dwie cyfry dziesiętne na bajt, od najstarszej), tak jak je wysyła AuthorizationPayOne (ZVT).
    /// </summary>
    public static class BcdHelper
    {
        /// <summary>Kwota w groszach jako BCD o podanej liczbie bajtów (12,34 -> 00 .. 00 12 34).</summary>
        public static byte[] DecimalToBcd(this decimal value, int length)
        {
            // The sign is dropped. Math.Round rounds halves to even, so 1.005 becomes 100.5 groszy
            // and then 100.
            return ((long)Math.Round(Math.Abs(value) * 100, 0)).ToBcd(length);
        }

        public static byte[] IntToBcd(this int value, int length)
        {
            return ((long)Math.Abs(value)).ToBcd(length);
        }

        private static byte[] ToBcd(this long value, int length)
        {
            var digits = value.ToString().PadLeft(length * 2, '0');
            // Digits beyond the length are cut from the left: 1234567 in 2 bytes keeps only 45 67.
            digits = digits.Substring(digits.Length - length * 2);
            var bcd = new byte[length];
            for (int i = 0; i < length; i++)
                bcd[i] = (byte)(((digits[2 * i] - '0') << 4) | (digits[2 * i + 1] - '0'));
            return bcd;
        }
    }
}
