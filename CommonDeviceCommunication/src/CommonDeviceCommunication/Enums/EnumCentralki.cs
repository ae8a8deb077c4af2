/*
 * Byte enum of sixteen members numbered implicitly from Brak = 0 to Telecube = 15, each with a
 * Display name that equals its member name. Only Brak has an explicit value, so inserting or
 * reordering members renumbers every later one.
 */
using System.ComponentModel.DataAnnotations;

namespace CommonDeviceCommunication.Enums
{
    public enum EnumCentralki : byte
    {
        [Display(Name = "Brak")]
        Brak = 0,

        [Display(Name = "Wirtualna")]
        Wirtualna,

        [Display(Name = "Slican")]
        Slican,

        [Display(Name = "FritzBox")]
        FritzBox,

        [Display(Name = "Tapi")]
        Tapi,

        [Display(Name = "Platan")]
        Platan,

        [Display(Name = "Telbaza")]
        Telbaza,

        [Display(Name = "ITAPI3")]
        ITAPI3,

        [Display(Name = "NFON")]
        NFON,

        [Display(Name = "AutoInsert")]
        AutoInsert,

        [Display(Name = "Telesis")]
        Telesis,

        [Display(Name = "AlcatelPL")]
        AlcatelPL,

        [Display(Name = "DKCaller")]
        DKCaller,

        [Display(Name = "S4HCaller")]
        S4HCaller,

        [Display(Name = "HTTPList")]
        HTTPList,

        /// <summary>
        /// Telecube is the last member at 15, so a member appended after it takes 16.
        /// </summary>
        [Display(Name = "Telecube")]
        Telecube
    }
}
