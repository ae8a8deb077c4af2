/*
 * Interface of 23 parameterless methods, each returning one value: bools, strings, a byte, a short
 * and ints. These are methods rather than properties, so an implementer may compute each value on
 * every call.
 */
namespace Kontrolki
{
    public interface IParametryKontrolek
    {
        bool PAR_CzyMozliwaRezerwacjaNakladajacaSieNaZakonczona();
        bool CzyRezerwacjeHostelowe();
        byte CoPokazywacNaDiagramieRezerwacji();
        int JezykKlawiaturyNumer();
        bool CzyGrafikiNaPrzyciskach();
        string FirmaNazwa1();
        string FirmaNazwa2();
        string FirmaNIP();
        string MiejsceWystawieniaFaktur();
        string WersjaProgramu();
        short NajmniejszaJednostkaGrafikaCzasu();
        string PAR_NazwaCechyR();
        string PAR_NazwaCechyP();
        string PAR_NazwaCechyK();
        /// <summary>
        /// Seven separate bool methods, one for each day from Poniedzialek to Niedziela, so any mix
        /// of days can be flagged.
        /// </summary>
        bool PAR_CzyPoniedzialekWeekend();
        bool PAR_CzyWtorekWeekend();
        bool PAR_CzySrodaWeekend();
        bool PAR_CzyCzwartekWeekend();
        bool PAR_CzyPiatekWeekend();
        bool PAR_CzySobotaWeekend();
        bool PAR_CzyNiedzielaWeekend();
        int PAR_MaxIloscKolumnBonowania();
        int PAR_MaxIloscWierszyBonowania();

    }
}
