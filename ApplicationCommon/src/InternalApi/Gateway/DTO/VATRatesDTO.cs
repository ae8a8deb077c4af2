/*
 * Transfers a list of VAT rates, each with an id, a number, a symbol, a percentage, a start date
 * and two flags.
 */
using System;
using System.Collections.Generic;

namespace ApplicationCommon.InternalApi.Gateway.DTO
{
    public class VATRatesDTO
    {
        /// <summary>
        /// Starts as an empty list, so a default instance has no null collection.
        /// </summary>
        public List<VATRate> VATRates { get; set; } = new List<VATRate>();

        public VATRatesDTO() { }

        public VATRatesDTO(List<VATRate> vATRates)
        {
            // The constructor rejects a null list, although the property setter still accepts one.
            VATRates = vATRates ?? throw new ArgumentNullException(nameof(vATRates));
        }

        public class VATRate
        {
            public string VAT_Symbol { get; set; } = "";

            public VATRate() { }

            /// <summary>
            /// Only the symbol is null-checked, because every other argument is a value type.
            /// </summary>
            public VATRate(Int32 vAT_ID, byte vAT_Nr, string vAT_Symbol, decimal vAT_Procent, DateTime vAT_DataOd, bool vAT_CzyZwolniona, bool vAT_CzyNiePodlega)
            {
                VAT_ID = vAT_ID;
                VAT_Nr = vAT_Nr;
                VAT_Symbol = vAT_Symbol ?? throw new ArgumentNullException(nameof(vAT_Symbol));
                VAT_Procent = vAT_Procent;
                VAT_DataOd = vAT_DataOd;
                VAT_CzyZwolniona = vAT_CzyZwolniona;
                VAT_CzyNiePodlega = vAT_CzyNiePodlega;
            }

            public Int32 VAT_ID { get; set; }
            public byte VAT_Nr { get; set; }
            public decimal VAT_Procent { get; set; }
            public DateTime VAT_DataOd { get; set; }
            public bool VAT_CzyZwolniona { get; set; }
            public bool VAT_CzyNiePodlega { get; set; }
        }
    }
}
