// Card reader stand-in: answers on a serial port as a NETRONIX reader does for CardReaderLoop (CommonDeviceCommunication CardReader/NETRONIX):
// 01 05 80 .. -> 5-byte status; the 16-byte frame 01 10 10 .. -> a 16-byte frame when a card lies on the reader,
// else a 5-byte status; 01 05 94 .. -> the card's bytes (ASCII of the card number). A PAC-DUG reader just writes the
// card's bytes when a card is presented.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Stubs.NetronixReader
{
    public class NetronixReader : IDisposable
    {
        private readonly SerialPort _port;
        private readonly bool _pacDug;
        private readonly Thread _thread;
        private volatile bool _stop;
        private volatile byte[] _card;

        public NetronixReader(string portName, string cardNumber, bool pacDug = false)
        {
            _pacDug = pacDug;
            _port = new SerialPort(portName, 9600) { ReadTimeout = 200 };
            _port.Open();
            _thread = new Thread(Answer) { IsBackground = true, Name = "NetronixReader" };
            _thread.Start();
            Present(cardNumber);
        }

        /// <summary>Lays a card on the reader (null or empty: takes it away).</summary>
        public void Present(string cardNumber)
        {
            _card = string.IsNullOrEmpty(cardNumber) ? null : Encoding.ASCII.GetBytes(cardNumber);
            if (_pacDug && _card != null)
                _port.Write(_card, 0, _card.Length);
        }

        private void Answer()
        {
            var buffer = new List<byte>();
            var chunk = new byte[256];
            while (!_stop)
            {
                int count;
                try { count = _port.Read(chunk, 0, chunk.Length); }
                catch (TimeoutException) { continue; }
                catch (Exception) { if (_stop) return; Thread.Sleep(50); continue; }
                if (_pacDug)
                    continue;
                buffer.AddRange(new ArraySegment<byte>(chunk, 0, count));
                while (buffer.Count > 0 && buffer[0] != 0x01)
                    buffer.RemoveAt(0);
                while (buffer.Count >= 3 && buffer.Count >= buffer[1])
                {
                    byte[] frame = buffer.GetRange(0, Math.Max((int)buffer[1], 3)).ToArray();
                    buffer.RemoveRange(0, frame.Length);
                    byte[] reply = Reply(frame[2]);
                    _port.Write(reply, 0, reply.Length);
                }
            }
        }

        private byte[] Reply(byte command)
        {
            byte[] card = _card;
            if (card == null || command == 0x80)
                return new byte[] { 0x01, 0x05, command, (byte)(card == null ? 0x01 : 0x00), 0x00 };
            if (command == 0x94)
                return card;
            var frame = new byte[16];
            frame[0] = 0x01;
            frame[1] = 0x10;
            frame[2] = command;
            return frame;
        }

        public void Dispose()
        {
            _stop = true;
            _thread.Join(1000);
            _port.Dispose();
        }
    }
}
