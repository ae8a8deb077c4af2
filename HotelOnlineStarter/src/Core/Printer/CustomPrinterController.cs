/*
 * Print controller used for each PDF page job, built on the standard print controller. Exceptions
 * thrown by the base start and end hooks are caught and dropped, so the job carries on.
 * OnStartPage delegates to the base and rethrows whatever it throws, so page-level failures still
 * reach the caller.
 */
using System.Drawing.Printing;

namespace HotelOnlineStarter.Core.Printer
{
    class CustomPrinterController : StandardPrintController
    {
        public CustomPrinterController() : base()
        {
        }

        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            try
            {
                base.OnStartPrint(document, e);
            }
            catch (Exception ex)
            {
            }
        }

        public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
        {
            try
            {
                base.OnEndPrint(document, e);
            }
            catch (Exception ex)
            {
            }
        }

        public override System.Drawing.Graphics? OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            try
            {
                var printRange = e.PageSettings.PrinterSettings.PrintRange;
                var fromPage = e.PageSettings.PrinterSettings.FromPage;
                var toPage = e.PageSettings.PrinterSettings.ToPage;
                return base.OnStartPage(document, e);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
