/*
 * Callback type that takes a sender, an EnumRozkazyPOZ command and string data.
 */
using CommonDeviceCommunication.Narzedzia;

namespace CommonDeviceCommunication.LockCoder
{
    public delegate void ObslugaKoderowSharedData(object sender, EnumRozkazyPOZ command, string data);
}
