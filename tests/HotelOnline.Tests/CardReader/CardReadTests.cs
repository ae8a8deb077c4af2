/*
 * Card reads at two levels. CardReadTests calls CardRead.ReadAsync directly, with a NetronixReader
 * on one end of a pty pair and a CardReaderLoop on the other end. ReadCardCommandTests sends
 * ReadCard over RabbitMQ to a desk set up by DeskFixture. CardReaderLoop.Instance is process-wide,
 * so it is set before each read and reset to null afterwards.
 */
using System.Text;
using CommonDeviceCommunication.CardReader;
using CommonDeviceCommunication.Enums;
using HotelOnline.Tests.Commands;
using HotelOnlineStarter.Core.CardReader;
using Newtonsoft.Json.Linq;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using RabbitMQCommunication.DTOs;
using Stubs.NetronixReader;
using Xunit;

namespace HotelOnline.Tests.CardReader;

public class CardReadTests
{
    // ReadCard as the dispatcher hands it over: the command's serialized bytes read back as RabbitMQMessage<object>.
    private static async Task<RabbitMQMessage<ResultDTO>.Message> ReadCard(int repeatCount)
    {
        var command = new RabbitMQMessage<CardReadCommand>("client", "desk", RabbitMQCommandType.ReadCard, new CardReadCommand(17));
        var cardRead = new CardRead { RepeatCount = repeatCount, TimeOutInSeconds = 1 };
        var reply = await cardRead.ReadAsync(new RabbitMQMessage<object>(command.Serialize()));
        return new RabbitMQMessage<ResultDTO>(reply).Value;
    }

    private static async Task<RabbitMQMessage<ResultDTO>.Message> ReadCardOnReader(string card, int repeatCount, Action<NetronixReader> whileReading = null)
    {
        using var pty = new PtyPair();
        using var reader = new NetronixReader(pty.ReaderEnd, card);
        // A fresh loop is installed and started on the desk end at 9600 8N1. The finally block
        // stops it and clears Instance, so a later read finds no reader.
        CardReaderLoop.Instance = new CardReaderLoop();
        CardReaderLoop.Instance.Start(EnumCardReader.Netronic, pty.DeskEnd + ",9600,8,N,1");
        try
        {
            // The read runs on another task so that whileReading can act on the reader while
            // CardRead is waiting.
            var reading = Task.Run(() => ReadCard(repeatCount));
            whileReading?.Invoke(reader);
            return await reading;
        }
        finally
        {
            CardReaderLoop.Instance.Stop();
            CardReaderLoop.Instance = null;
        }
    }

    [Fact]
    public async Task A_card_presented_after_the_first_timeout_is_still_read()
    {
        // The card comes after 1200 ms, past the one-second timeout of the first attempt, so only
        // a later attempt out of the three can read it.
        var reply = await ReadCardOnReader(null, 3, reader => { Thread.Sleep(1200); reader.Present("0012345678"); });

        Assert.True(reply.Object.IsSuccess);
        Assert.Equal(Convert.ToBase64String(Encoding.ASCII.GetBytes("0012345678")), reply.Object.Data);
    }

    [Fact]
    public async Task ReadCard_fails_without_a_card_or_without_a_reader()
    {
        var noCard = await ReadCardOnReader(null, 2);
        Assert.False(noCard.Object.IsSuccess);
        Assert.Null(noCard.Object.Data);

        // This runs after ReadCardOnReader has cleared CardReaderLoop.Instance, so no reader is
        // running and the reply carries the reader error message.
        var noReader = await ReadCard(1);
        Assert.False(noReader.Object.IsSuccess);
        Assert.Equal("Czytnik kart nie dziala", noReader.Object.ErrorMessage);
    }
}

// ReadCard over RabbitMQ to a desk started as the program starts it, its reader (a stand-in) in the position's configuration.
public class ReadCardCommandTests : IClassFixture<DeskFixture>
{
    private readonly DeskFixture _desk;

    public ReadCardCommandTests(DeskFixture desk)
    {
        _desk = desk;
    }

    [Fact]
    public void ReadCard_replies_the_card_bytes_as_Base64()
    {
        using var pty = new PtyPair();
        using var reader = new NetronixReader(pty.ReaderEnd, "0012345678");
        lock (_desk.Host.Api.Data)
        {
            // The reader settings go into the first position's starter configuration.
            // UpdateConfiguration is sent next so that the desk takes up the new settings.
            _desk.Host.Api.Data["clients"][0]["positions"][0]["starterConfiguration"]["cardReaderSettings"] =
                System.Text.Json.JsonSerializer.SerializeToNode(new { cardReader = (int)EnumCardReader.Netronic, connection = pty.DeskEnd + ",9600,8,N,1" });
        }
        Assert.True((bool)((JObject)_desk.Sender.Send(RabbitMQCommandType.UpdateConfiguration, new UpdateConfigurationCommand(33)))["IsSuccess"]);
        // The CardRead held by the desk host gets a five-second timeout before the command is
        // sent.
        _desk.Host.Get<CardRead>().TimeOutInSeconds = 5;

        var reply = (JObject)_desk.Sender.Send(RabbitMQCommandType.ReadCard, new CardReadCommand(17));

        Assert.True((bool)reply["IsSuccess"], (string)reply["ErrorMessage"]);
        // CommandId echoes the 17 given to CardReadCommand.
        Assert.Equal(17, (int)reply["CommandId"]);
        Assert.Equal(Convert.ToBase64String(Encoding.ASCII.GetBytes("0012345678")), (string)reply["Data"]);
    }
}
