/*
 * Carries one DACom read to its subscribers: the port, the parsed user IDs, any exception caught
 * while parsing and the hex of the bytes read. ComDataRaw turns the hex back into text with the
 * port's encoding. StatusSys is set only by the six-argument constructor and is 0 otherwise.
 */
using System;
using System.IO.Ports;

namespace SerialPortLibrary
{
    public class EBSerialDataReceivedEventArgs : EventArgs
    {
        #region Field
        private Exception error;
        private EBSerialPort com;
        private string comDataHex;
        private string[] userID;
        private SerialData serialData;
        private int statusSys;

        #endregion

        #region Properties
        public string ComDataHex { get { return comDataHex; } }
        public int StatusSys { get { return statusSys; } }
        public Exception Error
        {
            get { return error; }
        }
        /// <summary>
        /// Decodes the hex with the port's current Encoding. When the hex is null or empty, or the
        /// port is null, it returns the hex value as it is.
        /// </summary>
        public string ComDataRaw
        {
            get
            {
                if (string.IsNullOrEmpty(comDataHex) || Com == null)
                    return ComDataHex;

                return Com.Encoding.GetString(HelperLibrary.Encryption.ConvertFromHex(comDataHex));
            }
        }

        public SerialData EventType
        {
            get { return serialData; }
        }
        public string[] UserID
        {
            get { return this.userID; }
        }

        public EBSerialPort Com
        {
            get { return this.com; }
        }

        #endregion

        #region Constructor

        public EBSerialDataReceivedEventArgs(SerialData serialData, EBSerialPort com,
            string[] userID, Exception error, string comDataHex)
        {
            this.serialData = serialData;
            this.com = com;
            this.userID = userID;
            this.error = error;
            this.comDataHex = comDataHex;
        }

        /// <summary>
        /// Same as the five-argument constructor, and also records StatusSys.
        /// </summary>
        public EBSerialDataReceivedEventArgs(SerialData serialData, EBSerialPort com,
            string[] userID, Exception error, string comDataHex, int statusSys)
            : this(serialData, com, userID, error, comDataHex)
        {
            this.statusSys = statusSys;
        }

        #endregion
    }

}
