/*
 * Byte enum of lock types numbered from OrbitaRf = 1 through TTLockZKartami = 31, each with a
 * Display name. There is no zero member, so an unset field holds 0, which matches no name. For 1
 * to 31 the member names and values match EnumRodzajZamka one for one, so numeric casts between
 * the two line up in that range.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum EnumHotelLockType : byte
    {    
        /// <summary>
        /// The explicit 1 fixes the start, and each later member is one more than the one before,
        /// so inserting a member shifts all the values that follow it.
        /// </summary>
        [Display(Name = "ORBITA RF")]
        OrbitaRf = 1,
        [Display(Name = "LOB MF MIFARE")]
        LobMfMifare,
        [Display(Name = "TAYAMA CR03 ")]
        TayamaCr03,
        [Display(Name = "LOB RF MIFARE")]
        LobRfMifare,
        [Display(Name = "LOB IC")]
        LobIc,
        [Display(Name = "SALTO")]
        SALTO,
        [Display(Name = "ASSA ABLOY VISIONLINE")]
        AssaAbloyVisionline,
        [Display(Name = "HTB")]
        HTB,
        [Display(Name = "TAYAMA CR01")]
        TayamaCr01,
        [Display(Name = "TAYAMA CR02")]
        TayamaCr02,
        [Display(Name = "TAYAMA CR02 USB")]
        TayamaCr02Usb,
        [Display(Name = "BASE")]
        Base,
        [Display(Name = "TAYAMA CR01 ES")]
        TayamaCr01ES,
        [Display(Name = "KABA 790")]
        Kaba790,
        [Display(Name = "ROGER")]
        Roger,
        [Display(Name = "HARTMANN Tresore RW-21 (Be Tech)")]
        HartmannTresoreRW21,
        [Display(Name = "HARTMANN Tresore RW-26B (Be Tech)")]
        HartmannTresoreRW26B,
        [Display(Name = "HARTMANN Tresore RW-33 (Be Tech)")]
        HartmannTresoreRW33,
        [Display(Name = "HARTMANN Tresore RW-41 (Be Tech)")]
        HartmannTresoreRW41,
        [Display(Name = "SALTO INDUSTRY 1.3")]
        SALTOINDUSTRY13,
        [Display(Name = "SportData")]
        SportData,
        [Display(Name = "ASSA ABLOY TESA")]
        ASSAABLOYTESA,
        [Display(Name = "CISA")]
        CISA,
        [Display(Name = "Orbita")]
        Orbita,
        [Display(Name = "Roger RACS 5")]
        RogerRACS5,
        [Display(Name = "BASE System")]
        BaseSystem,
        [Display(Name = "Kaba FDU G4")]
        KabaFduG4,
        [Display(Name = "Qnity - onitel")]
        QnityOnitel,
        /// <summary>
        /// TTLock is 29 here but 2 in EnumHotelLockDriverType, so a conversion by number between
        /// those two enums does not map TTLock to TTLock.
        /// </summary>
        [Display(Name = "TT-Lock")]
        TTLock,
        [Display(Name = "Sensor PMS")]
        SensorPMS,
        /// <summary>
        /// At value 31 this ends the enum; EnumRodzajZamka goes on with values 32 to 34, which have
        /// no counterpart here.
        /// </summary>
        [Display(Name = "TT-Lock (Z Kartami)")]
        TTLockZKartami
    }


}
