using System.Globalization;
using System.Text;

namespace Narzedzia
{
    public static class Kodowanie
    {
        /// <summary>
        /// Zmiana kodowania tekstu; do ASCII - bez polskich znaków.
        /// </summary>
        public static string ZmienKodowanieCiaguZnakow(string Tekst, EnumKodowanieZnakow Z, EnumKodowanieZnakow Na)
        {
            // Null or empty text, or equal source and target encodings, returns at once; null
            // comes back as an empty string, never null.
            if (string.IsNullOrEmpty(Tekst) || Z == Na)
                return Tekst ?? string.Empty;

            if (Na == EnumKodowanieZnakow.ASCII)
                return Encoding.ASCII.GetString(GetBezOgonkow(Tekst));

            // Only ASCII as the target changes anything; every other target returns the text
            // unchanged.
            return Tekst;
        }

        /// <summary>
        /// Tekst z bajtów w kodowaniu Windows Europa Wschodnia (1250).
        /// </summary>
        public static string ZWindowsEE(byte[] Dane)
        {
            if (Dane == null)
                return string.Empty;

            return Encoding.GetEncoding(1250).GetString(Dane);
        }

        /// <summary>
        /// Tekst bez polskich (i innych) znaków diakrytycznych jako bajty ASCII.
        /// </summary>
        public static byte[] GetBezOgonkow(string Tekst)
        {
            if (string.IsNullOrEmpty(Tekst))
                return new byte[0];

            StringBuilder sb = new StringBuilder();
            // ł and Ł have no decomposition under FormD, so no combining mark would be split off
            // to drop; they are replaced by hand before normalising.
            foreach (char c in Tekst.Replace('ł', 'l').Replace('Ł', 'L').Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            }
            // Characters still outside ASCII after stripping, e.g. ß, become '?' in the output.
            return Encoding.ASCII.GetBytes(sb.ToString().Normalize(NormalizationForm.FormC));
        }
    }
}
