/*
 * Gives static access to control settings through one IParametryKontrolek instance registered with
 * Ustaw. Until a provider is registered, or after Ustaw(null), each getter returns a fixed default
 * instead of throwing. Most flags default to false, but CzyGrafikiNaPrzyciskach defaults to true.
 * The column and row limits default to 8, CoPokazywacNaDiagramieRezerwacji to 1, the other numbers
 * to 0 and the texts to an empty string. The provider sits in a plain static field with no
 * locking.
 */
using System;
using System.Collections.Generic;

namespace Kontrolki
{
    public static class ParametryKontrolek 
    {
        /// <summary>
        /// A public, mutable static list shared by every caller; nothing here fills it from the
        /// provider.
        /// </summary>
        public static List<DateTime> ListaSwiat = new List<DateTime>();

        /// <summary>
        /// Null until Ustaw runs. Every getter checks it on each call, so a later Ustaw takes
        /// effect at once.
        /// </summary>
        private static IParametryKontrolek _parametr = null;


        public static bool PAR_CzyMozliwaRezerwacjaNakladajacaSieNaZakonczona()
        {
             if (_parametr == null)
                 return false;
            return _parametr.PAR_CzyMozliwaRezerwacjaNakladajacaSieNaZakonczona();
        }

        public static bool CzyRezerwacjeHostelowe()
        {
            if (_parametr == null)
                return false;
            return _parametr.CzyRezerwacjeHostelowe();
        }

        /// <summary>
        /// The default of 8 applies only while no provider is set; after that, the provider's value
        /// is returned without any range check.
        /// </summary>
        public static int MaxIloscKolumnBonowania()
        {
            if (_parametr == null)
                return 8;
            return _parametr.PAR_MaxIloscKolumnBonowania();
        }

        public static int MaxIloscWierszyBonowania()
        {
            if (_parametr == null)
                return 8;
            return _parametr.PAR_MaxIloscWierszyBonowania();
        }

        public static byte CoPokazywacNaDiagramieRezerwacji()
        {
            if (_parametr == null)
                return 1;
            return _parametr.CoPokazywacNaDiagramieRezerwacji();
        }

        /// <summary>
        /// Each of the seven weekday getters asks the provider separately, so any mix of days can
        /// count as weekend; without a provider, no day does.
        /// </summary>
        public static bool CzyPoniedzialekWeekend()
        {
            if (_parametr == null)
                return false;
            return (_parametr.PAR_CzyPoniedzialekWeekend());
        }

        public static bool CzyWtorekWeekend()
        {
            if (_parametr == null)
                return false;
            return (_parametr.PAR_CzyWtorekWeekend());
        }

        public static bool CzySrodaWeekend()
        {
            if (_parametr == null)
                return false;
            return (_parametr.PAR_CzySrodaWeekend());
        }

        public static bool CzyCzwartekWeekend()
        {
            if (_parametr == null)
                return false;
            return (_parametr.PAR_CzyCzwartekWeekend());
        }

        public static bool CzyPiatekWeekend()
        {
            if (_parametr == null)
                return false;
            return (_parametr.PAR_CzyPiatekWeekend());
        }

        public static bool CzySobotaWeekend()
        {
            if (_parametr == null)
                return false;
            return (_parametr.PAR_CzySobotaWeekend());
        }

        public static bool CzyNiedzielaWeekend()
        {
            if (_parametr == null)
                return false;
            return (_parametr.PAR_CzyNiedzielaWeekend());
        }

        public static string PAR_NazwaCechyP()
        {
            if (_parametr == null)
                return string.Empty;
            return (_parametr.PAR_NazwaCechyP());
        }

        public static string PAR_NazwaCechyR()
        {
            if (_parametr == null)
                return string.Empty;
            return (_parametr.PAR_NazwaCechyR());
        }

        public static string PAR_NazwaCechyK()
        {
            if (_parametr == null)
                return string.Empty;
            return (_parametr.PAR_NazwaCechyK());
        }

        public static short NajmniejszaJednostkaGrafikaCzasu()
        {
            if (_parametr == null)
                return 0;
            return _parametr.NajmniejszaJednostkaGrafikaCzasu();
        }

        public static int JezykKlawiaturyNumer()
        {
            if (_parametr == null)
                return 0;
            return _parametr.JezykKlawiaturyNumer();
        }

        /// <summary>
        /// Unlike the other flags, this one defaults to true when no provider is set.
        /// </summary>
        public static bool CzyGrafikiNaPrzyciskach()
        {
            if (_parametr == null)
                return true;
            return _parametr.CzyGrafikiNaPrzyciskach();
        }

        #region parametry firmy
        /// <summary>
        /// The company getters return empty strings, not null, while no provider is set.
        /// </summary>
        public static string FirmaNazwa1()
        {
            if (_parametr == null)
                return string.Empty;
            return _parametr.FirmaNazwa1();
        }

        public static string FirmaNazwa2()
        {
            if (_parametr == null)
                return string.Empty;
            return _parametr.FirmaNazwa2();
        }

        public static string FirmaNIP()
        {
            if (_parametr == null)
                return string.Empty;
            return _parametr.FirmaNIP();
        }

        public static string MiejsceWystawieniaFaktur()
        {
            if (_parametr == null)
                return string.Empty;
            return _parametr.MiejsceWystawieniaFaktur();
        }

        #endregion

        public static string WersjaProgramu()
        {
            if (_parametr == null)
                return string.Empty;
            return _parametr.WersjaProgramu();
        }

        /// <summary>
        /// Replaces the provider for all later calls; passing null puts every getter back on its
        /// default.
        /// </summary>
        public static void Ustaw(IParametryKontrolek parametr)
        {
            _parametr = parametr;
        }
    }
}
