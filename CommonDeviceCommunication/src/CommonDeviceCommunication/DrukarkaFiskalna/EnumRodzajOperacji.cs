/*
 * Serializable int enum whose members run in sequence from Brak = 0 to Rachunek = 18, with Status
 * set apart at 250.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    [Serializable()]
    public enum EnumRodzajOperacji : int
    {
        Brak = 0,
        Paragon,
        Zamowienie,
        Faktura,
        OtwarcieSzuflady,
        RaportDobowy,
        WyslanieDoWyswietlacza,
        KopiaKarty,
        RaportZmiany,
        RaportOkresowy,
        WyslanieStawekVAT,
        UstawienieCzasu,
        WydrukPotwierdzeniaKartyKredytowej,        
        WydrukParagonuProForma,
        WydrukDuzegoNumerka,
        WydrukKopiiParagonu,
        WydrukKopiiFaktury,
        RaportKoncaDniaTerminal,
        Rachunek,

        /// <summary>
        /// The explicit 250 leaves 19 to 249 unused, so members added after Rachunek continue from
        /// 19.
        /// </summary>
        Status = 250
    }
}
