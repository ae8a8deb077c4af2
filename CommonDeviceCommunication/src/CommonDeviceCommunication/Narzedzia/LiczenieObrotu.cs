/*
 * Holds a public integer count and a decimal amount, both set to zero by the constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace CommonDeviceCommunication.Narzedzia
{
    public class LiczenieObrotu
    {
        public Int32 Ilosc;
        public Decimal Kwota;

        public LiczenieObrotu()
        {
            Ilosc = 0;
            Kwota = 0;
        }
    }
}
