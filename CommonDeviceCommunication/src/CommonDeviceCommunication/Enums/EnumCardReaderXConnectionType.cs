/*
 * Maps each card reader kind to the connection type it uses. A reader mapped to NONE has no port
 * or address to configure.
 */
using System.Collections.Generic;

namespace CommonDeviceCommunication.Enums
{
    public class EnumCardReaderXConnectionType
    {
        /// <summary>
        /// A new list is built on every read, so changes a caller makes to the returned list are
        /// lost on the next read.
        /// </summary>
        public static List<KeyValuePair<EnumCardReader, DeviceConnectionType>> KeyValuePair
        {
            get
            {
                return new List<KeyValuePair<EnumCardReader, DeviceConnectionType>>()
                {
                   TypeXConnection(EnumCardReader.NetronicPacDug, DeviceConnectionType.COMPORT),
                   TypeXConnection(EnumCardReader.Netronic, DeviceConnectionType.COMPORT),
                   TypeXConnection(EnumCardReader.KeyboardReader, DeviceConnectionType.NONE),
                };
            }
        }

        /// <summary>
        /// Only pairs an enum value with its connection type, to keep the list above short.
        /// </summary>
        private static KeyValuePair<EnumCardReader, DeviceConnectionType> TypeXConnection(EnumCardReader type, DeviceConnectionType connection)
        {
            return new KeyValuePair<EnumCardReader, DeviceConnectionType>(type, connection);
        }
    }
}
