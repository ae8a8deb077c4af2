/*
 * Byte enum numbered 1 to 34 with no zero member; for 1 to 31 it matches EnumHotelLockType member
 * for member.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Locks
{
    public enum EnumRodzajZamka : byte
    {    
        OrbitaRf = 1,
        LobMfMifare,
        TayamaCr03,
        LobRfMifare,
        LobIc,
        SALTO,
        AssaAbloyVisionline,
        HTB,
        TayamaCr01,
        TayamaCr02,
        TayamaCr02Usb,
        Base,
        TayamaCr01ES,
        Kaba790,
        Roger,
        HartmannTresoreRW21,
        HartmannTresoreRW26B,
        HartmannTresoreRW33,
        HartmannTresoreRW41,
        SALTOINDUSTRY13,
        SportData,
        ASSAABLOYTESA,
        CISA,
        Orbita,
        RogerRACS5,
        BaseSystem,
        KabaFduG4,
        QnityOnitel,
        TTLock,
        SensorPMS,
        TTLockZKartami,
        /// <summary>
        /// LOXONE (32), Salto123 (33) and DormaKaba6000 (34) appear only here and have no
        /// counterpart in EnumHotelLockType.
        /// </summary>
        LOXONE,
        Salto123,
        DormaKaba6000,

    }
}
