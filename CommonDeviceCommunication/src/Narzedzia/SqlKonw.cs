/*
 * Turns .NET values into text for building SQL statements. Dates become "yyyy-MM-dd HH:mm" with or
 * without seconds, and decimals get a dot separator. Booleans become "0" or "1", strings get their
 * single quotes doubled, and missing nullable values become the bare word null. Strings and dates
 * come back without surrounding quotes. Obj chooses its format by the runtime type name and
 * returns an empty string for types it does not recognise.
 */
using System;
using System.Text.RegularExpressions;

namespace Narzedzia
{
    public static class SqlKonw
    {
        /// <summary>
        /// A null date gives the unquoted word null; any other value goes to the non-nullable
        /// overload.
        /// </summary>
        public static string DataUrodzenia(DateTime? p_datData)
        {
            if (p_datData.HasValue)
                return DataUrodzenia(p_datData.Value);
            return "null";
        }

        /// <summary>
        /// Unlike Dat, there is no lower bound on the year here, so a date before 2000 is kept as
        /// it is.
        /// </summary>
        public static string DataUrodzenia(DateTime p_datData)
        {
            return p_datData.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Any date with a year before 2000, DateTime.MinValue included, is replaced by the fixed
        /// text "2001-01-01 00:00". For example, 1999-12-31 23:59 becomes that text, while
        /// 2000-01-01 00:00 passes through unchanged. Seconds are dropped.
        /// </summary>
        public static string Dat(DateTime p_datData)
        {
            if (p_datData.Year < 2000)
                return "2001-01-01 00:00";
            return p_datData.ToString("yyyy-MM-dd HH:mm");
        }
 
        public static string Dat(DateTime? p_datData)
        {
            if (p_datData.HasValue)
                return Dat(p_datData.Value);
            return "null";
        }
        /// <summary>
        /// Applies the same year-2000 floor as Dat but keeps the seconds.
        /// </summary>
        public static string DatCzas(DateTime p_datData)
        {
            if (p_datData.Year < 2000)
                return "2001-01-01 00:00:00";
            return p_datData.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string DatCzas(DateTime? p_datData)
        {
            if (p_datData.HasValue)
                return DatCzas(p_datData.Value);
            return "null";
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so O'Neil
        /// becomes O''Neil. Null and empty input both give an empty string.
        /// </summary>
        public static string Str(string p_strString)
        {
            if (string.IsNullOrEmpty(p_strString))
                return String.Empty;
            return p_strString.Replace("'", "''");
        }


        /// <summary>
        /// Wyrażenie regularne używane do znakowania arabskiej 
        /// czcionki
        /// </summary>
        private static Regex WyrazenieDoKontroliZnakowArabskich
          = new Regex(@"[\u0600-\u06FF]|[\u0750-\u077F]|[\uFB50-\uFC3F]|[\uFE70-\uFEFC]");

        public static string StrZArabskimi(string p_strString)
        {
            if (string.IsNullOrEmpty(p_strString))
                return String.Empty;

            return p_strString.Replace("'", "''");
        }

        /// <summary>
        /// The format keeps up to nine decimal places and drops trailing zeros, so 12.500m gives
        /// "12.5" and 3m gives "3"; digits beyond the ninth place are rounded.
        /// </summary>
        public static string Dec(decimal pdecDecimal)// podmiana jest bo double i inne bywają z przecinkami a  sql potrzebuje z kropkami jako seperator cyfr dziesietnych 
        {
            return pdecDecimal.ToString("0.#########").Replace(',', '.');
        }

        public static string Dec(Decimal? pdecDecimal)
        {
            if (pdecDecimal.HasValue)
                return Dec(pdecDecimal.Value);
            return "null";
        }

        /// <summary>
        /// Both ',' and '.' are replaced by the first character of DaneStale.KROPKA, so "1,5" and
        /// "1.5" become the same text before parsing. Parsing uses the current culture, and empty,
        /// null or unparsable text gives 0.
        /// </summary>
        public static decimal ToDec(string p_strString)//podmiana jest bo double i inne bywają z przecinkami a  sql potrzebuje z kropkami jako seperator cyfr dziesietnych 
        {
            if (string.IsNullOrEmpty(p_strString))
                return Decimal.Zero;
            decimal ddec;
            ddec = 0;

            p_strString = p_strString.Trim().Replace(',', DaneStale.KROPKA[0]).Replace('.', DaneStale.KROPKA[0]);

            Decimal.TryParse(p_strString, out ddec);
            return ddec;
        }

        /// <summary>
        /// Writes false as "0" and true as "1".
        /// </summary>
        public static string Bol(bool pbolBool)
        {
            if (pbolBool == false)
                return "0";
            else
                return "1";
        }

        public static string Int(int intInteger)
        {
            return intInteger.ToString().Trim();
        }

        public static string Int(int? intInteger)
        {
            if (intInteger.HasValue)
                return intInteger.Value.ToString().Trim();
            return "null";
        }

        public static string Lon(Int64 lonLong)
        {
            return lonLong.ToString().Trim();
        }

        public static string Lon(Int64? lonLong)
        {
            if (lonLong.HasValue)
                return lonLong.Value.ToString().Trim();
            return "null";
        }


        public static string Sho(short shoShort)
        {
            return shoShort.ToString().Trim();
        }


        /// <summary>
        /// Takes a short, so values outside 0–255 are written as they are.
        /// </summary>
        public static string Byt(short bytByte)
        {
            return bytByte.ToString().Trim();
        }

        public static string Byt(short? bytByte)
        {
            if (bytByte.HasValue)
                return bytByte.Value.ToString().Trim();
            return "null";
        }

        /// <summary>
        /// Chooses a format by the runtime type name. DBNull gives null, and DateTime keeps seconds
        /// with no year floor. Integers and bytes are written plainly, strings pass through
        /// WalkaZNullami.String2String and Str, and booleans give "0" or "1". For other numeric
        /// types, commas are replaced by dots. Any other type, such as a Guid or a char, gives an
        /// empty string. A null argument throws at GetType.
        /// </summary>
        public static string Obj(object Weszlo)
        {
            string St = Weszlo.GetType().Name;

            if (St == "DBNull")
                return "null";

            if (St == "DateTime")
                return Convert.ToDateTime(Weszlo).ToString("yyyy-MM-dd HH:mm:ss");

            if (St == "Int16")
                return Convert.ToInt16(Weszlo).ToString().Trim();

            if (St == "Int32")
                return Convert.ToInt32(Weszlo).ToString().Trim();

            if (St == "Int64")
                return Convert.ToInt64(Weszlo).ToString().Trim();

            if (St == "Byte")
                return Convert.ToByte(Weszlo).ToString().Trim();


            if (Weszlo.GetType() == typeof(string))
                return Str(WalkaZNullami.String2String(Weszlo));

            if (St == "Boolean")
            {
                if (Convert.ToBoolean(Weszlo) == false)
                    return "0";
                else
                    return "1";
            }

            // Uses plain ToString, so unlike Dec the trailing zeros are kept: 12.50m gives
            // "12.50".
            if (St == "Decimal")
                return Convert.ToDecimal(Weszlo).ToString().Trim().Replace(',', '.');

            if (St == "Double" || St == "Single" || St == "UInt16" || St == "UInt32" || St == "UInt64" || St == "SByte")
                return Convert.ToString(Weszlo).Trim().Replace(',', '.');

            return string.Empty;
        }


    }
}
