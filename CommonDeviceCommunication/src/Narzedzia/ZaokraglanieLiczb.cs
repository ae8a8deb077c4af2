/*
 * Rounds amounts, quantities and integers, always using the mode in Parametry.RodzajZaokraglania.
 * Amounts are rounded to IloscCyfrDziesietnychDlaKwot places, which the static constructor sets to
 * 2, while quantities use Parametry.IloscMiejscPoPrzecinku_IloscZawartosc.
 */
using System;

namespace Narzedzia
{
    public static class ZaokraglanieLiczb
    {
        public static int IloscCyfrDziesietnychDlaKwot { get; set; }

        static ZaokraglanieLiczb()
        {
            IloscCyfrDziesietnychDlaKwot = 2;
        }

        public static decimal ZaokraglijIlosc(decimal kwota)
        {
            return Math.Round(kwota, Parametry.IloscMiejscPoPrzecinku_IloscZawartosc, Parametry.RodzajZaokraglania);
        }

        public static decimal ZaokraglijKwote(decimal kwota)
        {
            return Math.Round(kwota, IloscCyfrDziesietnychDlaKwot, Parametry.RodzajZaokraglania);
        }

        /// <summary>
        /// An extension method on decimal; results outside the int range throw OverflowException on
        /// the cast.
        /// </summary>
        public static int ZaokraglijDoInt(this decimal liczba)
        {
            return (int)Math.Round(liczba, 0, Parametry.RodzajZaokraglania);
        }

        /// <summary>
        /// Rounds away from zero whenever the value is not whole, whatever the configured mode: 2.1
        /// gives 3, -2.1 gives -3 and 2.0 stays 2. It rounds with the configured mode first and
        /// adds or subtracts one only when that result is closer to zero than the input, so a mode
        /// that already rounded outward is not moved a second time.
        /// </summary>
        public static int ZaokraglijDoIntDoGory(decimal liczba)
        {
            int iloscZaokraglona = ZaokraglijDoInt(liczba);
            if (Math.Abs(liczba) > Math.Abs(iloscZaokraglona))
            {
                if (liczba > 0)
                    iloscZaokraglona += 1;
                else
                    iloscZaokraglona -= 1;
            }
            return iloscZaokraglona;
        }

        public static int ZaokraglijDoIntFloat(float liczba)
        {
            return (int)Math.Round(liczba, 0, Parametry.RodzajZaokraglania);
        }


        /// <summary>
        /// The number of places comes from the caller, but the rounding mode is still the one from
        /// Parametry.RodzajZaokraglania.
        /// </summary>
        public static decimal ZaokraglijDoIloscMiejsc(decimal kwota, int IloscMiejsc)
        {
            return Math.Round(kwota, IloscMiejsc, Parametry.RodzajZaokraglania);
        }


    }
}
