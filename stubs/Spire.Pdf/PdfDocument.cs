// Spire.Pdf replacement (stand-in): a PDF read from a stream, its pages found in the page tree
// (Catalog /Pages -> /Kids -> /Type /Page), each page's content stream kept to be printed.
// Print hands the selected pages to the stand-in printer (StandInPrinter).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Spire.Pdf.Print;

namespace Spire.Pdf
{
    /// <summary>
    /// Loads the whole stream as Latin-1 text and indexes every "n g obj … endobj" body by object
    /// number with a regex rather than a cross-reference table; objects from object streams are
    /// added only where the number is new. It then follows the catalog's /Pages reference down the
    /// page tree, keeping each page's content streams joined and inflated. Print sends pages
    /// FromPage to ToPage (all pages by default) to StandInPrinter, between the calls to
    /// RaiseBeginPrint and RaiseEndPrint.
    /// </summary>
    public class PdfDocument
    {
        private static readonly Regex ObjectRegex = new Regex(@"(\d+)\s+\d+\s+obj\b(.*?)\bendobj", RegexOptions.Singleline);
        private static readonly Regex RefRegex = new Regex(@"(\d+)\s+\d+\s+R\b");
        private readonly Dictionary<int, string> _objects = new Dictionary<int, string>();

        public PdfDocument(Stream stream)
        {
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            var text = Encoding.Latin1.GetString(memory.ToArray());
            if (!text.StartsWith("%PDF-"))
                throw new InvalidDataException("Not a PDF document");

            foreach (Match m in ObjectRegex.Matches(text))
                _objects[int.Parse(m.Groups[1].Value)] = m.Groups[2].Value;
            foreach (var objectStream in _objects.Values.Where(o => Regex.IsMatch(Dictionary(o), @"/Type\s*/ObjStm\b")).ToList())
                ReadObjectStream(objectStream);

            var catalog = _objects.Values.FirstOrDefault(o => Regex.IsMatch(Dictionary(o), @"/Type\s*/Catalog\b"))
                ?? throw new InvalidDataException("PDF has no catalog");
            var pages = new List<byte[]>();
            AddPages(Reference(catalog, "Pages"), pages);
            Pages = new PdfPageCollection(pages);
        }

        public PdfPageCollection Pages { get; }

        public void Print(PdfPrintSettings printSettings)
        {
            var from = printSettings.FromPage ?? 1;
            var to = printSettings.ToPage ?? Pages.Count;
            printSettings.RaiseBeginPrint(this);
            var printer = new StandInPrinter(printSettings.PrinterName);
            for (int page = from; page <= to; page++)
                printer.PrintPage(page, Pages.Content(page));
            printSettings.RaiseEndPrint(this);
        }

        // Page tree: a /Pages node lists its /Kids, a /Page leaf has /Contents (one stream or an array).
        private void AddPages(int node, List<byte[]> pages)
        {
            var dictionary = Dictionary(_objects[node]);
            if (Regex.IsMatch(dictionary, @"/Type\s*/Pages\b"))
            {
                var kids = Regex.Match(dictionary, @"/Kids\s*\[(.*?)\]", RegexOptions.Singleline).Groups[1].Value;
                foreach (Match kid in RefRegex.Matches(kids))
                    AddPages(int.Parse(kid.Groups[1].Value), pages);
            }
            else if (Regex.IsMatch(dictionary, @"/Type\s*/Page\b"))
            {
                var contents = Regex.Match(dictionary, @"/Contents\s*(\[.*?\]|\d+\s+\d+\s+R)", RegexOptions.Singleline).Groups[1].Value;
                var content = new MemoryStream();
                foreach (Match part in RefRegex.Matches(contents))
                    content.Write(StreamData(_objects[int.Parse(part.Groups[1].Value)]));
                pages.Add(content.ToArray());
            }
        }

        // Compressed objects (PDF 1.5): /N objects, header of "number offset" pairs, objects from /First on.
        private void ReadObjectStream(string body)
        {
            var dictionary = Dictionary(body);
            var count = int.Parse(Regex.Match(dictionary, @"/N\s+(\d+)").Groups[1].Value);
            var first = int.Parse(Regex.Match(dictionary, @"/First\s+(\d+)").Groups[1].Value);
            var data = Encoding.Latin1.GetString(StreamData(body));
            var header = data.Substring(0, first).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            for (int i = 0; i < count; i++)
            {
                var start = first + header[2 * i + 1];
                var end = i + 1 < count ? first + header[2 * i + 3] : data.Length;
                _objects.TryAdd(header[2 * i], data.Substring(start, end - start));
            }
        }

        private int Reference(string body, string key)
        {
            var match = Regex.Match(Dictionary(body), @"/" + key + @"\s+(\d+)\s+\d+\s+R\b");
            if (!match.Success)
                throw new InvalidDataException("PDF has no /" + key);
            return int.Parse(match.Groups[1].Value);
        }

        private static string Dictionary(string body)
        {
            var stream = Regex.Match(body, @"\bstream\r?\n");
            return stream.Success ? body.Substring(0, stream.Index) : body;
        }

        private static byte[] StreamData(string body)
        {
            var stream = Regex.Match(body, @"\bstream\r?\n");
            var start = stream.Index + stream.Length;
            var dictionary = body.Substring(0, stream.Index);
            // /Length when given directly, else up to endstream less its end of line
            var length = Regex.Match(dictionary, @"/Length\s+(\d+)\b(?!\s+\d+\s+R)");
            var raw = length.Success
                ? body.Substring(start, int.Parse(length.Groups[1].Value))
                : Regex.Replace(body.Substring(start, body.LastIndexOf("endstream", StringComparison.Ordinal) - start), @"\r?\n\z", "");
            var data = Encoding.Latin1.GetBytes(raw);
            // Only FlateDecode is undone here, and any other filter leaves the bytes as stored,
            // unlike Spire.Pdf, which decodes the standard PDF filters.
            if (!Regex.IsMatch(dictionary, @"/FlateDecode\b"))
                return data;
            using var inflater = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress);
            var decoded = new MemoryStream();
            inflater.CopyTo(decoded);
            return decoded.ToArray();
        }
    }

    public class PdfPageCollection
    {
        private readonly List<byte[]> _contents;

        internal PdfPageCollection(List<byte[]> contents)
        {
            _contents = contents;
        }

        public int Count => _contents.Count;

        internal byte[] Content(int pageNumber) => _contents[pageNumber - 1];
    }
}
