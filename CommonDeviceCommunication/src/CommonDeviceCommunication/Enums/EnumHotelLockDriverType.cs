/*
 * Byte enum with one member, TTLock, set to 2; zero has no name.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum EnumHotelLockDriverType : byte
    {
        TTLock = 2,
    }
}
