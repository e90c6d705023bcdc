/*
 * Tests a relay-state socket layer: a server that reads query-style relay states, replies with
 * them in tagged form and passes them to a callback; a client that calls back once per JSON object
 * it reads and returns when the peer closes; and a loopback ping. Each socket test gets a free
 * port by binding a listener to port 0 and reading the assigned port.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SocketConnectors;
using Xunit;

namespace Tests.SocketConnectors
{
    public class SocketConnectorsTests
    {
        [Fact]
        public void SocketServer_RepliesWithRelayStates_AndCallsBack()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The probe listener is stopped so the server under test can bind the same port.
            listener.Stop();
            Dictionary<string, int> states = null;
            var called = new ManualResetEventSlim();
            SocketServer.SetupServer("127.0.0.1", port, s => { states = s; called.Set(); });
            try
            {
                using (var board = new TcpClient("127.0.0.1", port))
                {
                    var stream = board.GetStream();
                    stream.ReadTimeout = 5000;
                    var message = Encoding.ASCII.GetBytes("relay1State=1&relay3State=1&relay4State=0");
                    stream.Write(message, 0, message.Length);
                    var reply = new byte[2048];
                    int n = stream.Read(reply, 0, reply.Length);
                    // Relay 2 was not sent, yet the reply lists all four relays in order and
                    // reports it as 0.
                    Assert.Equal("<relay1State>1</relay1State><relay2State>0</relay2State><relay3State>1</relay3State><relay4State>0</relay4State>",
                        Encoding.ASCII.GetString(reply, 0, n));
                }
                Assert.True(called.Wait(5000));
                // The callback receives only the states that were sent, without the filled-in
                // relay 2.
                Assert.Equal(new Dictionary<string, int> { ["relay1State"] = 1, ["relay3State"] = 1, ["relay4State"] = 0 }, states);
            }
            finally
            {
                // The server is driven through static calls, so it is stopped and its sockets
                // closed even when an assertion fails.
                SocketServer.StopTimmer();
                SocketServer.CloseAllSockets();
            }
        }

        [Fact]
        public async Task SocketClient_CallsBackEachJsonMessage_AndReturnsWhenPeerCloses()
        {
            var sender = new TcpListener(IPAddress.Loopback, 0);
            sender.Start();
            int port = ((IPEndPoint)sender.LocalEndpoint).Port;
            var received = new List<Dictionary<string, int>>();
            // The peer waits on this signal after each send, so the first two messages reach the
            // client in separate reads.
            var one = new AutoResetEvent(false);
            var peerTask = Task.Run(() =>
            {
                using (var peer = sender.AcceptSocket())
                {
                    peer.Send(Encoding.ASCII.GetBytes("{\"relay1State\":1}"));
                    one.WaitOne(5000);
                    peer.Send(Encoding.ASCII.GetBytes("{\"relay2State\":0,\"relay3State\":1}"));
                    one.WaitOne(5000);
                    // one message split across two reads, the second read ending with a whole message
                    peer.Send(Encoding.ASCII.GetBytes("{\"relay4Sta"));
                    // The pause makes it likely that the fragment and its remainder arrive in
                    // separate reads.
                    Thread.Sleep(300);
                    peer.Send(Encoding.ASCII.GetBytes("te\":1}{\"relay1State\":0}"));
                }
                sender.Stop();
            });
            // StartClient blocks until the peer closes, so it runs on a task that the test awaits
            // with a time limit.
            var client = Task.Run(() => SocketClient.StartClient("127.0.0.1", port, s => { received.Add(s); one.Set(); }));

            // A 15-second delay bounds the wait; the client task must finish first, not time out.
            Assert.Same(client, await Task.WhenAny(client, Task.Delay(15000)));
            Assert.True(await client);
            Assert.Equal(new[] { new Dictionary<string, int> { ["relay1State"] = 1 }, new Dictionary<string, int> { ["relay2State"] = 0, ["relay3State"] = 1 },
                new Dictionary<string, int> { ["relay4State"] = 1 }, new Dictionary<string, int> { ["relay1State"] = 0 } }, received);
            await peerTask;
        }

        [Fact]
        public void PingServer_Loopback_Answers()
        {
            Assert.True(PingServer.Ping("127.0.0.1"));
        }
    }
}
