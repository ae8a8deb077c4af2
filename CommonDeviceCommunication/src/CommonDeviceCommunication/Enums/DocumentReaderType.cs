/*
 * Byte enum holding only Brak = 0, with a Display attribute name.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum DocumentReaderType : byte
    {
        [Display(Name = "Brak")]
        Brak = 0,      
    }
}
