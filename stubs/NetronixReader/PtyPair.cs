// Card reader stand-in: a serial port pair on Linux, two linked ptys made by socat (Debian package socat).
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Stubs.NetronixReader
{
    public class PtyPair : IDisposable
    {
        private readonly Process _socat;
        private readonly string _folder;

        /// <summary>The end the card reader stand-in opens.</summary>
        public string ReaderEnd { get; }
        /// <summary>The end the desk (CardReaderLoop) opens as its serial port.</summary>
        public string DeskEnd { get; }

        public PtyPair()
        {
            _folder = Path.Combine(Path.GetTempPath(), "pty-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            ReaderEnd = Path.Combine(_folder, "reader");
            DeskEnd = Path.Combine(_folder, "desk");
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={ReaderEnd} pty,raw,echo=0,link={DeskEnd}") { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(ReaderEnd) && File.Exists(DeskEnd)); i++)
                Thread.Sleep(50);
            if (!File.Exists(DeskEnd))
                throw new InvalidOperationException("socat did not make the pty pair");
        }

        public void Dispose()
        {
            _socat.Kill();
            _socat.WaitForExit();
            _socat.Dispose();
            Directory.Delete(_folder, true);
        }
    }
}
