// Stand-in for Portalum.Zvt (not served here): the configuration types AuthorizationPayOne reads.
namespace Portalum.Zvt
{
    public enum Language
    {
        English,
        German
    }

    public class ZvtClientConfig
    {
        /// <summary>Value of BMP 02 (maximum number of status informations) sent with an authorisation.</summary>
        public byte GetAsyncCompletionInfoLimit { get; set; } = 0x01;
    }

    public class RegistrationConfig
    {
        public bool ReceiptPrintoutForPaymentFunctionsViaCashRegister { get; set; } = true;
        public bool ReceiptPrintoutForAdministrationFunctionsViaCashRegister { get; set; } = true;
        public bool SendIntermediateStatusInformation { get; set; } = true;
        public bool AllowStartPaymentViaPaymentTerminal { get; set; }
        public bool AllowAdministrationViaPaymentTerminal { get; set; }
        public bool ServiceMenuIsDisabledOnFunctionKey { get; set; }
        public bool TextAtDisplayInCapitalLettersAtThePaymentTerminal { get; set; }
        public bool ActivateTlvSupport { get; set; } = true;

        /// <summary>Registration config byte (bit 1 payment receipts by the ECR, bit 2 administration receipts by
        /// the ECR, bit 3 intermediate status wanted, bit 4/5 functions may not be started on the terminal).</summary>
        public byte GetConfigByte()
        {
            byte b = 0;
            if (ReceiptPrintoutForPaymentFunctionsViaCashRegister) b |= 0x02;
            if (ReceiptPrintoutForAdministrationFunctionsViaCashRegister) b |= 0x04;
            if (SendIntermediateStatusInformation) b |= 0x08;
            if (!AllowStartPaymentViaPaymentTerminal) b |= 0x10;
            if (!AllowAdministrationViaPaymentTerminal) b |= 0x20;
            return b;
        }

        public byte GetServiceByte()
        {
            byte b = 0;
            if (ServiceMenuIsDisabledOnFunctionKey) b |= 0x01;
            if (TextAtDisplayInCapitalLettersAtThePaymentTerminal) b |= 0x02;
            return b;
        }
    }
}

namespace Portalum.Zvt.Helpers
{
    using System.Collections.Generic;

    public static class PackageHelper
    {
        /// <summary>APDU: class and instruction bytes, length (one byte, or FF and two bytes little endian), data.</summary>
        public static byte[] Create(byte[] controlField, IEnumerable<byte> data)
        {
            var body = new List<byte>(data ?? new byte[0]);
            var package = new List<byte>(controlField);
            if (body.Count < 0xFF)
            {
                package.Add((byte)body.Count);
            }
            else
            {
                package.Add(0xFF);
                package.Add((byte)(body.Count & 0xFF));
                package.Add((byte)(body.Count >> 8));
            }
            package.AddRange(body);
            return package.ToArray();
        }
    }
}
