/*
 * Hosts one AppUtilityService in a WCF ServiceHost on a named-pipe address, re-raising the
 * service's incoming ActivateApp and SendData events as its own and passing outgoing callback
 * requests down to the service. The service and host are created lazily on first read of
 * AppUtilityServiceHost, so HostName must be set before then to affect the address. Close discards
 * only the host, so a later Open builds a new host around the same service and its existing event
 * wiring.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Diagnostics;
using HelperLibrary;


namespace PelviLin
{
  /// <summary>
  /// Utility class for easy access to AppUtilityService
  /// </summary>
  public class AppUtilityServiceHostManager
  {
    protected ServiceHost AppUtilityServiceHost
    {
      get
      {
        if (this.appUtilityService == null)
        {
          this.appUtilityService = new AppUtilityService();
          // Handlers are attached only here, when the service is first created, so they are never
          // doubled across Close and reopen.
          this.appUtilityService.ActivateAppReceived += this.AppUtilityService_ActivateAppReceived;
          this.appUtilityService.SendDataReceived += this.AppUtilityService_SendDataReceived;
        }

        if (this.appUtilityHostService == null)
        {
          this.appUtilityHostService = new ServiceHost(this.appUtilityService, new Uri($"{AppUtilityService.BaseNetPipeServiceAddress}{(string.IsNullOrWhiteSpace(this.HostName) ? "" : $"/{this.HostName}")}"));
        }

        return this.appUtilityHostService;
      }
    }

    // Event from callback client
    public event EventHandler<SendDataEventArgs> SendDataReceived;
    private void AppUtilityService_SendDataReceived(object sender, SendDataEventArgs e)
    {
      Debug.WriteLine($"AppUtilityService_SendDataReceived");
      try
      {
        this.SendDataReceived?.Invoke(this, e);
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToStringRecursive());
      }
    }

    // Event from callback client
    public event EventHandler<ActivateAppEventArgs> ActivateAppReceived;
    private void AppUtilityService_ActivateAppReceived(object sender, ActivateAppEventArgs e)
    {
      Debug.WriteLine($"AppUtilityService_ActivateAppReceived");
      try
      {
        this.ActivateAppReceived?.Invoke(this, e);
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToStringRecursive());
      }
    }

    public bool RaiseActivateAppCallback(string appId)
    {
      // Returns false before any host was built, since then no client can have subscribed.
      if (this.appUtilityService != null)
      {
        return this.appUtilityService.RaiseActivateAppCallback(appId);
      }
      return false;
    }

    public bool RaiseSendDataCallback(string data)
    {
      if (this.appUtilityService != null)
      {
        return this.appUtilityService.RaiseSendDataCallback(data);
      }
      return false;
    }

    /// <summary>
    /// Opens AppUtilityServiceHost and logs open endpoints
    /// </summary>
    public void Open()
    {

      // Skipping a host that is opening or opened keeps repeated Open calls from opening it twice.
      if (this.AppUtilityServiceHost.State != CommunicationState.Opening && this.AppUtilityServiceHost.State != CommunicationState.Opened)
      {
        this.AppUtilityServiceHost.Open();
        foreach (System.ServiceModel.Description.ServiceEndpoint endpoint in this.AppUtilityServiceHost.Description.Endpoints)
          Trace.WriteLine($"AppUtilityServiceHostManager Endpoint Address:\t{endpoint.Address}{Environment.NewLine}Binding: {endpoint.Binding}{Environment.NewLine}Contract: {endpoint.Contract}{Environment.NewLine}");
      }

    }

    /// <summary>
    /// Closes appUtilityHostService and sets its reference to null
    /// </summary>
    public void Close()
    {
      try
      {
        // A faulted host is aborted because closing it would throw; the finally clears the
        // reference even if Close fails, so the next access builds a fresh host.
        if (this.appUtilityHostService?.State == CommunicationState.Faulted)
          this.appUtilityHostService.Abort();
        else
          this.appUtilityHostService?.Close();
      }
      finally
      {
        this.appUtilityHostService = null;
      }
    }

    private ServiceHost appUtilityHostService;
    private AppUtilityService appUtilityService;
    public string HostName { get; set; }
  }
}
