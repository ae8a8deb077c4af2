/*
 * Byte enum of payment terminal kinds with explicit values 0 to 3; None is displayed as Brak.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum EnumPaymentTerminalsType : byte
    {
        [Display(Name ="Brak")]
        None = 0,
        [Display(Name = "PayOne")]
        PayOne = 1,
        [Display(Name = "PolCard")]
        PolCard = 2,
        [Display(Name = "Pol Card COM port")]
        PolCardComPort = 3,
    }
}
