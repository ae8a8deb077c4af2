/*
 * Bundles the fiscal printer, card reader and terminal settings for a position; the constructor
 * creates each part, so none is null after default construction. The two parent-position
 * properties have no DataMember, so data-contract serialization leaves them out.
 */
using System.Runtime.Serialization;

using System;

namespace ApplicationCommon.StarterConfiguration;

[Serializable]
[DataContract]
public class StarterConfiguration
{
    public StarterConfiguration()
    {
        FiscalPrinterConnectionsSettings = new FiscalPrinterConnectionsSettings();
        CardReaderSettings = new CardReaderSettings();
        TerminalConfiguration = new TerminalConfiguration();
    }

    [DataMember]
    public FiscalPrinterConnectionsSettings FiscalPrinterConnectionsSettings { get; set; }

    [DataMember]
    public CardReaderSettings CardReaderSettings { get; set; }

    [DataMember]
    public TerminalConfiguration TerminalConfiguration { get; set; }

    public string ParentPositionName { get; set; }

    public int? ParentPositionNameID { get; set; }
}
