/*
 * Decodes a slice of raw card bytes into a text identifier. Decode copies the inclusive byte range
 * and then acts on the numbering option. With Decimal it reads the ASCII as hex-digit pairs and
 * prints them as a 32-bit decimal number. With Hex it reads the ASCII as a decimal number and
 * prints it as hex. Otherwise it returns the ASCII unchanged. The endian option decides whether
 * bytes or characters are reversed first.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ApplicationCommon.CardReader
{
    public enum EnumEndian : byte
    {
        [Display(Name = "Brak")]
        None,

        [Display(Name = "Low Endian")]
        LowEndian,

        [Display(Name = "Big Endian")]
        BigEndian
    }

    public enum EnumNumbering : byte
    {
        [Display(Name = "Brak")]
        None,

        [Display(Name = "Dziesiętna")]
        Decimal,

        [Display(Name = "Szesnastkowa")]
        Hex
    }

    public static class CardDecoder
    {

        private const string Error1 = "ERROR1: Dane wejsciowe nie sa liczba dziesietna";

        public static string Decode(byte[] cardData, EnumNumbering enumNumbering, EnumEndian endian, int fromByte, int toByte, bool complementToMaximumUnsignedInteger)
        {
            string RetVal;

            // fromByte and toByte are both inclusive, so 3..6 copies four bytes, and the range
            // must lie inside cardData or Array.Copy throws.
            byte[] _cardData = new byte[toByte - fromByte + 1];
            Array.Copy(cardData, fromByte, _cardData, 0, _cardData.Length);

            if (enumNumbering == EnumNumbering.Decimal)
            {
                // The slice text is read as pairs of hex digits, so "0A0B" gives bytes 0x0A and
                // 0x0B; an odd digit count leaves a final pair that Substring cannot take.
                byte[] _byteNumber = CardDecoder.StringToByteArray(System.Text.Encoding.ASCII.GetString(_cardData));

                if (endian == EnumEndian.BigEndian)
                {
                    Array.Reverse(_byteNumber);
                }
                // Pads with zero bytes or truncates to four. BitConverter then reads in machine
                // byte order, so on a little-endian host 0A 0B 00 00 becomes 2826, printed as
                // "2826".
                Array.Resize(ref _byteNumber, 4);

                // With the flag set, bytes FF FF FF FF print as 4294967295; without it they print
                // as -1.
                if (complementToMaximumUnsignedInteger)
                {
                    RetVal = string.Format("{0}", BitConverter.ToUInt32(_byteNumber)).PadLeft(_cardData.Length, '0');
                }
                else
                {
                    RetVal = string.Format("{0}", BitConverter.ToInt32(_byteNumber)).PadLeft(_cardData.Length, '0');
                }
            }
            else if (enumNumbering == EnumNumbering.Hex)
            {
                Int64 _wynik = 0;

                if (endian == EnumEndian.LowEndian)
                {
                    // Reverses characters, not digit pairs: "123" becomes "321".
                    Array.Reverse(_cardData);
                }

                // The text is parsed as decimal. The lower bound is Int32.MinValue only when
                // complementing and zero otherwise, and any value outside the range yields
                // "ERROR1".
                if (Int64.TryParse(System.Text.Encoding.ASCII.GetString(_cardData), out _wynik) && _wynik <= UInt32.MaxValue && _wynik >= (complementToMaximumUnsignedInteger ? Int32.MinValue : 0))
                {
                    if (complementToMaximumUnsignedInteger)
                    {
                        // Negative values wrap to their 32-bit unsigned form, so -1 becomes
                        // 4294967295 and prints as "FFFFFFFF".
                        RetVal = (_wynik < 0 ? UInt32.MaxValue + _wynik + 1 : _wynik).ToString("X").PadLeft(_cardData.Length, '0');
                    }
                    else
                    {
                        RetVal = _wynik.ToString("X").PadLeft(_cardData.Length, '0');
                    }
                }
                else
                {
                    RetVal = "ERROR1";
                }
            }
            else
            {
                RetVal = System.Text.Encoding.ASCII.GetString(_cardData);
            }

            return RetVal;
        }

        private static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
    }
}
