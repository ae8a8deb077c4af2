/*
 * Runs RabbitMqCommandHelper against a real broker, with the test acting as the desk by consuming
 * from the client_desk queue itself. Each instance uses a unique client token, so its queue and
 * replies don't mix with other runs. The CommandSender is built on one connection provider, and
 * Dispose disposes the sender before the provider. One test shows that a wait ends with null on
 * cancellation. The other shows that replies reach the matching caller by correlation id, not by
 * arrival order.
 */
using System.Collections.Concurrent;
using HotelOnlineStarter;
using NLog;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using Xunit;

namespace HotelOnline.Tests;

/// <summary>
///     RabbitMQCommunication's RabbitMqCommandHelper against the broker in appsettings.json (127.0.0.1, guest), with the test as the desk:
///     it takes the commands from the desk's queue itself.
/// </summary>
public sealed class RabbitMqCommandHelperTests : IDisposable
{
    /// <summary>
    /// Fixes the base arguments, including "desk" and a unique "tests_" string per instance, so
    /// only the client token is passed in.
    /// </summary>
    sealed class CommandSender : RabbitMqCommandHelper
    {
        public CommandSender(RabbitMqConnectionProvider provider, string clientToken)
            : base(LogManager.GetLogger("CommandSender"), clientToken, "desk", null, provider, "tests_" + Guid.NewGuid().ToString("N"))
        {
        }
    }

    /// <summary>
    /// Unique per test instance, so the queue client_desk belongs to this test alone.
    /// </summary>
    readonly string _client = "tests-" + Guid.NewGuid().ToString("N");
    readonly RabbitMqConnectionProvider _provider = new RabbitMqConnectionProvider(MauiProgram.BuildConfiguration(), LogManager.GetLogger("CommandSender"));
    readonly CommandSender _sender;

    public RabbitMqCommandHelperTests() => _sender = new CommandSender(_provider, _client);

    public void Dispose()
    {
        // The sender goes first because it was built on the provider.
        _sender.Dispose();
        _provider.Dispose();
    }

    [Fact]
    public async Task Waiting_for_a_reply_ends_when_the_caller_cancels()
    {
        // No desk consumes commands in this test, so only this one-second cancellation can end the
        // wait.
        using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(1));

        var sending = Task.Run(() => _sender.sendCommandAndWait(RabbitMQCommandType.ReadCard, new CardReadCommand(), cancellation.Token));

        // Null means the wait gave up. The ten-second limit keeps the test from hanging if the
        // token were not honoured.
        Assert.Null(await sending.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task Two_commands_sent_at_once_each_get_their_own_reply()
    {
        using var desk = (await _provider.GetConnectionAsync()).CreateModel();
        // Exclusive and auto-deleted, so the queue disappears with this channel.
        var queue = desk.QueueDeclare(_client + "_desk", durable: false, exclusive: true, autoDelete: true).QueueName;
        var commands = new BlockingCollection<IBasicProperties>();
        var consumer = new EventingBasicConsumer(desk);
        // Only the properties are kept, because CorrelationId and ReplyTo are all this desk needs
        // to answer.
        consumer.Received += (_, arg) => commands.Add(arg.BasicProperties);
        desk.BasicConsume(queue, autoAck: true, consumer: consumer);

        // The first command must be taken from the queue before the second is sent, so
        // firstCommand really belongs to the first task.
        var first = Task.Run(() => _sender.sendCommandAndWait(RabbitMQCommandType.ReadCard, new CardReadCommand(1)));
        Assert.True(commands.TryTake(out var firstCommand, TimeSpan.FromSeconds(10)));
        var second = Task.Run(() => _sender.sendCommandAndWait(RabbitMQCommandType.ReadCard, new CardReadCommand(2)));
        Assert.True(commands.TryTake(out var secondCommand, TimeSpan.FromSeconds(10)));

        // Replies go out in reverse order. If each task still gets its own answer, the helper is
        // matching by CorrelationId.
        foreach (var (command, answer) in new[] { (secondCommand, "second"), (firstCommand, "first") })
        {
            var props = desk.CreateBasicProperties();
            props.CorrelationId = command.CorrelationId;
            // The default exchange routes by queue name, so using ReplyTo as the routing key
            // delivers straight to the sender's reply queue.
            desk.BasicPublish(string.Empty, command.ReplyTo, props, new RabbitMQMessage<object>(_client, "desk", RabbitMQCommandType.ReadCardResult, answer).Serialize());
        }

        await Task.WhenAll(first, second).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal("first", await first);
        Assert.Equal("second", await second);
    }
}
