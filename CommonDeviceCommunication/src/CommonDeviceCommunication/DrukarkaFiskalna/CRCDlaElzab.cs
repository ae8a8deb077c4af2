/*
 * Computes a 16-bit CRC with the reflected polynomial 0xA001, starting from 0 and with no final
 * XOR. The constructor fills a 256-entry lookup table once, ComputeChecksum folds each input byte
 * through that table, and ComputeChecksumBytes turns the result into two bytes.
 */
using System;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    public class CRCDlaElzab
    {
        public CRCDlaElzab()
        {
            ushort value;
            ushort temp;
            // The field initializer has already allocated the 256-entry table. Each entry holds
            // the CRC of one byte value, worked out bit by bit with the low bit first.
            for (ushort i = 0; i < table.Length; ++i)
            {
                value = 0;
                temp = i;
                for (byte j = 0; j < 8; ++j)
                {
                    if (((value ^ temp) & 0x0001) != 0)
                    {
                        value = (ushort)((value >> 1) ^ polynomial);
                    }
                    else
                    {
                        value >>= 1;
                    }
                    temp >>= 1;
                }
                table[i] = value;
            }
        }

        private ushort[] table = new ushort[256];
        const ushort polynomial = 0xA001;

        public ushort ComputeChecksum(byte[] bytes)
        {

            ushort crc = 0;
            for (int i = 0; i < bytes.Length; ++i)
            {
                // The low byte of the running CRC XOR the input byte picks the table entry. For
                // example, crc 0 and input byte 0x01 give index 1.
                byte index = (byte)(crc ^ bytes[i]);
                crc = (ushort)((crc >> 8) ^ table[index]);
            }
            return crc;
        }

        //Metoda do rozszerzania tablicy
        protected byte[] SumaTabel(byte[] Jedna, byte[] Druga, int IloscZnakowDrugiejTabeli)
        {
            // When nothing is to be appended, the first array itself is returned, not a copy.
            if (IloscZnakowDrugiejTabeli == 0) return Jedna;

            byte[] Suma = new byte[Jedna.Length + IloscZnakowDrugiejTabeli];
            Buffer.BlockCopy(Jedna, 0, Suma, 0, Jedna.Length);
            Buffer.BlockCopy(Druga, 0, Suma, Jedna.Length, IloscZnakowDrugiejTabeli);
            return Suma;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            // BitConverter uses the machine's byte order, so on a little-endian host the low CRC
            // byte comes first.
            return BitConverter.GetBytes(ComputeChecksum(bytes));
        }
    }
}
