// Spire.Pdf replacement (stand-in): the print settings PdfPrinterService sets: printer name, print controller,
// page range, and the BeginPrint / EndPrint events of the print job.
using System.Drawing.Printing;

namespace Spire.Pdf.Print
{
    public class PdfPrintSettings
    {
        public string PrinterName { get; set; }

        // The GDI print controller of a Windows printer; the stand-in printer is no GDI device and does not drive it.
        public PrintController PrintController { get; set; }

        public event PrintEventHandler BeginPrint;
        public event PrintEventHandler EndPrint;

        internal int? FromPage { get; private set; }
        internal int? ToPage { get; private set; }

        public void SelectPageRange(int fromPage, int toPage)
        {
            FromPage = fromPage;
            ToPage = toPage;
        }

        internal void RaiseBeginPrint(object sender) => BeginPrint?.Invoke(sender, new PrintEventArgs());

        internal void RaiseEndPrint(object sender) => EndPrint?.Invoke(sender, new PrintEventArgs());
    }
}
