/*
 * Data-contract settings for up to two fiscal printer connections. The constructor fills only the
 * first printer, and only when a type is given. With null it leaves FiscalPrinterType1 0 and the
 * connection null. The second printer is set through its properties, and its type stays null when
 * unset.
 */
using System.Runtime.Serialization;

using System;

namespace ApplicationCommon.StarterConfiguration;

[Serializable]
[DataContract]
public class FiscalPrinterConnectionsSettings
{
    public FiscalPrinterConnectionsSettings()
    {
    }

    public FiscalPrinterConnectionsSettings(int? fiscalPrinterType1, string fiscalPrinterConnection1)
    {
        if (fiscalPrinterType1.HasValue)
        {
            FiscalPrinterType1 = fiscalPrinterType1.Value;
            FiscalPrinterConnection1 = fiscalPrinterConnection1;
        }
    }
    [DataMember]
    public int FiscalPrinterType1 { get; set; }

    [DataMember]
    public int? FiscalPrinterType2 { get; set; }

    [DataMember]
    public string FiscalPrinterConnection1 { get; set; }

    [DataMember]
    public string FiscalPrinterConnection2 { get; set; }
}
