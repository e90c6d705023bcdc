/*
 * Runs a TCP server that answers one request per client connection. It reads a single chunk, pulls
 * four relay values out of text like "relay1State=1", passes the found ones to a callback, replies
 * with tag-wrapped values and then closes the connection. All state is static and shared, so
 * calling SetupServer again replaces the listener and both callbacks. A 20-second timer restarts
 * on setup and on every received chunk. If it elapses, the timeout callback gets true, and each
 * restart sends it false.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;

namespace SocketConnectors
{
    public static class SocketServer
    {
        // list of keyName connected client
        private static readonly string[] Keys = { "relay1State", "relay2State", "relay3State", "relay4State" };

        /// <summary>
        /// Each accepted connection gets its own receive buffer of this size.
        /// </summary>
        private const int BUFFER_SIZE = 2048;                               // const buffer size
        private static Socket serverSocket;                                 // init server socket
        private static object _lock = new object();                         // init object

        // callback on received relay states
        private static Action<System.Collections.Generic.Dictionary<string, int>> ReceiveCallBack;

        // callback on wait timeout
        private static Action<bool> WaitTimeoutCallback;
        private static Timer _timer;                                        // init timer

        /// <summary>
        /// setup server
        /// </summary>
        /// <param name="ipAddress">ipAddress</param>
        /// <param name="port">port</param>
        /// <param name="receiveCallback">callback on receive data</param>
        /// <param name="waitTimeoutCallback">calback on timeout</param>
		public static void SetupServer(string ipAddress, int port, Action<System.Collections.Generic.Dictionary<string, int>> receiveCallback = null, Action<bool> waitTimeoutCallback = null)
        {
			// Only the listening socket is closed here. Sockets already accepted stay open until
			// their own receive finishes.
			if (serverSocket != null) CloseAllSockets();
			serverSocket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            InitilizeTimer();
            ReceiveCallBack = receiveCallback;
            WaitTimeoutCallback = waitTimeoutCallback;
			serverSocket.Bind(new IPEndPoint(IPAddress.Parse(ipAddress), port));
			serverSocket.Listen(0);
			// Starts the accept chain. Each completed accept queues the next one inside
			// AcceptCallback.
			serverSocket.BeginAccept(AcceptCallback, null);
		}
       

        /// <summary>
        /// close all Socket
        /// </summary>
        public static void CloseAllSockets()
        {
            try
            {
                if (serverSocket == null) return;
                serverSocket.Close();
                serverSocket.Dispose();
                // Setting this to null makes a pending AcceptCallback return without queuing
                // another accept.
                serverSocket = null;
            }
            catch
            {
                return;
			}
		}

        /// <summary>
        /// initilize timer
        /// </summary>
        public static void InitilizeTimer()
        {
            // The timer is created once and reused. The lock is the same one that guards parsing
            // in ReceiveCallback.
            lock (_lock)
            {
                if (_timer == null)
                {
                    _timer = new Timer();
                    _timer.Elapsed += (sender, e) => {
                        WaitTimeoutCallback?.Invoke(true);
                        return;
                    };
                }
            }
            // Stopping before restarting resets the full 20000 ms countdown. The timer is never
            // disposed, and with its default auto-reset it keeps firing every 20 s until it is
            // restarted or stopped.
            _timer.Stop();
            _timer.Interval = 20000;
            _timer.Start();
            WaitTimeoutCallback?.Invoke(false);
		}

        /// <summary>
        /// stop timer
        /// </summary>
		public static void StopTimmer()
        {
            if (_timer == null) return;
            _timer.Stop();
        }
        /// <summary>
        /// AcceptCallback
        /// </summary>
        /// <param name="AR">socket</param>
		private static void AcceptCallback(IAsyncResult AR)
		{
			try
			{
				if (serverSocket == null) return;
				Socket socket = serverSocket.EndAccept(AR);
				byte[] socketBuffer = new byte[BUFFER_SIZE];
				// The socket and its own buffer travel together as the async state, so concurrent
				// clients never share a buffer.
				socket.BeginReceive(socketBuffer, 0, BUFFER_SIZE, SocketFlags.None, ReceiveCallback, Tuple.Create(socket, socketBuffer));
	            Console.WriteLine("Client connected, waiting for request...");
				serverSocket.BeginAccept(AcceptCallback, null);
			}
			catch (Exception)
			{
				try
				{
					// Accepting continues after a failed accept unless the listener has been
					// closed.
					serverSocket?.BeginAccept(AcceptCallback, null);
				}
				catch (Exception)
				{
				}
			}
		}

        /// <summary>
        /// server value
        /// </summary>
        /// <param name="AR"></param>
        private static void ReceiveCallback(IAsyncResult AR)
        {
            // The state is the tuple built in AcceptCallback.
            var state = (Tuple<Socket, byte[]>)AR.AsyncState;
            Socket socket = state.Item1;
            try
            {
                // If the peer closed without sending, this returns zero. Then the text is empty,
                // the callback is skipped, and an empty reply goes out before the close.
                int received = socket.EndReceive(AR);
                InitilizeTimer(); // Init timer when received package
                byte[] dataBuf = new byte[received];
                Array.Copy(state.Item2, dataBuf, received);
                string text = Encoding.ASCII.GetString(dataBuf);
                StringBuilder builder = new StringBuilder();
                if (!string.IsNullOrEmpty(text))
                {
                    lock (_lock)
                    {
                        var _result = new System.Collections.Generic.Dictionary<string, int>();
                        foreach (var _key in Keys)
                        {
                            // The lazy group captures exactly one character after "=". For
                            // "relay1State=7" the value is 7, and "relay1State=12" also yields 1.
                            // When TryParse fails it sets received to 0.
                            if (int.TryParse(Regex.Match(text, $@"{_key}=(.+?)").Groups[1].Value, out received))
                                _result.Add(_key, received);
                            // A tag is written for every key, even a missing one. Given the
                            // TryParse failure above, it shows 0 in that case.
                            builder.Append($"<{_key}>{received}</{_key}>");
                        }
                        // send callback if any state was parsed
                        if (_result.Values.Any()) ReceiveCallBack?.Invoke(_result);
                    }
                }
                byte[] data = Encoding.ASCII.GetBytes(builder.ToString());
                socket.Send(data);
            }
            catch
            {
            }
            finally
            {
                // The connection is always closed after one reply, even when parsing or sending
                // throws.
                socket.Close();
            }
        }
    }
}
