using HotelOnline.Tests.Core;
using HotelOnlineStarter;
using HotelOnlineStarter.Core.FiscalPrinter;
using HotelOnlineStarter.Core.LoginManager;
using HotelOnlineStarter.Core.RabbitMQ;
using Microsoft.Extensions.Configuration;
using NLog;
using RabbitMQ.Client;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using Stubs.PosnetPrinter;
using Xunit;

namespace HotelOnline.Tests.Commands;

/// <summary>
///     The HotelOnline server's side: RabbitMQCommunication's RabbitMqCommandHelper, sending to the desk's queue and waiting (bounded)
///     for the reply. The broker is the one in appsettings.json (127.0.0.1, guest).
/// </summary>
public sealed class TestCommandSender : RabbitMqCommandHelper
{
    public TestCommandSender(IConfiguration configuration, string clientToken, string positionToken)
        : base(LogManager.GetLogger("TestCommandSender"), clientToken, positionToken, null,
            new RabbitMqConnectionProvider(configuration, LogManager.GetLogger("TestCommandSender")), "tests_" + Guid.NewGuid().ToString("N"))
    {
    }

    /// <summary>The reply's Object (a JObject), null when the reply is not a message ("Command not handled")</summary>
    public object Send<T>(RabbitMQCommandType commandType, T command, int seconds = 30) where T : ICommandObjectDecorator
    {
        // The wait is bounded, so a missing reply fails the test after the given seconds instead
        // of hanging.
        var sending = Task.Run(() => sendCommandAndWait(commandType, command));
        Assert.True(sending.Wait(TimeSpan.FromSeconds(seconds)), $"no reply to {commandType}");
        return sending.Result;
    }

    /// <summary>Drops what earlier runs left in the desk's queue</summary>
    public void PurgeDeskQueue()
    {
        // The queue name composed for UpdateConfiguration is used as the desk's queue. It is
        // declared durable, not exclusive and not auto-deleted before the purge; RabbitMQ rejects
        // a declaration whose settings differ from an existing queue's.
        var queue = _queueNameCompositor.ComposeQueueName(RabbitMQCommandType.UpdateConfiguration);
        using var channel = _rabbitMqConnectionProvider.GetConnectionAsync().GetAwaiter().GetResult().CreateModel();
        channel.QueueDeclare(queue, true, false, false);
        channel.QueuePurge(queue);
    }
}

/// <summary>
///     One desk for the command tests: the stand-in, a valid login at the position, the desk's queue emptied, and the
///     program's start after login (MauiProgram.StartDeviceLoop). Dispose stops the loops and the consumer.
/// </summary>
public sealed class DeskFixture : IDisposable
{
    public AppHost Host { get; }
    public TestCommandSender Sender { get; }
    /// <summary>
    /// 99 receipts already printed, so this printer's receipt numbers start at 100.
    /// </summary>
    public PosnetPrinterServer Printer { get; } = new PosnetPrinterServer(0, receiptsSoFar: 99);

    public DeskFixture()
    {
        Host = new AppHost();
        // The printer connection is set before login and before the device loops start.
        SetPrinterConnection("127.0.0.1:" + Printer.Port);
        Host.LoginAtPosition().GetAwaiter().GetResult();
        Sender = new TestCommandSender(Host.Configuration, "hotel-pod-lipami", AppHost.Position);
        // Purged before StartDeviceLoop, so commands left by earlier runs are not consumed.
        Sender.PurgeDeskQueue();
        // The 10 s here is the value the down-printer test lowers and then restores.
        Host.Get<FiscalPrint>().TimeOutInSeconds = 10;

        MauiProgram.StartDeviceLoop(Host.Services).GetAwaiter().GetResult();
    }

    /// <summary>The position's fiscal printer connection in the HotelOnline stand-in's data</summary>
    public void SetPrinterConnection(string connection)
    {
        lock (Host.Api.Data)
        {
            Host.Api.Data["clients"][0]["positions"][0]["starterConfiguration"]["fiscalPrinterConnectionsSettings"]["fiscalPrinterConnection1"] = connection;
        }
    }

    public void Dispose()
    {
        // The consumer is closed first so that no command arrives while the loops stop; the
        // printer is disposed last.
        Host.Get<RabbitMQService>().CloseRabbitChanel();
        Host.Get<MainDeviceLoopManager>().Stop();
        Sender.Dispose();
        Host.Dispose();
        Printer.Dispose();
    }
}
