/*
 * Byte enum of fiscal printer protocols numbered 0 to 6. Going by the Display names, each protocol
 * appears twice: the Ethernet variant comes first and the RS variant sits one value higher.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum FiscalPrinterType : byte
    {
        [Display(Name = "Brak")]
        None = 0,
        [Display(Name = "Elzab STX (Ethernet)")]
        ElzabSTX,
        [Display(Name = "Elzab STX (RS)")]
        ElzabSTXRS,
        [Display(Name = "Protokół POSNET (Ethernet)")]
        POSNETProtocol,
        [Display(Name = "Protokół POSNET (RS)")]
        POSNETProtocolRS,
        [Display(Name = "Novitus XML (Ethernet)")]
        NovitusXML,
        [Display(Name = "Novitus XML (RS)")]
        NovitusXMLRS,
    }
}
