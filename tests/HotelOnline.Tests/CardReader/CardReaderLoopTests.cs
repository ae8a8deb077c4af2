/*
 * Checks that a card number sent by NetronixReader on one end of a pseudo-terminal pair reaches
 * the _onOdebranoCzytnikRS subscriber as ASCII bytes. CardReaderLoop opens the other end at 9600
 * baud, 8N1. The static CardReaderLoop.Instance is replaced for the test and set back to null at
 * the end.
 */
using System.Text;
using CommonDeviceCommunication.CardReader;
using CommonDeviceCommunication.Enums;
using Stubs.NetronixReader;
using Xunit;

namespace HotelOnline.Tests.CardReader;

public class CardReaderLoopTests
{
    [Theory]
    [InlineData(EnumCardReader.NetronicPacDug)]
    public async Task Card_on_the_serial_reader_reaches_the_subscriber(EnumCardReader type)
    {
        using var pty = new PtyPair();
        using var reader = new NetronixReader(pty.ReaderEnd, "0012345678", type == EnumCardReader.NetronicPacDug);
        var read = new TaskCompletionSource<byte[]>();
        CardReaderLoop.Instance = new CardReaderLoop();
        CardReaderLoop.Instance._onOdebranoCzytnikRS += (_, card) => read.TrySetResult(card);
        CardReaderLoop.Instance.Start(type, pty.DeskEnd + ",9600,8,N,1");
        try
        {
            // Racing the read against a 10 s delay makes a silent reader fail the test instead of
            // hanging it.
            Assert.Same(read.Task, await Task.WhenAny(read.Task, Task.Delay(10000)));
            Assert.Equal(Encoding.ASCII.GetBytes("0012345678"), await read.Task);
        }
        finally
        {
            CardReaderLoop.Instance.Stop();
            CardReaderLoop.Instance = null;
        }
    }
}
