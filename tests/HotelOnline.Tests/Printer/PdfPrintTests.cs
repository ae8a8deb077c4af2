/*
 * Sends PrintPdf over RabbitMQ to the desk from the shared DeskFixture and checks what lands in
 * the printer folder. Each test instance starts an HttpListener on a free loopback port, which
 * serves a two-page PDF built in memory at /document.pdf and 404 everywhere else. It also points
 * STANDIN_PRINTERS_DIR at a fresh temp folder; Dispose undoes both. PrintPdf stores the desk's
 * configuration naming DeskPrinter before each send, then checks that the reply echoes the command
 * id.
 */
using ApplicationCommon.StarterConfiguration;
using HotelOnline.Tests.Commands;
using HotelOnline.Tests.Core;
using HotelOnlineStarter.DB;
using Newtonsoft.Json.Linq;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace HotelOnline.Tests.Printer;

/// <summary>
///     PrintPdf (11) over RabbitMQ to a desk started as the program starts it: the PDF at the command's URL (served
///     here) printed page by page on the desk's printer (the stand-in printer's folder), replied PrintPdfResult (12).
/// </summary>
public sealed class PdfPrintTests : IClassFixture<DeskFixture>, IDisposable
{
    /// <summary>
    /// The printer named in the desk's configuration. Printed pages are expected in a folder of
    /// this name inside _printers.
    /// </summary>
    private const string DeskPrinter = "Recepcja-PDF";
    private readonly DeskFixture _desk;
    private readonly HttpListener _web = new HttpListener();
    /// <summary>
    /// A new temp folder per test instance, deleted with its contents in Dispose.
    /// </summary>
    private readonly string _printers = Directory.CreateTempSubdirectory("printers").FullName;
    private readonly string _url;

    public PdfPrintTests(DeskFixture desk)
    {
        _desk = desk;
        // Environment variables are process-wide, so Dispose clears this one again.
        Environment.SetEnvironmentVariable("STANDIN_PRINTERS_DIR", _printers);

        // Binding port 0 finds a free port, which is released at once so HttpListener can take it.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        _url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
        port.Stop();
        _web.Prefixes.Add(_url);
        _web.Start();
        // Not awaited. The loop runs until _web.Close makes GetContextAsync throw.
        _ = Serve();
    }

    private async Task Serve()
    {
        while (true)
        {
            var context = await _web.GetContextAsync();
            // Only /document.pdf exists; any other path gets a 404 with an empty body.
            context.Response.StatusCode = context.Request.Url.AbsolutePath == "/document.pdf" ? 200 : 404;
            if (context.Response.StatusCode == 200)
            {
                await context.Response.OutputStream.WriteAsync(TwoPagePdf());
            }
            context.Response.Close();
        }
    }

    /// <summary>
    /// Builds a minimal PDF by hand: seven objects (catalog, page tree, two pages, two content
    /// streams, a font), an xref table with each object's byte offset, and a trailer pointing at
    /// object 1. Each content stream's text is what one printed page file should hold.
    /// </summary>
    private static byte[] TwoPagePdf()
    {
        // Length counts characters, which equals bytes because the whole file is ASCII.
        string Stream(string text) => $"<< /Length {text.Length} >>\nstream\n{text}\nendstream";
        var objects = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 7 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 7 0 R >> >> /Contents 6 0 R >>",
            Stream("BT /F1 12 Tf 72 720 Td (Strona 1) Tj ET"),
            Stream("BT /F1 12 Tf 72 720 Td (Strona 2) Tj ET"),
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Length; i++)
        {
            // The offset is taken before the object is appended, so it points at the "N 0 obj"
            // line. StringBuilder length matches the byte position only because the output is
            // ASCII.
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = pdf.Length;
        // Entry 0 is the free-list head the xref format requires, so there are objects.Length + 1
        // entries, 8 here.
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        // Each offset is written as ten zero-padded digits, for example 9 becomes 0000000009.
        offsets.ForEach(offset => pdf.Append($"{offset:D10} 00000 n \n"));
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }

    private JObject PrintPdf(string url)
    {
        // the desk's stored configuration names its printer (the store is machine-wide: written just before use)
        Assert.True(new MainLiteDBOos().Create(new ClientConfiguration("hotel-pod-lipami", "Pod Lipami", AppHost.Position, "Recepcja", DeskPrinter, "pl-PL", "token")));
        // CommandId must echo the 11 that was sent, which ties this reply to this command.
        var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.PrintPdf, new PrintPdfCommand(url, 11));

        Assert.Equal(11, (int)reply["CommandId"]);
        return reply;
    }

    [Fact]
    public void PrintPdf_prints_both_pages_on_the_desks_printer_and_replies_success()
    {
        var reply = PrintPdf(_url + "document.pdf");

        Assert.True((bool)reply["IsSuccess"]);
        // Sorted by file name so the page order can be compared. Each file holds one page's
        // content stream.
        var printed = Directory.GetFiles(Path.Combine(_printers, DeskPrinter)).Order().Select(File.ReadAllText);
        Assert.Equal(new[] { "BT /F1 12 Tf 72 720 Td (Strona 1) Tj ET", "BT /F1 12 Tf 72 720 Td (Strona 2) Tj ET" }, printed);
    }

    [Fact]
    public void PrintPdf_of_a_url_that_answers_404_replies_failure()
    {
        var reply = PrintPdf(_url + "missing.pdf");

        Assert.False((bool)reply["IsSuccess"]);
        // On failure the printer folder is never created, so nothing was printed.
        Assert.False(Directory.Exists(Path.Combine(_printers, DeskPrinter)));
    }

    public void Dispose()
    {
        // Closing the listener ends the Serve loop. The variable is cleared before its folder is
        // deleted.
        _web.Close();
        Environment.SetEnvironmentVariable("STANDIN_PRINTERS_DIR", null);
        Directory.Delete(_printers, true);
    }
}
