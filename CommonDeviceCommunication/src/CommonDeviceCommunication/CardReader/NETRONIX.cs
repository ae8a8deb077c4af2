/*
 * Reader that polls the device through a fixed three-command serial exchange on each call and
 * returns the reply to the last command. It opens the port itself, so the WyslijRS and OdbierzRS
 * calls in between leave it open, and it closes the port before returning.
 */
using System;
using System.Threading;
using Narzedzia;

namespace CommonDeviceCommunication.CardReader
{
    public class NETRONIX : AbstractRSACardReader
    {
        public override string NazwaCzytnika()
        {
            return "NETRONIX";
        }

        /// <summary>
        /// The reply to the first command is read and discarded. The second reply is accepted only
        /// if it has at least 14 bytes and its second byte equals its length, e.g. 16 bytes
        /// beginning 01 10. Otherwise the port is closed and an empty array returned, as also
        /// happens when the port is missing or cannot be opened.
        /// </summary>
        public override byte[] OdczytajCzytnik()
        {
            if (m_PortRS == null)
                return new byte[0];

            try { m_PortRS.Open(); }
            catch (Exception ee) { WyslijKomunikatBledu("WRS1" + ee.Message); return new byte[0]; }

            byte[] Wynik = new byte[5];
            Wynik[0] = 0x01;
            Wynik[1] = 0x05;
            Wynik[2] = 0x80;
            Wynik[3] = 0x59;
            Wynik[4] = 0x4D;

            WyslijRS(Wynik);

            // Short pause before reading; OdbierzRS itself waits up to 2.4 s for the first byte.
            Thread.Sleep(10);
            Wynik = OdbierzRS();
            Wynik = new byte[16];
            Wynik[0] = 0x01;
            Wynik[1] = 0x10;
            Wynik[2] = 0x10;
            Wynik[3] = 0x26;

            Wynik[4] = 0x00;
            Wynik[5] = 0x00;
            Wynik[6] = 0x00;
            Wynik[7] = 0x00;
            Wynik[8] = 0x00;
            Wynik[9] = 0x00;
            Wynik[10] = 0x00;
            Wynik[11] = 0x00;

            Wynik[12] = 0x00;
            Wynik[13] = 0x00;
            Wynik[14] = 0x01;
            Wynik[15] = 0x0B;

            WyslijRS(Wynik);

            Thread.Sleep(10);
            Wynik = OdbierzRS();

            bool blad = false;
            if (Wynik.Length < 14)
            {
                blad = true;
            }
            else
            {
                if (Wynik.Length != Wynik[1])
                {
                    blad = true;
                }
            }

            if(blad)
            {
                try { m_PortRS.Close(); }
                catch (Exception) { }
                return new byte[0];

            }
            Wynik = new byte[5];
            Wynik[0] = 0x01;
            Wynik[1] = 0x05;
            Wynik[2] = 0x94;
            Wynik[3] = 0x0B;
            Wynik[4] = 0xF8;

            WyslijRS(Wynik);

            Thread.Sleep(10);
            Wynik = OdbierzRS();


            m_PortRS.Close();

            return Wynik;
        }
    }
}
