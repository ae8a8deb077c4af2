/*
 * Maps each payment terminal type to its connection type. PolCard appears twice, once over IP and
 * once over a COM port.
 */
using System.Collections.Generic;

namespace CommonDeviceCommunication.Enums
{
    public class EnumTerminalTypeXConnectionType
    {
        /// <summary>
        /// A fresh list is built on each read. Callers searching it by terminal type get at most
        /// one pair per type.
        /// </summary>
        public static List<KeyValuePair<EnumPaymentTerminalsType, DeviceConnectionType>> KeyValuePair
        {
            get
            {
                return new List<KeyValuePair<EnumPaymentTerminalsType, DeviceConnectionType>>()
                {
                   TypeXConnection(EnumPaymentTerminalsType.PayOne, DeviceConnectionType.IP),
                   TypeXConnection(EnumPaymentTerminalsType.PolCard, DeviceConnectionType.IP),
                   TypeXConnection(EnumPaymentTerminalsType.PolCardComPort, DeviceConnectionType.COMPORT),
                };
            }
        }

        private static KeyValuePair<EnumPaymentTerminalsType, DeviceConnectionType> TypeXConnection(EnumPaymentTerminalsType type, DeviceConnectionType connection)
        {
            return new KeyValuePair<EnumPaymentTerminalsType, DeviceConnectionType>(type, connection);
        }
    }
}
