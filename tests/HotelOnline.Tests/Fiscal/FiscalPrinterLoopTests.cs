/*
 * Runs FiscalPrinterLoop against a PosnetPrinterServer on a loopback TCP port, either as the first
 * POSNET printer or, after OnlySecondPrinter restarts the loop, as the second. Each test queues
 * RozkazDF commands with WrzucRozkaz and waits for OnCommandCompletion events gathered in a
 * blocking collection. It then checks the event's command fields against the documents, lines and
 * drawer openings the server recorded. The constructor sets the static FiscalPrinterLoop.Instance.
 * Dispose stops the loop, empties the shared MagazynKolejkiRozkazow queue and clears Instance, so
 * no command is left for the next test.
 */
using System.Collections.Concurrent;
using System.Text;
using CommonDeviceCommunication.DrukarkaFiskalna;
using CommonDeviceCommunication.Enums;
using Narzedzia;
using Stubs.PosnetPrinter;
using Xunit;

namespace HotelOnline.Tests.Fiscal
{
    // FiscalPrinterLoop with a POSNET printer on TCP (the stand-in), started as the program's start will.
    public class FiscalPrinterLoopTests : IDisposable
    {
        /// <summary>
        /// With 41 receipts and 6 invoices already counted, the first receipt here is expected as
        /// 42 and the first invoice as 7.
        /// </summary>
        readonly PosnetPrinterServer printer = new PosnetPrinterServer(0, receiptsSoFar: 41, invoicesSoFar: 6);
        FiscalPrinterLoop loop = new FiscalPrinterLoop();
        /// <summary>
        /// Completion events are raised by the loop; the blocking collection lets the test thread
        /// take them one at a time, in order.
        /// </summary>
        readonly BlockingCollection<FiscalPrinterLoop.OnCommandCompletionEventArgs> completed = new();

        public FiscalPrinterLoopTests()
        {
            // On .NET, legacy code-page encodings are available through Encoding.GetEncoding only
            // after this provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            FiscalPrinterLoop.Instance = loop;
            loop.OnCommandCompletion += (s, e) => completed.Add(e);
            // The first printer is POSNET at the server's address and the second is None, so only
            // the first connection string is filled.
            Assert.True(loop.Start((int)FiscalPrinterType.POSNETProtocol, (int)FiscalPrinterType.None, "127.0.0.1:" + printer.Port, string.Empty));
        }

        public void Dispose()
        {
            loop.Stop();
            // ToList takes a copy, so removing commands does not alter the sequence being
            // enumerated.
            foreach (var r in MagazynKolejkiRozkazow.Singleton.ListaRozkazow(out _).ToList())
                MagazynKolejkiRozkazow.Singleton.Usun(r);
            FiscalPrinterLoop.Instance = null;
            printer.Dispose();
        }

        FiscalPrinterLoop.OnCommandCompletionEventArgs Next()
        {
            // The 30 s bound makes a stalled loop fail the test instead of blocking it.
            Assert.True(completed.TryTake(out var e, TimeSpan.FromSeconds(30)), "no OnCommandCompletion");
            return e;
        }

        // the position has only the second fiscal printer (the stand-in)
        void OnlySecondPrinter()
        {
            loop.Stop();
            // The new loop has no subscribers, so the completion handler is attached again before
            // Start.
            loop = new FiscalPrinterLoop();
            FiscalPrinterLoop.Instance = loop;
            loop.OnCommandCompletion += (s, e) => completed.Add(e);
            Assert.True(loop.Start((int)FiscalPrinterType.None, (int)FiscalPrinterType.POSNETProtocol, string.Empty, "127.0.0.1:" + printer.Port));
        }

        static RozkazDF Paragon(params RozkazDFLinijka[] linijki)
        {
            // NumerRachunku "17" is expected among the printed lines of the receipt test.
            var r = new RozkazDF(EnumRodzajOperacji.Paragon) { NumerRachunku = "17", FormaPlatnosci = "Gotówka", Operator = "Recepcja" };
            r.Linijki.AddRange(linijki);
            return r;
        }

        [Fact]
        public void Receipt_with_two_VAT_rates_prints_and_reports_the_printers_number()
        {
            // Quantities and rates give 1 × 200 at rate 1 and 2 × 25.50 = 51 at rate 2, totalling
            // 251. The asserted lines show rate 1 printed as A and rate 2 as B.
            var r = Paragon(
                new RozkazDFLinijka("Nocleg", "", 1, 200m, 200m, 1, 1, false),
                new RozkazDFLinijka("Śniadanie", "", 2, 25.50m, 25.50m, 1, 2, false));
            // With IsOpenDrawer set, exactly one drawer opening is expected alongside the receipt.
            r.IsOpenDrawer = true;
            Assert.True(loop.WrzucRozkaz(r));

            var e = Next();
            Assert.True(e.IsSuccess);
            var receipt = Assert.Single(printer.Documents, d => d.Kind == "Paragon fiskalny");
            Assert.Equal(42, receipt.Number);
            Assert.Equal(42, e.RozkazDF.NumerParagonu);
            Assert.Equal(251m, receipt.Total);
            Assert.Equal(EnumStatusParagonu.Wydrukowany, e.RozkazDF.StatusParagonu);
            // A positive PFNID is expected on the command once the receipt has printed.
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
            // 3 × 180 gives the 540 total, and the invoice takes number 7 after the six counted at
            // start.
            r.Linijki.Add(new RozkazDFLinijka("Nocleg", "", 3, 180m, 180m, 1, 2, false));
            Assert.True(loop.WrzucRozkaz(r));

            var e = Next();
            Assert.True(e.IsSuccess);
            var invoice = Assert.Single(printer.Documents, d => d.Kind == "Faktura");
            Assert.Equal(7, invoice.Number);
            Assert.Equal(540m, invoice.Total);
            // For an invoice, NumerParagonu carries the invoice number.
            Assert.Equal(invoice.Number, e.RozkazDF.NumerParagonu);
            Assert.Contains("5260001246", invoice.Lines);
            Assert.Contains("FV 5/2025", invoice.Lines);
        }

