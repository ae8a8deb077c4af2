/*
 * Tests the desk's RabbitMQService consumer against the broker from appsettings: once with a
 * command already queued before the consumer starts, and once with the connection cut mid-command.
 * BrokerRelay listens on a loopback port, pairs each accepted client with a new broker connection
 * and pipes bytes both ways, counting accepted connections and open pairs. Cut closes every
 * socket, so the client sees a dropped connection. In the second test only the app's RabbitMq:Port
 * goes through the relay while the sender connects directly, so only the desk's connection is cut.
 */
using System.Net;
using System.Net.Sockets;
using HotelOnline.Tests.Commands;
using HotelOnlineStarter;
using HotelOnlineStarter.Core;
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.RabbitMQ;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using Xunit;

namespace HotelOnline.Tests.Core;

/// <summary>The desk's consumer (RabbitMQService) reaching the broker through a relay the test can cut.</summary>
public class RabbitMQServiceTests
{
    private sealed class BrokerRelay : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<TcpClient> _open = new List<TcpClient>();

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
        public int Accepted { get; private set; }
        /// <summary>
        /// Each relayed connection adds two sockets, so half the list is the number of pairs still
        /// open.
        /// </summary>
        public int Open { get { lock (_open) return _open.Count / 2; } }

        public BrokerRelay(int brokerPort)
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    // Accepting throws once Dispose stops the listener, which ends this loop.
                    try { client = await _listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
                    var broker = new TcpClient();
                    await broker.ConnectAsync(IPAddress.Loopback, brokerPort);
                    // Both sockets of a pair are added together under the lock. Accepted counts
                    // client connections, not sockets.
                    lock (_open) { _open.Add(client); _open.Add(broker); Accepted++; }
                    _ = Pipe(client, broker);
                    _ = Pipe(broker, client);
                }
            });
        }

        private async Task Pipe(TcpClient from, TcpClient to)
        {
            try { await from.GetStream().CopyToAsync(to.GetStream()); } catch (Exception) { }
            // When either direction ends, both sockets are removed and closed. The other pipe's
            // copy then fails and is swallowed, and its second Remove finds nothing.
            lock (_open) { _open.Remove(from); _open.Remove(to); }
            from.Close();
            to.Close();
        }

        public void Cut()
        {
            // Closing the sockets ends both pipes of every pair, and the pipes then remove the
            // pairs themselves.
            lock (_open) { _open.ForEach(c => c.Close()); }
        }

        public void Dispose()
        {
            _listener.Stop();
            Cut();
        }
    }

    [Fact]
    public async Task A_command_waiting_in_the_desks_queue_when_the_consumer_starts_is_answered()
    {
        using var host = new AppHost();
        await host.LoginAtPosition();
        using var sender = new TestCommandSender(host.Configuration, "hotel-pod-lipami", AppHost.Position);
        var service = host.Get<RabbitMQService>();
        var queue = QeueNameCompositor.Compose(host.Get<StarterConfigurationService>().GetClientConfiguration());

        // Each round purges the queue first, so one round's leftover command cannot answer the
        // next round's send.
        for (int i = 0; i < 3; i++) // the waiting message comes with the consumer's start: at times before its handler was set
        {
            sender.PurgeDeskQueue();
            // The send runs on its own task with a 5 s bound because its reply can only come after
            // StartRabbitMQ below.
            var reply = Task.Run(() => sender.Send(RabbitMQCommandType.PrintBillResult, new UpdateConfigurationCommand(1), 5));
            // The delay lets the command reach the queue before the consumer starts.
            await Task.Delay(300);
            await service.StartRabbitMQ(queue);

            // A null reply means the desk consumed the waiting PrintBillResult and answered it as
            // not handled.
            Assert.Null(await reply); // "Command not handled"
            service.CloseRabbitChanel();
        }
    }

    [Fact]
    public async Task After_a_dropped_connection_the_desk_goes_on_with_one_connection_and_acks_on_its_new_channel()
    {
        using var relay = new BrokerRelay(MauiProgram.BuildConfiguration().GetValue<int>("RabbitMq:Port"));
        using var host = new AppHost(new Dictionary<string, string> { ["RabbitMq:Port"] = relay.Port.ToString() });
        await host.LoginAtPosition();
        // Built from the unmodified configuration, the sender reaches the broker directly, so
        // cutting the relay leaves it connected.
        using var sender = new TestCommandSender(MauiProgram.BuildConfiguration(), "hotel-pod-lipami", AppHost.Position);
        sender.PurgeDeskQueue();
        var service = host.Get<RabbitMQService>();
        await service.StartRabbitMQ(QeueNameCompositor.Compose(host.Get<StarterConfigurationService>().GetClientConfiguration()));

        // a PrintPdf whose PDF comes only when the test says: still handled when the connection drops, so it comes again
        var port = new TcpListener(IPAddress.Loopback, 0);
        // Binding to port 0 yields a free port number, which is released again for HttpListener to
        // use.
        port.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
        port.Stop();
        using var web = new HttpListener();
        web.Prefixes.Add(url);
        web.Start();
        var pdfReady = new TaskCompletionSource();
        int requests = 0;
        _ = Task.Run(async () =>
        {
            while (true)
            {
                var context = await web.GetContextAsync();
                Interlocked.Increment(ref requests);
                // Each request is held until pdfReady completes and then answered 404, so the
                // PrintPdf command stays in progress until the test releases it.
                _ = pdfReady.Task.ContinueWith(_ => { context.Response.StatusCode = 404; context.Response.Close(); });
            }
        });

        var reply = Task.Run(() => sender.Send(RabbitMQCommandType.PrintPdf, new PrintPdfCommand(url + "document.pdf", 5)));
        // The first request shows the desk is handling the command before the connection is cut.
        Assert.True(SpinWait.SpinUntil(() => requests == 1, 10000));
        relay.Cut();
        // A second request shows the unacknowledged command was delivered again on the desk's new
        // connection.
        Assert.True(SpinWait.SpinUntil(() => requests == 2, 10000), "the command did not come again on the new connection");
        pdfReady.SetResult();

        // The 404 makes PrintPdf fail, but a reply with IsSuccess false still reaching the sender
        // shows the acknowledgement and reply went out after the reconnect.
        Assert.False((bool)((JObject)await reply)["IsSuccess"]);
        await Task.Delay(7000); // longer than the client's own recovery interval (5 s)
        // After waiting past recovery, one open pair out of two accepted connections means the
        // desk reconnected exactly once and kept no extra connection.
        Assert.Equal(1, relay.Open);
        Assert.Equal(2, relay.Accepted);

        service.CloseRabbitChanel();
        host.Get<HotelOnlineStarter.Core.RabbitMQProviding.RabbitMqConnectionProvider>().ClearConnection();
    }
}
