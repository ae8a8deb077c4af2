// Stand-in printer (device stand-in for the desk's printer): a folder named by the printer, under the folder
// given by STANDIN_PRINTERS_DIR (else <temp>/printers); each printed page becomes one file holding the
// page's content stream, named by print time, job and page number.
using System;
using System.IO;
using System.Threading;

namespace Spire.Pdf.Print
{
    internal class StandInPrinter
    {
        private static int _jobs;
        private readonly string _folder;
        private readonly int _job = Interlocked.Increment(ref _jobs);

        internal StandInPrinter(string printerName)
        {
            var baseFolder = Environment.GetEnvironmentVariable("STANDIN_PRINTERS_DIR");
            if (string.IsNullOrEmpty(baseFolder))
                baseFolder = Path.Combine(Path.GetTempPath(), "printers");
            _folder = Path.Combine(baseFolder, printerName ?? "");
            Directory.CreateDirectory(_folder);
        }

        internal void PrintPage(int pageNumber, byte[] content)
        {
            File.WriteAllBytes(Path.Combine(_folder, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-job{_job}-page{pageNumber}.txt"), content);
        }
    }
}
