/*
 * Int result code with Brak = 0, Poprawnie = 1, SchodekPodatkowy = 2 and Innyblad fixed at 255.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    public enum EnumWynikLinijki : int
    {
        Brak = 0,
        Poprawnie,
        SchodekPodatkowy,
        Innyblad = 255,
    }
}
