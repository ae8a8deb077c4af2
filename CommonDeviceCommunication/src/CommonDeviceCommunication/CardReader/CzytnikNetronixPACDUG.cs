/*
 * Reader variant that sends no command: each read returns whatever OdbierzRS collects from the
 * port, and port setup is the base one.
 */
namespace CommonDeviceCommunication.CardReader
{
    public class CzytnikNetronixPACDUG : AbstractRSACardReader
    {
        public override byte[] OdczytajCzytnik()
        {
            return this.OdbierzRS();
        }

        public override bool UstawPortRS(string OpisPortu)
        {
            if (!base.UstawPortRS(OpisPortu))
                return false;
            return true;
        }

        public override string NazwaCzytnika()
        {
            return "NETRONIX PAC-DUG";
        }
    }
}
