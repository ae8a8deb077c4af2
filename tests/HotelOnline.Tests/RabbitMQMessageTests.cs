/*
 * Checks the RabbitMQ message layer without a broker. A command is serialized and read back as
 * RabbitMQMessage<object>, whose Object is a JObject turned into the command type. Bytes that are
 * not a message give a null Value. QueueNameCompositor sends fiscal commands to the parent's queue
 * and other commands to the desk's queue.
 */
using Newtonsoft.Json.Linq;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using Xunit;

namespace HotelOnline.Tests;

public class RabbitMQMessageTests
{
    [Fact]
    public void Command_survives_the_BSON_round_trip_and_is_read_as_the_handlers_read_it()
    {
        var sent = new RabbitMQMessage<PrintPdfCommand>("client", "position", RabbitMQCommandType.PrintPdf,
            new PrintPdfCommand("https://hotel/doc.pdf", 7));

        // Read back typed as object, the payload comes out as a JObject and needs ToObject to
        // become the command.
        var received = new RabbitMQMessage<object>(sent.Serialize()).Value;

        Assert.Equal(RabbitMQCommandType.PrintPdf, received.CommandType);
        Assert.Equal("client", received.ClientToken);
        Assert.Equal("position", received.PositionToken);
        var command = ((JObject)received.Object).ToObject<PrintPdfCommand>();
        Assert.Equal("https://hotel/doc.pdf", command.Data);
        Assert.Equal(7, command.CommandId);
    }

    [Fact]
    public void Bytes_that_are_not_a_message_give_no_value()
    {
        // Unreadable bytes give a null Value, not an exception.
        Assert.Null(new RabbitMQMessage<object>(new byte[] { 1, 2, 3 }).Value);
    }

    [Fact]
    public void Fiscal_commands_go_to_the_parent_position_and_the_others_to_the_desk()
    {
        // Queue names are the client token and a position joined by an underscore.
        var compositor = new QueueNameCompositor("client", "desk", "parent");

        Assert.Equal("client_parent", compositor.ComposeQueueName(RabbitMQCommandType.PrintFiscal));
        Assert.Equal("client_parent", compositor.ComposeQueueName(RabbitMQCommandType.PrintInvoiceDuplicate));
        Assert.Equal("client_desk", compositor.ComposeQueueName(RabbitMQCommandType.ReadCard));
        // Without a parent, fiscal commands fall back to the desk's queue. With an empty desk and
        // no parent there is no queue name at all.
        Assert.Equal("client_desk", new QueueNameCompositor("client", "desk").ComposeQueueName(RabbitMQCommandType.PrintFiscal));
        Assert.Null(new QueueNameCompositor("client", "").ComposeQueueName(RabbitMQCommandType.PrintFiscal));
    }
}
