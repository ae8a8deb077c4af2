/*
 * Byte enum of three commands, OdczytajKarte 0, ZapiszKarte 1 and KasujKarte 2, passed through
 * ObslugaKoderowSharedData.
 */
namespace CommonDeviceCommunication.Narzedzia
{
    public enum EnumRozkazyPOZ : byte
    {
        OdczytajKarte = 0,
        ZapiszKarte = 1,
        KasujKarte = 2,
    }
}
