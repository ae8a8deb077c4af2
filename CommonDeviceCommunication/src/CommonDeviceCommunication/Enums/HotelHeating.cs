/*
 * Byte enum whose only member is Brak, value 0, displayed as Brak.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum HotelHeating : byte
    {
        [Display(Name = "Brak")]
        Brak = 0,
    }
}
