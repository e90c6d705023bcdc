using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using HelperLibrary;

namespace PelviLin
{
  /// <summary>
  /// Event args for when AppUtilityService receives data to send
  /// </summary>
  public class SendDataEventArgs : EventArgs
  {
    /// <summary>
    /// Data received to send
    /// </summary>
    public string Data { get; set; }
  }

  /// <summary>
  /// Callback contract for clients used to provide duplex data messaging
  /// between host \ server.
  /// </summary>
  public interface IAppUtilityCallbackService
  {
    /// <summary>
    /// One-way, so the host does not wait for the client to handle the callback.
    /// </summary>
    [OperationContract(IsOneWay = true)]
    void ActivateAppCallback(string appId);

    [OperationContract(IsOneWay = true)]
    void SendDataCallback(string data);
  }

  /// <summary>
  /// The callback contract makes this a duplex contract, so the endpoint binding must support
  /// duplex, as net.pipe does.
  /// </summary>
  [ServiceContract(CallbackContract = typeof(IAppUtilityCallbackService))]
  public interface IAppUtilityService : ISubscriptionService
  {
    [OperationContract(IsOneWay = true)]
    void ActivateApp(string appId);

    [OperationContract(IsOneWay = true)]
    void SendData(string data);
  }

  [ServiceContract]
  public interface ISubscriptionService
  {
    [OperationContract(IsOneWay = true)]
    void Subscribe();

    [OperationContract(IsOneWay = true)]
    void Unsubscribe();

    /// <summary>
    /// Two-way, so the caller gets the boolean reply.
    /// </summary>
    [OperationContract(IsOneWay = false)]
    bool IsSubscribed();
  }

  /// <summary>
  /// Single instance mode lets the ServiceHost be built from this existing object. It also means
  /// the one callback field is shared by all clients.
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
  public class AppUtilityService : IAppUtilityService
  {
    public const string BaseNetPipeServiceAddress = "net.pipe://localhost/AppUtilityService";

    /// <summary>
    /// Holds at most one client. A later Subscribe replaces the earlier client's channel.
    /// </summary>
    IAppUtilityCallbackService callback = null;

    // Event to HostManager
    public event EventHandler<SendDataEventArgs> SendDataReceived;

    /// <summary>
    /// Received from Client to send data
    /// </summary>
    /// <param name="data"></param>
    public void SendData(string data)
    {
      Debug.WriteLine($"AppUtilityService SendData");
      try
      {
        this.SendDataReceived?.Invoke(this, new SendDataEventArgs() { Data = data });
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToStringRecursive());
      }
    }

    // Event to HostManager
    public event EventHandler<ActivateAppEventArgs> ActivateAppReceived;

    /// <summary>
    /// Event to HostManager
    /// </summary>
    /// <param name="appId"></param>
    public void ActivateApp(string appId)
    {
      Debug.WriteLine($"AppUtilityService ActivateApp");
      try
      {
        this.ActivateAppReceived?.Invoke(this, new ActivateAppEventArgs() { AppId = appId });
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToStringRecursive());
      }
    }

    /// <summary>
    /// Raises the subscribed client's callback
    /// </summary>
    /// <param name="appId"></param>
    public bool RaiseActivateAppCallback(string appId)
    {
      Debug.WriteLine($"AppUtilityService RaiseActivateAppCallback");
      if (callback != null)
      {
        // Any exception from a closed or faulted channel is not caught here and reaches the
        // caller.
        callback.ActivateAppCallback(appId);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Sends data to the subscribed client's callback
    /// </summary>
    /// <param name="data"></param>
    public bool RaiseSendDataCallback(string data)
    {
      Debug.WriteLine($"AppUtilityService RaiseSendDataCallback");
      if (callback != null)
      {
        callback.SendDataCallback(data);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Subscribe \ register client to receive callbacks
    /// </summary>
    public void Subscribe()
    {
      Debug.WriteLine($"AppUtilityService Subscribe");
      try
      {
        // Only valid inside a service call made over a duplex channel. Anywhere else,
        // OperationContext.Current is null and the resulting exception is logged.
        var subscribed = OperationContext.Current.GetCallbackChannel<IAppUtilityCallbackService>();
        callback = subscribed;
        // Clears the subscription when the client's channel closes, but only if that client's
        // callback is still the current one.
        OperationContext.Current.Channel.Closed += (s, e) =>
        {
          if (callback == subscribed)
            Unsubscribe();
        };
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToStringRecursive());
      }
    }

    /// <summary>
    /// Unsubscribe \ deregister client from receiving callbacks
    /// </summary>
    public void Unsubscribe()
    {
      Debug.WriteLine($"AppUtilityService Unsubscribe");
      try
      {
        callback = null;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToStringRecursive());
      }
    }

    /// <summary>
    /// True if is not null \ subscribed
    /// </summary>
    /// <returns></returns>
    public bool IsSubscribed()
    {
      try
      {
        return callback != null;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToStringRecursive());
        return false;
      }
    }

  }
}
