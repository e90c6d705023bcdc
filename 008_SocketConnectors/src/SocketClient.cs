using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SocketConnectors
{
    /// <summary>
    /// Holds one shared socket for the whole process, so StartClient connects at most once per
    /// process.
    /// </summary>
    public static class SocketClient
    {
        // init socket
        private static readonly Socket ClientSocket =
            new Socket(SocketType.Stream, ProtocolType.Tcp);

        // callback on received relay states
        private static Action<System.Collections.Generic.Dictionary<string, int>> ReceiveCallBack;

        // received text of a message not yet complete
        private static string Pending = string.Empty;

        /// <summary>
        /// start client
        /// </summary>
        /// <param name="ipAddress">value of server ip address</param>
        /// <param name="port">value of server port</param>
        /// <param name="receiveCallback">call back when client receives data from server</param>
        /// <returns></returns>
        public static bool StartClient(string ipAddress, int port = 100, Action<System.Collections.Generic.Dictionary<string, int>> receiveCallback = null)
        {
            // The callback is stored before connecting so that the receive loop started afterwards
            // always sees it.
            ReceiveCallBack = receiveCallback;
            if (!ConnectToServer(ipAddress, port)) return false;
            // Blocks the caller until the peer closes or a receive or parse error ends the loop,
            // so true is only returned after the connection ends.
            RequestLoop();
            return true;
        }

        /// <summary>
        /// try to connect
        /// the client retries up to 5 times
        /// </summary>
        /// <param name="ipAddress">value of server ip address</param>
        /// <param name="port">value of server port</param>
        /// <returns></returns>
        private static bool ConnectToServer(string ipAddress, int port)
        {
            int retry = 0;
            IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(ipAddress), port);
            // Makes at most five attempts; a socket that is already connected skips the loop
            // entirely.
            while (!ClientSocket.Connected)
            {
                try
                {
                    retry++;
                    ClientSocket.Connect(remoteEP);
                }
                catch (SocketException)
                {
                    if (retry >= 5) break;
                }
            }
            return ClientSocket.Connected;
        }

        /// <summary>
        /// request server loop
        /// </summary>
        private static void RequestLoop()
        {
            // Any exception, including a JSON parse failure, ends the loop for good.
            while (true)
            {
                try
                {
                    ReceiveResponse();
                }
                catch
                {
                    break;
                }
            }
        }

        /// <summary>
        /// receive response from server
        /// </summary>
        private static void ReceiveResponse()
        {
            var buffer = new byte[2048];
            int received = ClientSocket.Receive(buffer, SocketFlags.None);
            // A zero-byte read means the peer closed the connection: end the loop.
            if (received == 0) throw new SocketException((int)SocketError.Shutdown);
            var data = new byte[received];
            Array.Copy(buffer, data, received);
            // A read may hold part of a message or several messages. Each relay state object is
            // flat, so it ends at its first closing brace; the text after the last one waits for
            // the next read.
            string message = Pending + Encoding.ASCII.GetString(data);
            int end;
            while ((end = message.IndexOf('}')) >= 0)
            {
                var result = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, int>>(message.Substring(0, end + 1));
                ReceiveCallBack?.Invoke(result);
                message = message.Substring(end + 1);
            }
            Pending = message;
        }
    }
}
