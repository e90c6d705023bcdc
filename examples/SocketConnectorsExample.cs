/*
 * Runs the socket helpers on loopback only. The static SocketServer is set up on a free port and
 * fed three messages, each over a new TcpClient that waits for a reply; its timer and sockets are
 * shut down before the client part starts. SocketClient then connects to a listener thread that
 * sends two JSON messages, waiting after each for the client callback before sending the next.
 * PingServer.Ping is tried last, on a reachable host and on one that can't resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SocketConnectors;

namespace Examples
{
    /// <summary>
    /// SocketConnectors on 127.0.0.1: the relay server answering a relay board, the client reading
    /// JSON relay states from a sender, and Ping.
    /// </summary>
    public static class SocketConnectorsExample
    {
        public static void Run(string[] args)
        {
            Server();
            Client();
            // Names under .invalid never resolve, so the second ping exercises the failed-lookup
            // path.
            foreach (var host in new[] { "127.0.0.1", "no-such-host.invalid" })
            {
                try
                {
                    Console.WriteLine($"Ping {host}: {PingServer.Ping(host)}");
                }
                catch (Exception ex)
                {
                    // .NET Framework wraps a failed lookup in the PingException that Ping catches;
                    // Mono throws the SocketException itself
                    Console.WriteLine($"Ping {host}: {ex.GetType().Name}: {ex.Message}");
                }
            }
        }

        static string Show(Dictionary<string, int> states) =>
            string.Join(", ", states.Select(s => s.Key + "=" + s.Value));

        /// <summary>
        /// Binding to port 0 lets the system pick a free port; the listener is stopped to release
        /// it before SocketServer binds, and another process could take it in between.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static void Server()
        {
            int port = FreePort();
            SocketServer.SetupServer("127.0.0.1", port,
                states => Console.WriteLine("server callback: " + Show(states)),
                timedOut => Console.WriteLine("server timeout callback: " + timedOut));
            Console.WriteLine($"server listening on 127.0.0.1:{port}");
            // the relay board connects once per message
            foreach (var message in new[] { "relay1State=1&relay2State=0&relay3State=1&relay4State=0", "relay2State=1", "hello" })
            {
                using (var board = new TcpClient("127.0.0.1", port))
                {
                    var stream = board.GetStream();
                    // With a 5-second read timeout, a server that never replies makes Read throw
                    // instead of hanging the example.
                    stream.ReadTimeout = 5000;
                    byte[] bytes = Encoding.ASCII.GetBytes(message);
                    stream.Write(bytes, 0, bytes.Length);
                    var reply = new byte[2048];
                    // A single Read returns whatever has arrived first, so the reply is taken to
                    // come in one piece within 2048 bytes.
                    int n = stream.Read(reply, 0, reply.Length);
                    Console.WriteLine($"board sent \"{message}\", server replied \"{Encoding.ASCII.GetString(reply, 0, n)}\"");
                }
            }
            // Stopping the timer and closing every socket leaves the static server holding nothing
            // once Server returns.
            SocketServer.StopTimmer();
            SocketServer.CloseAllSockets();
        }

        static void Client()
        {
            var sender = new TcpListener(IPAddress.Loopback, 0);
            sender.Start();
            int port = ((IPEndPoint)sender.LocalEndpoint).Port;
            // The event paces the sender: after each send it waits up to 5 seconds for the client
            // callback to signal it.
            var received = new AutoResetEvent(false);
            var thread = new Thread(() =>
            {
                // AcceptSocket blocks until StartClient connects.
                using (var peer = sender.AcceptSocket())
                {
                    foreach (var json in new[] { "{\"relay1State\":1,\"relay2State\":0}", "{\"relay3State\":1,\"relay4State\":1}" })
                    {
                        peer.Send(Encoding.ASCII.GetBytes(json));
                        received.WaitOne(5000);
                    }
                    Console.WriteLine("sender closes the connection");
                }
                sender.Stop();
            });
            thread.Start();
            // StartClient runs on this thread; its result is printed once it returns, and Join
            // then waits for the sender thread to stop its listener.
            bool result = SocketClient.StartClient("127.0.0.1", port, states =>
            {
                Console.WriteLine("client callback: " + Show(states));
                received.Set();
            });
            Console.WriteLine("StartClient returned " + result);
            thread.Join();
        }
    }
}
