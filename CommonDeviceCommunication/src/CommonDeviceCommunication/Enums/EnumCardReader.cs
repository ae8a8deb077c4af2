/*
 * Byte enum of card reader kinds numbered 0 to 3, each with a Display name; KeyboardReader's
 * display text is CzytnikKlawiaturowy.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum EnumCardReader : byte
    {
        [Display(Name = "Brak")]
        Brak = 0,
        [Display(Name = "NETRONIC")]
        Netronic,
        [Display(Name = "NETRONIX PAC DUG")]
        NetronicPacDug,        
        [Display(Name = "CzytnikKlawiaturowy")]
        KeyboardReader,
    }
}
