/*
 * Maps each fiscal printer protocol to the connection it uses. Each protocol family appears twice:
 * one entry connects over IP, and its RS-suffixed twin connects over a COM port.
 */
using System.Collections.Generic;
using System.IO.Ports;

namespace CommonDeviceCommunication.Enums
{
    public static  class EnumFiscalPrinterTypeXConnectionType
    {       
        /// <summary>
        /// A fresh list is built on every read, so callers cannot alter the shared mapping. Looking
        /// up a printer type that is not listed here finds no entry.
        /// </summary>
        public static List<KeyValuePair<FiscalPrinterType, DeviceConnectionType>> KeyValuePair
        {
            get
            {
                return new List<KeyValuePair<FiscalPrinterType, DeviceConnectionType>>()
                {
                   TypeXConnection(FiscalPrinterType.ElzabSTX, DeviceConnectionType.IP),
                   TypeXConnection(FiscalPrinterType.ElzabSTXRS, DeviceConnectionType.COMPORT),
                   TypeXConnection(FiscalPrinterType.POSNETProtocol, DeviceConnectionType.IP),
                   TypeXConnection(FiscalPrinterType.POSNETProtocolRS, DeviceConnectionType.COMPORT),
                   TypeXConnection(FiscalPrinterType.NovitusXML, DeviceConnectionType.IP),
                   TypeXConnection(FiscalPrinterType.NovitusXMLRS, DeviceConnectionType.COMPORT),
                };
            }
        }

        /// <summary>
        /// Only pairs an enum value with its connection type, to keep the list above short.
        /// </summary>
        private static KeyValuePair<FiscalPrinterType, DeviceConnectionType> TypeXConnection(FiscalPrinterType type, DeviceConnectionType connection)
        {
            return new KeyValuePair<FiscalPrinterType, DeviceConnectionType>(type, connection);
        }
    }
}
