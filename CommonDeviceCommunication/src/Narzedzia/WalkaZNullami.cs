/*
 * Converts loosely typed values, such as fields read from data rows, into plain .NET values
 * without throwing. Null and DBNull map to a default, and a failed conversion is caught and mapped
 * to a default too. UniwersalnyString turns a value into display text, while each typed method
 * wraps the matching Convert call.
 */
using System;

namespace Narzedzia
{
    public static class WalkaZNullami
    {
        /// <summary>
        /// Follows the same type dispatch as SqlKonw.Obj, with four differences. Null and DBNull
        /// give an empty string instead of null, and dates use dots with no seconds, as in
        /// "2024.05.01 13:45". Strings are returned without quote escaping. Unknown types give an
        /// empty string.
        /// </summary>
        public static string UniwersalnyString(Object Weszlo)
        {
            if (Weszlo == null)
                return "";

            String St = Weszlo.GetType().Name;

            if (St == "DBNull")
                return "";

            if (St == "DateTime")
                return Convert.ToDateTime(Weszlo).ToString("yyyy.MM.dd HH:mm");

            if (St == "Int16")
                return Convert.ToInt16(Weszlo).ToString().Trim();

            if (St == "Int32")
                return Convert.ToInt32(Weszlo).ToString().Trim();

            if (St == "Int64")
                return Convert.ToInt64(Weszlo).ToString().Trim();

            if (St == "Byte")
                return Convert.ToByte(Weszlo).ToString().Trim();


            if (Weszlo.GetType() == typeof(string))
                return Convert.ToString(Weszlo);

            if (St == "Boolean")
            {
                if (Convert.ToBoolean(Weszlo) == false)
                    return "0";
                else
                    return "1";
            }

            if (St == "Decimal")
                return Convert.ToDecimal(Weszlo).ToString().Trim().Replace(',', '.');

            if (St == "Double" || St == "Single" || St == "UInt16" || St == "UInt32" || St == "UInt64" || St == "SByte")
                return Convert.ToString(Weszlo).Trim().Replace(',', '.');

            return "";
        }

        /// <summary>
        /// Poniższe funkcje zastepują konwersje w razie wartości NU,L.
        /// </summary>
        public static double Double2Double(Object Weszlo)
        {
            // Null, DBNull and a failed conversion all give 0, so a stored 0 cannot be told apart
            // from missing or bad data. For example, "abc" gives 0, and string input is parsed
            // with the current culture.
            if (Weszlo == null || Weszlo is DBNull)
                return 0;

            try { return Convert.ToDouble(Weszlo); }
            catch { return 0; }
        }

        public static Decimal Decimal2Decimal(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return Decimal.Zero;

            try { return Convert.ToDecimal(Weszlo); }
            catch { return Decimal.Zero; }
        }

        public static bool Bool2Bool(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return false;

            try { return Convert.ToBoolean(Weszlo); }
            catch { return false; }
        }

        /// <summary>
        /// If conversion throws, such as from a value's own ToString, the result is "----", not an
        /// empty string.
        /// </summary>
        public static string String2String(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return string.Empty;

            try { return Convert.ToString(Weszlo); }
            catch { return "----"; }
        }

        /// <summary>
        /// Convert.ToInt64 rounds fractional input to the nearest integer with ties to even, so 2.5
        /// gives 2 and 3.5 gives 4. Out-of-range values overflow and give 0. The integer methods
        /// below behave the same way.
        /// </summary>
        public static Int64 Long2Long(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return 0;

            try { return Convert.ToInt64(Weszlo); }
            catch { return 0; }
        }

        /// <summary>
        /// Negative input overflows Convert.ToUInt64 and is mapped to 0, so -1 gives 0.
        /// </summary>
        public static UInt64 Ulong2Ulong(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return 0;

            try { return Convert.ToUInt64(Weszlo); }
            catch { return 0; }
        }

        public static Int32 Int2Int(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return 0;

            try { return Convert.ToInt32(Weszlo); }
            catch { return 0; }
        }

        public static Int16 Short2Short(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return 0;

            try { return Convert.ToInt16(Weszlo); }
            catch { return 0; }
        }

        /// <summary>
        /// Values above 255 give 0 instead of wrapping around, so 300 gives 0.
        /// </summary>
        public static Byte Byte2Byte(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return 0;

            try { return Convert.ToByte(Weszlo); }
            catch { return 0; }
        }

        /// <summary>
        /// Null or DBNull gives 2000-01-01 00:00, but an unparsable value gives the current time,
        /// so these two cases produce different results.
        /// </summary>
        public static DateTime DateTime2DateTime(Object Weszlo)
        {
            if (Weszlo == null || Weszlo is DBNull)
                return (new DateTime(2000, 1, 1));

            try { return Convert.ToDateTime(Weszlo); }
            catch { return System.DateTime.Now; }
        }

    }
}
