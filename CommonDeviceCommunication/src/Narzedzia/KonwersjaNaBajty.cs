/*
 * Turns int and long values into byte arrays of a chosen length by taking their low-order bytes
 * from BitConverter, either in the machine's byte order or reversed. A length larger than the
 * value's size (4 for int, 8 for long) throws IndexOutOfRangeException.
 */
using System;

namespace Narzedzia
{
    public static class KonwersjaNaBajty
    {
        /// <summary>
        /// Kowersja datyczasu na bajty
        /// </summary>
        public static byte[] ZamienNaBajtyLong(long Dana, byte Dlugosc)
        {
            byte[] bajty = new byte[Dlugosc];
            byte[] daneZBajtow = BitConverter.GetBytes(Dana);
            for (int i = 0; i < Dlugosc; ++i)
                bajty[i] = daneZBajtow[i];
            return bajty;
        }

        /// <summary>
        /// On a little-endian host, 0x0102 with length 2 gives {0x01, 0x02}, most significant byte
        /// first.
        /// </summary>
        public static byte[] ZamienNaBajty(this int Dana, byte Dlugosc)
        {
            byte[] bajty = new byte[Dlugosc];
            byte[] daneZBajtow = BitConverter.GetBytes(Dana);
            for (int i = 0; i < Dlugosc; ++i)
                bajty[i] = daneZBajtow[Dlugosc - 1 - i];
            return bajty;
        }

        public static byte[] ZamienNaBajtyWprost(int Dana, byte Dlugosc)
        {
            byte[] bajty = new byte[Dlugosc];
            byte[] daneZBajtow = BitConverter.GetBytes(Dana);
            for (int i = 0; i < Dlugosc; ++i)
                bajty[i] = daneZBajtow[i];
            return bajty;
        }
    }
}
