/*
 * Converts between byte arrays and hex text. BajtyNaString and BajtyNaStringZeSpacjami write two
 * uppercase hex digits per byte, and the second puts a space after each one. StringNaBajty reads
 * text back two characters at a time through Hex2Byte, which maps each digit with a switch instead
 * of a library parser.
 */
using System;
using System.Text;


namespace Narzedzia
{
    public static class ZamianaStringiBajty
    {
        public static string BajtyNaString(byte[] Input)
        {
            if (Input == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            String t = string.Empty;
            for (int x = 0; x < Input.Length; x++)
            {
                // ToString("X") gives a single digit for values below 16, hence the added leading
                // zero: 0x0A gives "A", which becomes "0A".
                t = Input[x].ToString("X").Trim();
                if (t.Length < 2)
                    t = "0" + t;
                sb.Append(t);
            }
            return sb.ToString();
        }

        public static string BajtyNaStringZeSpacjami(byte[] Input)
        {
            if (Input == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            String t = string.Empty;
            for (int x = 0; x < Input.Length; x++)
            {
                t = Input[x].ToString("X").Trim();
                if (t.Length < 2)
                    t = "0" + t;
                // Every byte is followed by a space, including the last one, so {0x01, 0xFF} gives
                // "01 FF ".
                sb.Append(t + " ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Accepts one or two hex characters in either case, and a single character is the low
        /// digit, so "A" gives 10. Text longer than two characters gives 0. A non-hex character
        /// counts as 0 in its position, so "G1" gives 1 and "1G" gives 16. An empty string becomes
        /// "0", which is still one character long, so Dana[1] throws IndexOutOfRangeException.
        /// </summary>
        public static byte Hex2Byte(String Dana)
        {
            byte b = 0;
            if (Dana.Length > 2)
                return 0;

            if (Dana.Length < 2)
                Dana = "0" + Dana;
            Dana = Dana.ToUpperInvariant();

            switch (Dana[1])
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9': b = Convert.ToByte(Convert.ToString(Dana[1])); break;
                case 'A': b = 10; break;
                case 'B': b = 11; break;
                case 'C': b = 12; break;
                case 'D': b = 13; break;
                case 'E': b = 14; break;
                case 'F': b = 15; break;
                default: b = 0; break;
            }
            switch (Dana[0])
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                // The high digit is weighted by 16, so 'B' adds 176, which is 11 × 16. Combined
                // with the low digit, "B3" gives 179.
                case '9': b += (byte)(Convert.ToByte(Convert.ToString(Dana[0])) * 16); break;
                case 'A': b += 160; break;
                case 'B': b += 176; break;
                case 'C': b += 192; break;
                case 'D': b += 208; break;
                case 'E': b += 224; break;
                case 'F': b += 240; break;
            }

            return b;
        }

        /// <summary>
        /// Returns null for null or odd-length input. Otherwise each character pair becomes one
        /// byte through Hex2Byte, so "0AFF" gives {10, 255}, and an empty string gives an empty
        /// array.
        /// </summary>
        public static byte[] StringNaBajty(string Input)
        {
            if (Input == null)
                return null;

            // IEEERemainder returns 1 or -1 for odd lengths (3 gives -1, 5 gives 1) and 0 for even
            // lengths, so the test against 0 catches both signs.
            if (Math.IEEERemainder(Input.Length, 2) != 0)//gdy liczba znaków jest nieparzysta to na pewno coś nie tak
                return null;

            int IloscBajtow = Input.Length / 2;
            byte[] t = new byte[IloscBajtow];
            int a = 0;
            for (int x = 0; x < IloscBajtow; x++)
            {
                t[x] = Hex2Byte(Input.Substring(a, 2));
                a += 2;
            }
            return t;
        }

    }
}
