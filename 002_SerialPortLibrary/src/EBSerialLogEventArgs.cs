/*
 * Carries a log message and the port it concerns. The raw text and its hex are filled in for
 * received data and are null for status and error messages.
 */
using System;
namespace SerialPortLibrary
{
    public class EBSerialLogEventArgs : EventArgs
    {
        #region Fields
        private EBSerialPort com;
        private string comDataHex;
        private string comRawData;
        private string message;

        #endregion

        #region Properties

        public string Message { get { return this.message; } }
        public string ComRawData { get { return this.comRawData; } }
        public string ComDataHex { get { return this.comDataHex; } }
        public EBSerialPort Com 
        { 
            get { return this.com; } 
        }

        #endregion

        #region Constructor

        /// <summary>
        /// com may be null, as DACom passes for an invalid port name.
        /// </summary>
        public EBSerialLogEventArgs(EBSerialPort com, string message, string comRawData, string comDataHex)
        {
            this.com = com;
            this.comRawData = comRawData;
            this.comDataHex = comDataHex;
            this.message = message;

        }

        #endregion
    }

}
