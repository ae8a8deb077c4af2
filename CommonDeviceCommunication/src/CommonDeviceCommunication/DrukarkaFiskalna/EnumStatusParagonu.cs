using System;
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    public enum EnumStatusParagonu : byte
    {
        Wpisany = 0, //Nie wyslany nawet na drukarke
        WyslanyDoDrukarki,
        Wydrukowany, //Drukarka zakonczyla operacje wydruku
        AnulowanyKsiegowo,
        BladWydruku,
        /// <summary>
        /// Brak is 255, the byte maximum, clear of the implicit statuses 0 to 4.
        /// </summary>
        Brak = Byte.MaxValue,
    }
}
