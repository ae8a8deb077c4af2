/*
 * Byte enum of connection kinds whose zero default is IP, not NONE.
 */
namespace CommonDeviceCommunication.Enums
{
    public enum DeviceConnectionType : byte
    {
        IP = 0,
        COMPORT = 1,
        NONE = 2,
    }
}
