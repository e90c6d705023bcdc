using System;

namespace PelviLin
{
  /// <summary>
  /// Event args for when calling app is requested to activate
  /// </summary>
  public class ActivateAppEventArgs : EventArgs
  {
    /// <summary>
    /// The Targeted AppID to activate on receive of event
    /// </summary>
    public string AppId { get; set; }
  }
}
