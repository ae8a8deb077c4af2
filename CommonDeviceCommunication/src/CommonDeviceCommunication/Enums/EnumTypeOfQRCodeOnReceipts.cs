/*
 * Byte enum with a single member, Brak = 0, whose Display name is Brak.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum EnumTypeOfQRCodeOnReceipts : byte
    {
        [Display(Name = "Brak")]
        Brak = 0,
    }
}
