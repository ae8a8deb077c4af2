using System.Collections.Concurrent;
using System.Text;
using CommonDeviceCommunication.DrukarkaFiskalna;
using CommonDeviceCommunication.Enums;
using Stubs.PosnetPrinter;
using Xunit;

namespace HotelOnline.Tests.Fiscal
{
    // FiscalPrinterLoop with a POSNET printer on TCP (the stand-in), started as the program's start will.
    public class FiscalPrinterLoopTests : IDisposable
    {
        readonly PosnetPrinterServer printer = new PosnetPrinterServer(0, receiptsSoFar: 41, invoicesSoFar: 6);
        readonly FiscalPrinterLoop loop = new FiscalPrinterLoop();
        readonly BlockingCollection<FiscalPrinterLoop.OnCommandCompletionEventArgs> completed = new();

        public FiscalPrinterLoopTests()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            FiscalPrinterLoop.Instance = loop;
            loop.OnCommandCompletion += (s, e) => completed.Add(e);
            Assert.True(loop.Start((int)FiscalPrinterType.POSNETProtocol, (int)FiscalPrinterType.None, "127.0.0.1:" + printer.Port, string.Empty));
        }

        public void Dispose()
        {
            loop.Stop();
            foreach (var r in MagazynKolejkiRozkazow.Singleton.ListaRozkazow(out _).ToList())
                MagazynKolejkiRozkazow.Singleton.Usun(r);
            FiscalPrinterLoop.Instance = null;
            printer.Dispose();
        }

        FiscalPrinterLoop.OnCommandCompletionEventArgs Next()
        {
            Assert.True(completed.TryTake(out var e, TimeSpan.FromSeconds(30)), "no OnCommandCompletion");
            return e;
        }

        static RozkazDF Paragon(params RozkazDFLinijka[] linijki)
        {
            var r = new RozkazDF(EnumRodzajOperacji.Paragon) { NumerRachunku = "17", FormaPlatnosci = "Gotówka", Operator = "Recepcja" };
            r.Linijki.AddRange(linijki);
            return r;
        }

        [Fact]
        public void Receipt_with_two_VAT_rates_prints_and_reports_the_printers_number()
        {
            var r = Paragon(
                new RozkazDFLinijka("Nocleg", "", 1, 200m, 200m, 1, 1, false),
                new RozkazDFLinijka("Śniadanie", "", 2, 25.50m, 25.50m, 1, 2, false));
            r.IsOpenDrawer = true;
            Assert.True(loop.WrzucRozkaz(r));

            var e = Next();
            Assert.True(e.IsSuccess);
            var receipt = Assert.Single(printer.Documents, d => d.Kind == "Paragon fiskalny");
            Assert.Equal(42, receipt.Number);
            Assert.Equal(42, e.RozkazDF.NumerParagonu);
            Assert.Equal(251m, receipt.Total);
            Assert.Equal(EnumStatusParagonu.Wydrukowany, e.RozkazDF.StatusParagonu);
            Assert.True(e.RozkazDF.PFNID > 0);
            Assert.Equal(1, printer.DrawerOpenings);
            Assert.Contains(receipt.Lines, l => l.EndsWith("= 200.00 A"));
            Assert.Contains(receipt.Lines, l => l.EndsWith("= 51.00 B"));
            Assert.Contains("17", receipt.Lines);
        }

        [Fact]
        public void Invoice_prints_with_its_buyer_and_reports_the_invoice_number()
        {
            var r = new RozkazDF(EnumRodzajOperacji.Faktura) { NumerFaktury = "FV 5/2025", NIP = "5260001246", NazwaKlienta1 = "Hotelarz Sp. z o.o.", Ulica = "Długa 1", Miasto = "Kraków", FormaPlatnosci = "Przelew" };
            r.Linijki.Add(new RozkazDFLinijka("Nocleg", "", 3, 180m, 180m, 1, 2, false));
            Assert.True(loop.WrzucRozkaz(r));

            var e = Next();
            Assert.True(e.IsSuccess);
            var invoice = Assert.Single(printer.Documents, d => d.Kind == "Faktura");
            Assert.Equal(7, invoice.Number);
            Assert.Equal(540m, invoice.Total);
            Assert.Equal(invoice.Number, e.RozkazDF.NumerParagonu);
            Assert.Contains("5260001246", invoice.Lines);
            Assert.Contains("FV 5/2025", invoice.Lines);
        }

        [Fact]
        public void Daily_report_queued_before_a_receipt_both_print_in_order()
        {
            Assert.True(loop.WrzucRozkaz(new RozkazDF(EnumRodzajOperacji.RaportDobowy)));
            Assert.True(loop.WrzucRozkaz(Paragon(new RozkazDFLinijka("Parking", "", 1, 30m, 30m, 1, 1, false))));

            Assert.True(Next().IsSuccess);
            Assert.True(Next().IsSuccess);
            Assert.Equal(new[] { "Raport dobowy", "Paragon fiskalny" }, printer.Documents.Select(d => d.Kind));
        }

        [Fact]
        public void Printer_error_fails_the_receipt_cancels_it_and_reports_the_error()
        {
            // VAT rate F is not programmed in the printer: it refuses the line
            Assert.True(loop.WrzucRozkaz(Paragon(
                new RozkazDFLinijka("Nocleg", "", 1, 200m, 200m, 1, 1, false),
                new RozkazDFLinijka("Bon", "", 1, 10m, 10m, 1, 6, false))));

            var e = Next();
            Assert.False(e.IsSuccess);
            Assert.StartsWith("Błąd:", e.RozkazDF.Wynik);
            Assert.Contains("[" + PosnetPrinterServer.ErrVat + "]", e.RozkazDF.Wynik);
            Assert.Equal(EnumStatusParagonu.BladWydruku, e.RozkazDF.StatusParagonu);
            Assert.DoesNotContain(printer.Documents, d => d.Kind == "Paragon fiskalny");
            Assert.Contains("ANULOWANO", printer.PrintedLines);
        }
    }
}
