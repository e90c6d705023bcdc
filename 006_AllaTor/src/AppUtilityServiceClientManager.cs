/*
 * Keeps a single duplex named-pipe client to the app utility service and turns its callbacks into
 * .NET events. The AppUtilityServiceClient getter builds, subscribes and caches a new client
 * whenever none exists or the cached one is faulted, closed or closing. Close unsubscribes and
 * clears the field, so the next access reconnects. The manager is passed as the callback instance,
 * so the service's callbacks land in ActivateAppCallback and SendDataCallback, which raise the two
 * events.
 */
using AllaTor.AppUtilityServiceReference;
using PelviLin;
using System;
using System.Diagnostics;
using System.ServiceModel;

namespace AllaTor {
  public class AppUtilityServiceClientManager : IAppUtilityServiceCallback {
    private AppUtilityServiceClient appUtilityServiceClient;
    private AppUtilityServiceClient appUtilityClient;
    private string _hostName = null;

    public event EventHandler<ActivateAppEventArgs> ActivateAppReceived;
    public event EventHandler<SendDataEventArgs> SendDataReceived;
    public string HostName {
      get {
        return _hostName;
      }
      set {
        _hostName = value;
      }
    }

    public InstanceContext AppUtilityInstanceContext { get; set; }
    public AppUtilityServiceClient AppUtilityServiceClient {
      get {
        if (appUtilityServiceClient == null ||
          appUtilityServiceClient.State == CommunicationState.Faulted ||
          appUtilityServiceClient.State == CommunicationState.Closed ||
          appUtilityServiceClient.State == CommunicationState.Closing) {
          var url = "net.pipe://localhost/AppUtilityService" + (!string.IsNullOrWhiteSpace(HostName) ? "/" + HostName : "");
          var __appUtilityClient = new AppUtilityServiceClient(new InstanceContext(this),
            "NetNamedPipeBinding_IAppUtilityService",
            url);

          Trace.WriteLine($"AppUtilityServiceClientManager Endpoint Address:\t{__appUtilityClient.Endpoint.Address}{Environment.NewLine}" +
            $"Binding: {__appUtilityClient.Endpoint.Binding}{Environment.NewLine}" +
            $"Contract: {__appUtilityClient.Endpoint.Contract}{Environment.NewLine}");
          // The client is cached only after Subscribe returns, so if Subscribe throws, the next
          // access tries again.
          __appUtilityClient.Subscribe();
          appUtilityServiceClient = __appUtilityClient;
        }

        return appUtilityServiceClient;
      }
    }

    public void SetInstanceContext(InstanceContext context) {
      // Only the first context is kept. The IsSubscribed call forces the getter to connect, and
      // any failure is swallowed.
      if (AppUtilityInstanceContext == null) {
        AppUtilityInstanceContext = context;
        try {
          AppUtilityServiceClient.IsSubscribed();
        }
        catch (Exception) { }
      }
    }

    public void Close() {
      if (appUtilityServiceClient != null) {
        try {
          appUtilityServiceClient.Unsubscribe();
          appUtilityServiceClient.Close();
        }
        catch (Exception ex) {
          Trace.WriteLine(ex.ToString());
          // Abort releases the channel when the graceful close fails; the finally block still
          // clears the field.
          appUtilityServiceClient.Abort();
        }
        finally {
          appUtilityServiceClient = null;
        }
      }
    }

    public void ActivateAppCallback(string appId) {
      try {
        // Handler exceptions are traced rather than passed back into the service callback.
        ActivateAppReceived?.Invoke(this, new ActivateAppEventArgs() { AppId = appId });
      } catch (Exception ex) {
        Trace.WriteLine(ex.ToString());
      }
    }

    public void SendDataCallback(string data) {
      try {
        SendDataReceived?.Invoke(this, new SendDataEventArgs() { Data = data });
      } catch (Exception ex) {
        Trace.WriteLine(ex.ToString());
      }
    }
  }
}
