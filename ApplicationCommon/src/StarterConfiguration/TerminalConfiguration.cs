/*
 * Data-contract settings for a payment terminal: type, connection, parameters and two print flags.
 */
using System.Runtime.Serialization;

using System;

namespace ApplicationCommon.StarterConfiguration;

[Serializable]
[DataContract]
public class TerminalConfiguration
{
    public TerminalConfiguration()
    {

    }
    /// <summary>
    /// Fields are set only when a terminal type is given; otherwise every property keeps its
    /// default. Null flags become false through GetValueOrDefault, and with no terminal type the
    /// connection and parameters arguments are ignored.
    /// </summary>
    public TerminalConfiguration(int? enumTerminalType, string connection, string parameters, bool? isPrintPaymentConfigmationOnFiscalPrinter, bool? isAlwaysPrintPaymentConfirmationCopy)
    {
        if (enumTerminalType.HasValue)
        {
            EnumTerminalType = enumTerminalType.Value;

            Connection = connection;
            Parameters = parameters;
            IsPrintPaymentConfigmationOnFiscalPrinter = isPrintPaymentConfigmationOnFiscalPrinter.GetValueOrDefault();
            IsAlwaysPrintPaymentConfirmationCopy = isAlwaysPrintPaymentConfirmationCopy.GetValueOrDefault();
        }
    }
    [DataMember]
    public int EnumTerminalType { get; set; }

    [DataMember]
    public string Connection { get; set; }

    [DataMember]
    public string Parameters { get; set; }

    [DataMember]
    public bool IsPrintPaymentConfigmationOnFiscalPrinter { get; set; }

    [DataMember]
    public bool IsAlwaysPrintPaymentConfirmationCopy { get; set; }
}