        [Fact]
        public void Daily_report_queued_before_a_receipt_both_print_in_order()
        {
            // The daily report is queued first and must be printed first, as the document order
            // asserted below shows.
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

            // The refused line fails the whole receipt: Wynik carries "Błąd:" and the printer's
            // error code in brackets, no receipt is recorded, and a cancellation line is printed.
            var e = Next();
            Assert.False(e.IsSuccess);
            Assert.StartsWith("Błąd:", e.RozkazDF.Wynik);
            Assert.Contains("[" + PosnetPrinterServer.ErrVat + "]", e.RozkazDF.Wynik);
            Assert.Equal(EnumStatusParagonu.BladWydruku, e.RozkazDF.StatusParagonu);
            Assert.DoesNotContain(printer.Documents, d => d.Kind == "Paragon fiskalny");
            Assert.Contains("ANULOWANO", printer.PrintedLines);
        }

        [Fact]
        public void Receipt_after_the_goods_check_starts_with_its_own_fields_only()
        {
            // Parametry is static and shared by all tests, so the flag is reset in finally.
            Parametry.CzyKontrolaSchodkaPodatkowego = true;
            try
            {
                Assert.True(loop.WrzucRozkaz(Paragon(new RozkazDFLinijka("Nocleg", "", 1, 200m, 200m, 1, 1, false))));

                Assert.True(Next().IsSuccess);
                Assert.Single(printer.Documents, d => d.Kind == "Paragon fiskalny");
            }
            finally
            {
                Parametry.CzyKontrolaSchodkaPodatkowego = false;
            }
        }

        [Fact]
        public void Only_the_second_printer_a_receipt_for_it_prints_and_reports_its_command()
        {
            OnlySecondPrinter();
            // The sixth argument is 2 here, as in each receipt queued after OnlySecondPrinter.
            var r = Paragon(new RozkazDFLinijka("Nocleg", "", 1, 200m, 200m, 2, 1, false));
            Assert.True(loop.WrzucRozkaz(r));

            var e = Next();
            Assert.True(e.IsSuccess);
            // The completion event must carry the same command that was queued, identified by ID.
            Assert.Equal(r.ID, e.RozkazDF.ID);
            var receipt = Assert.Single(printer.Documents, d => d.Kind == "Paragon fiskalny");
            Assert.Equal(receipt.Number, r.NumerParagonu);
        }

        [Fact]
        public void Only_the_second_printer_a_display_text_does_not_stop_the_loop()
        {
            OnlySecondPrinter();
            // A display text sent to this loop must not stop it; the receipt queued next still has
            // to print.
            loop.WyslijDoWyswietlaczaDrukarki("Witamy");
            Assert.True(loop.WrzucRozkaz(Paragon(new RozkazDFLinijka("Parking", "", 1, 30m, 30m, 2, 1, false))));

            Assert.True(Next().IsSuccess);
            Assert.Single(printer.Documents, d => d.Kind == "Paragon fiskalny");
        }

        [Fact]
        public void Only_the_second_printer_a_command_for_the_first_fails_and_leaves_the_queue()
        {
            OnlySecondPrinter();
            // A drawer opening with no lines is expected to fail with only the second printer set,
            // and to leave the queue empty without any drawer opening.
            Assert.True(loop.WrzucRozkaz(new RozkazDF(EnumRodzajOperacji.OtwarcieSzuflady)));

            var e = Next();
            Assert.False(e.IsSuccess);
            Assert.StartsWith("Błąd:", e.RozkazDF.Wynik);
            Assert.Empty(MagazynKolejkiRozkazow.Singleton.ListaRozkazow(out _));
            Assert.Equal(0, printer.DrawerOpenings);
        }

        [Fact]
        public void Printer_on_the_network_disposes_without_a_serial_port()
        {
            // The printer class is used directly, outside the loop; a true quick status read shows
            // it reached the server.
            var df = new DFPOSNETONLINEEthernet();
            df.UstawKomunikacje("127.0.0.1:" + printer.Port, 5);
            Assert.True(df.OdczytajStatusSzybko());

            // The test passes only if Dispose returns without throwing on this network connection.
            df.Dispose();
        }
    }
}
