/*
 * Fixed numeric codes for five log collection sources.
 */
namespace HotelOnlineStarter.Core.Logs
{
    public enum CollectionSource
    {
        Program = 0,
        Fisal = 1,
        Terminal = 2,
        CardReader = 3,
        HotelLock = 4
    }
}
