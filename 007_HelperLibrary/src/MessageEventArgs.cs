/*
 * Event data that carries a single settable text Message to subscribers.
 */
using System;

namespace HelperLibrary
{
    public class MessageEventArgs : EventArgs
    {
        public string Message { get; set; }

        public MessageEventArgs()
        {
        }
    }
}
