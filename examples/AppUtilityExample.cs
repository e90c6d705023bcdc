/*
 * Drives the app-utility host and client twice. The first pass goes over net.pipe, and each step
 * runs inside Try so that a refused step is printed and the remaining steps still run. The second
 * pass calls the service instance and the client's callback methods directly in the process,
 * without a channel. Host and client subscribe to the same two events, so each printed line shows
 * which side received an activation or some data.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using AllaTor;
using PelviLin;

namespace Examples
{
    /// <summary>
    /// PelviLin / AllaTor: one application hosts the app-utility service, another connects as its
    /// client, asks it to come forward, sends it data, and is called back. The service comes from
    /// App.config.
    /// </summary>
    public static class AppUtilityExample
    {
        class HostManager : AppUtilityServiceHostManager
        {
            /// <summary>
            /// HostManager exists only to reach the protected singleton instance and cast it to the
            /// concrete service for the in-process pass.
            /// </summary>
            public AppUtilityService Service => (AppUtilityService)AppUtilityServiceHost.SingletonInstance;
        }

        public static void Run(string[] args)
        {
            // Sends Trace output from the host and client to the console, interleaved with the
            // step names.
            Trace.Listeners.Add(new ConsoleTraceListener());
            var host = new HostManager { HostName = "Example" };
            host.ActivateAppReceived += (s, e) => Console.WriteLine("host ActivateAppReceived: " + e.AppId);
            host.SendDataReceived += (s, e) => Console.WriteLine("host SendDataReceived: " + e.Data);
            // The client uses the same HostName as the host, "Example", so that it connects to
            // that host.
            var client = new AppUtilityServiceClientManager { HostName = "Example" };
            client.ActivateAppReceived += (s, e) => Console.WriteLine("client ActivateAppReceived: " + e.AppId);
            client.SendDataReceived += (s, e) => Console.WriteLine("client SendDataReceived: " + e.Data);

            Console.WriteLine("-- over net.pipe");
            Try("host Open", () => host.Open());
            // The duplex callback target must be set before the service calls below, so that calls
            // back from the host reach this client object.
            Try("client SetInstanceContext", () => client.SetInstanceContext(new InstanceContext(client)));
            Try("client ActivateApp", () => client.AppUtilityServiceClient.ActivateApp("EBClient"));
            Try("client SendData", () => client.AppUtilityServiceClient.SendData("badge 1234"));
            Try("host RaiseActivateAppCallback", () => Console.WriteLine("  subscriber called: " + host.RaiseActivateAppCallback("EBClient")));
            Try("host RaiseSendDataCallback", () => Console.WriteLine("  subscriber called: " + host.RaiseSendDataCallback("door open")));
            // The client closes before the host, while the channel is still open.
            Try("client Close", () => client.Close());
            Try("host Close", () => host.Close());

            Console.WriteLine("-- in process");
            // After both sides have closed, these calls go straight to the singleton service
            // object, with no connection.
            host.Service.ActivateApp("EBClient");
            host.Service.SendData("badge 1234");
            // No client is subscribed at this point, so the printed result shows what a raise
            // returns with no subscriber.
            Console.WriteLine("host RaiseActivateAppCallback with no subscriber: " + host.RaiseActivateAppCallback("EBClient"));
            client.ActivateAppCallback("EBClient");
            client.SendDataCallback("door open");
        }

        /// <summary>
        /// Prints the step name, then runs it, and on an exception prints the type and message
        /// instead of rethrowing.
        /// </summary>
        static void Try(string step, Action action)
        {
            Console.WriteLine(step);
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"  refused: {ex.GetType().Name}: {ex.Message}");
            }
        }
    }
}
