/*
 * Delegate type for callbacks that take one string and return nothing.
 */
namespace CommonDeviceCommunication.LockCoder
{
    public delegate void ObslugaKoderowLog(string Tekst);
}
