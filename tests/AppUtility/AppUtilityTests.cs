/*
 * Checks that the host manager turns calls on its hosted service into ActivateAppReceived and
 * SendDataReceived events, that raising a callback with nobody subscribed gives false, and that
 * the client manager turns callbacks into the same two events.
 */
using System.Collections.Generic;
using AllaTor;
using PelviLin;
using Xunit;

namespace Tests.AppUtility
{
    public class AppUtilityTests
    {
        class HostManager : AppUtilityServiceHostManager
        {
            /// <summary>
            /// The service is reached through AppUtilityServiceHost's static singleton, cast to
            /// AppUtilityService; the cast throws if the singleton is of another type.
            /// </summary>
            public AppUtilityService Service => (AppUtilityService)AppUtilityServiceHost.SingletonInstance;
        }

        [Fact]
        public void HostManager_RaisesEventsFromServiceCalls()
        {
            var host = new HostManager { HostName = "Tests" };
            var received = new List<string>();
            host.ActivateAppReceived += (s, e) => received.Add("activate " + e.AppId);
            host.SendDataReceived += (s, e) => received.Add("data " + e.Data);

            host.Service.ActivateApp("App1");
            host.Service.SendData("payload");

            Assert.Equal(new[] { "activate App1", "data payload" }, received);
        }

        [Fact]
        public void HostManager_RaiseCallbacks_FalseWithNoSubscriber()
        {
            var host = new HostManager();
            Assert.False(host.RaiseActivateAppCallback("App1"));
            Assert.False(host.RaiseSendDataCallback("payload"));
            // The same calls are repeated after Service has been read, so false must hold both
            // before and after the singleton is touched.
            Assert.NotNull(host.Service);
            Assert.False(host.RaiseActivateAppCallback("App1"));
            Assert.False(host.RaiseSendDataCallback("payload"));
        }

        [Fact]
        public void ClientManager_TurnsCallbacksIntoEvents()
        {
            var client = new AppUtilityServiceClientManager();
            var received = new List<string>();
            client.ActivateAppReceived += (s, e) => received.Add("activate " + e.AppId);
            client.SendDataReceived += (s, e) => received.Add("data " + e.Data);

            client.ActivateAppCallback("App1");
            client.SendDataCallback("payload");

            Assert.Equal(new[] { "activate App1", "data payload" }, received);
        }
    }
}
