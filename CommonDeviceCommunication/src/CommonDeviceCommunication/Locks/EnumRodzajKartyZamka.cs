/*
 * Byte enum with values 1 and 2, then 5 to 15, and no zero member.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Locks
{
    public enum EnumRodzajKartyZamka : byte
    {
        KartaGoscia = 1,
        KartaDostepuPietra,
        /// <summary>
        /// The jump to 5 leaves 3 and 4 unnamed, and the members below continue from 6 to 15.
        /// </summary>
        KartaDostepuAwaryjnego = 5,
        KartaZastrzegajacaKarteGoscia,
        KartaOdblokowujacaKarteGoscia,
        KartaCzasu,
        KartaAdresuPokoju,
        KartaDanych,
        KartaInicjalizacyjna,
        KartaBramy,
        KartaBramyCzesciowa,
        KartaKasujacaBrame,
        KartaMaster
    }
}
