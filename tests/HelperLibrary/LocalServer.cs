/*
 * Starts an external server process on a free loopback port and captures its standard output and
 * error into one shared buffer. The constructor chooses the port and hands it to the arguments
 * callback. It returns only after a TCP connection succeeds, so a test can talk to the server
 * straight away. Output and WaitForOutput read that buffer, and Dispose stops the process.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests.HelperLibrary
{
    /// <summary>
    /// Runs a served Debian server program on a free port of 127.0.0.1 for one test, collects its
    /// output and ends it on Dispose.
    /// </summary>
    sealed class LocalServer : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public int Port { get; }

        public LocalServer(string program, Func<int, string> arguments)
        {
            // Binding to port 0 lets the operating system pick a free port. The listener is
            // stopped at once so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var info = new ProcessStartInfo(program, arguments(Port)) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            process = new Process { StartInfo = info };
            // Both streams append to the same builder under its lock, because the handlers run on
            // other threads.
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // Polls every 100 ms until a connection to the port succeeds.
            for (var waited = Stopwatch.StartNew(); ; Thread.Sleep(100))
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException) when (waited.ElapsedMilliseconds < 10000 && !process.HasExited)
                {
                }
                catch (SocketException)
                {
                    // This is reached once ten seconds have passed or the process has exited. The
                    // captured output goes into the message to show why.
                    throw new InvalidOperationException(program + " did not listen on port " + Port + ": " + Output);
                }
            }
        }

        public string Output
        {
            // Returns a snapshot string taken under the lock.
            get { lock (output) return output.ToString(); }
        }

        /// <summary>
        /// Waits up to ten seconds for text to appear in the server's output.
        /// </summary>
        public bool WaitForOutput(string text)
        {
            return SpinWait.SpinUntil(() => Output.Contains(text), 10000);
        }

        public void Dispose()
        {
            // Kill only runs if the process is still running. WaitForExit then allows up to 5
            // seconds for it to end before the handle is disposed.
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit(5000);
            process.Dispose();
        }
    }
}
