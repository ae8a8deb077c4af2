/*
 * Stores the tag/value pairs of one terminal transaction in Tagi. The transaction number, type and
 * amount are read from fixed tag keys, and each falls back to 0 or an empty string when its tag is
 * missing or does not parse. DoWydruku joins these values into one fixed-width line.
 */
using System;
using System.Collections.Generic;

namespace CommonDeviceCommunication.Terminals.PolCard
{
    public class InfoOTranskacjiFirstData
    {
        /// <summary>
        /// Keys are tag names; SortedList.Add throws on a duplicate key, while the indexer replaces
        /// the existing value.
        /// </summary>
        public SortedList<string, string> Tagi = new SortedList<string, string>();

        /// <summary>
        /// Joins the type, the number padded to 6, tag "1A08" padded to 6, the last four characters
        /// of tag "1A05" padded to 5, and the amount with two decimals padded to 8, separated by
        /// spaces. For example, type "00", number 12, "123456", "1234567890" and 9F02 "1550" give
        /// "00     12 123456  7890    15.50". Padding only sets a minimum width, so longer values
        /// are not cut, except for 1A05.
        /// </summary>
        public string DoWydruku
        {
            get
            {
                String Wynik = TypTransakcji + " " + NumerTransakcjiZTerminala.ToString().PadLeft(6);
                string t;
                if (Tagi.TryGetValue("1A08", out t) == false)
                    t = string.Empty;
                Wynik = Wynik + " " + t.PadLeft(6);

                if (Tagi.TryGetValue("1A05", out t) == false)
                    t = string.Empty;
                if (t.Length > 4)
                    t = t.Substring(t.Length - 4);

                Wynik = Wynik + " " + t.PadLeft(5);
                Wynik = Wynik + " " + Kwota.ToString("f2").PadLeft(8);
                return Wynik;
            }
        }

        public int NumerTransakcjiZTerminala
        {
            get
            {
                string p_strNrTransakcjiTerminala;
                int p_intNr;
                // Returns 0 both when tag "1B01" is missing and when it is not an integer, so
                // these cases cannot be told apart from a real 0.
                if (Tagi.TryGetValue("1B01", out p_strNrTransakcjiTerminala) && int.TryParse(p_strNrTransakcjiTerminala, out p_intNr))
                    return p_intNr;
                return 0;
            }
        }

        public string TypTransakcji
        {
            get
            {
                string p_TypTransakcji;
                if (Tagi.TryGetValue("9C", out p_TypTransakcji))
                    return p_TypTransakcji;
                return string.Empty;
            }
        }

        public decimal Kwota
        {
            get
            {
                string p_strKwota;
                decimal p_decKwota;
                // Tag "9F02" is read as a whole number of hundredths and divided by 100, so "1550"
                // gives 15.50. decimal.TryParse uses the current culture, and missing or
                // unparsable text gives 0.
                if (Tagi.TryGetValue("9F02", out p_strKwota) && decimal.TryParse(p_strKwota, out p_decKwota))
                    return p_decKwota / 100m;
                return decimal.Zero;
            }
        }


        public InfoOTranskacjiFirstData()
        {
            Tagi = new SortedList<string, string>();
        }
    }
}
