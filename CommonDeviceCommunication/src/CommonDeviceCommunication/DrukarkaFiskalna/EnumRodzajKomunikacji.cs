/*
 * Byte enum naming the HTTP-style methods POST, GET and DELETE, with Brak as the zero default.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    public enum EnumRodzajKomunikacji : byte
    {
        Brak = 0,
        POST = 1,
        GET = 2,
        DELETE = 3,
    }
}
