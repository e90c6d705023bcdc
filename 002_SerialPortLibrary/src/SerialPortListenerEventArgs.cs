/*
 * Immutable event data giving the host type, a message, and optional log header and line IDs.
 */
using System;

namespace SerialPortLibrary
{
    public class SerialPortListenerEventArgs : EventArgs
    {
        #region Fields
        private int? logHeaderID;
        private int? logLineID;
        private string message;
        private SourceUIType sourceUI;

        #endregion

        public SourceUIType SourceUI
        {
            get { return sourceUI; }
        }
        public int? LogLineID
        {
            get { return logLineID; }
        }
        public int? LogHeaderID
        {
            get { return logHeaderID; }
        }
        public string Message
        {
            get { return message; }
        }

        public SerialPortListenerEventArgs(SourceUIType sourceUI, int? logHeaderID, string message)
        {
            this.sourceUI = sourceUI;
            this.logHeaderID = logHeaderID;
            this.message = message;
        }

        /// <summary>
        /// Same as the three-argument constructor, and also sets LogLineID, which stays null
        /// otherwise.
        /// </summary>
        public SerialPortListenerEventArgs(SourceUIType sourceUI, int? logHeaderID, string message, int? logLineID)
            : this(sourceUI, logHeaderID, message)
        {
            this.logLineID = logLineID;
        }
    }
}
