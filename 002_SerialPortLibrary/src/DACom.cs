/*
 * Turns raw serial input from up to two ports into user-ID strings and raises them as a single
 * DataReceived event per read. InitializeCom1Port and InitializeCom2Port each replace one port
 * field, check the name against the cached port list, and pass the port to InitializePort.
 * InitializePort sets the baud rate, hooks this class's handlers to the port and opens it. On each
 * data event, Com_DataReceived reads the bytes and picks a parser from the port's ComOption: a
 * binary frame, a magnetic-stripe line, or CR-split proximity IDs. Close and Dispose release the
 * ports.
 */
using HelperLibrary;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;


namespace SerialPortLibrary
{
    public class DACom : IDisposable
    {
        #region Public Properties

        #region Fields

        /// <summary>
        /// Default baud for BIOScrypt ports. A baud greater than zero passed to InitializePort
        /// overrides it.
        /// </summary>
        public const int BR57600 = 57600;
        /// <summary>
        /// Default baud for MagReader and PCPRox ports.
        /// </summary>
        public const int BR9600 = 9600;
        /// <summary>
        /// Carriage-return terminator. The parsers below end each user ID with this same character,
        /// written as a literal.
        /// </summary>
        public const string EndofData = "\r";

        private EBSerialPort com1;
        private EBSerialPort com2;
        /// <summary>
        /// When true, Com_DataReceived drops the first character of every parsed ID except an ID
        /// that is exactly "0". It starts as false.
        /// </summary>
        private bool serialStripLeadingDigit = false;

        #endregion

        #region Events

        public event EventHandler<EBSerialLogEventArgs> LogChanged;
        public event SerialErrorReceivedEventHandler ErrorReceived;
        public event EventHandler<EBSerialDataReceivedEventArgs> DataReceived;
        public event EventHandler<EventArgs<Exception>> GeneralErrorReceived;

        #endregion

        #region Properties

        public bool SerialStripLeadingDigit
        {
            get { return serialStripLeadingDigit; }
            set { this.serialStripLeadingDigit = value; }
        }
        public EBSerialPort Com2
        {
            get { return com2; }
        }

        public EBSerialPort Com1
        {
            get { return com1; }
        }

        #endregion

        #endregion

        #region Constructor and Destructor

        public DACom()
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Reads every byte buffered on the port, logs the bytes as text and hex, and returns the
        /// unsigned little-endian value at offsets 12 to 15 as a decimal string. Frames shorter
        /// than 36 bytes give an empty string. For example, bytes 12 to 15 of 0x39 0x30 0x00 0x00
        /// give 0x3039, which returns "12345".
        /// </summary>
        protected string ReadBinaryInput(EBSerialPort mscData, out string ComDataHex)
        {
            byte[] ComDataBytes; // display Hex output
            string msgRecognise = "";
            string indata = "";

            Int64 i;
            Int64 count = mscData.BytesToRead;

            ComDataBytes = new Byte[count];
            // BytesToRead is sampled once, so bytes that arrive after that call are left for the
            // next event.
            mscData.Read(ComDataBytes, 0, (int)count);

            ComDataHex = Encryption.ConvertToHex(ComDataBytes);

            if (LogChanged != null)
            {
                string strComData = new string(Encoding.Default.GetChars(ComDataBytes));

                LogChanged(this, new EBSerialLogEventArgs(mscData, "Data Received", strComData, ComDataHex));
            }

            for (i = 0; i < ((Int64)count); ++i)
            {
                indata = indata + " " + ComDataBytes[i].ToString("X");

            }
            // The frame must be at least 36 bytes before offsets 12 to 27 are read.
            if (((Int64)count) >= 22 + 14)  // "18+14"
            {
                msgRecognise = CombineBytes(ComDataBytes[12], ComDataBytes[13], ComDataBytes[14], ComDataBytes[15]).ToString();
                CombineBytes(ComDataBytes[16], ComDataBytes[17], ComDataBytes[18], ComDataBytes[19]);  // RPM
                CombineBytes(ComDataBytes[20], ComDataBytes[21], ComDataBytes[22], ComDataBytes[23]);  // NCD Diff
                CombineBytes(ComDataBytes[24], ComDataBytes[25], ComDataBytes[26], ComDataBytes[27]);  // SimilarityScore
            }

            return msgRecognise;
        }
        /// <summary>
        /// Combines four bytes, the first the lowest: bytes 1,0,0,0 give 1 and bytes 0,1,0,0 give
        /// 256.
        /// </summary>
        public Int64 CombineBytes(Byte bytFirstByte, 
            Byte bytSecondByte, Byte bytThirdByte, 
            Byte bytForthByte)
        {
            // Each byte is promoted to int, so the OR is done in 32 bits. A fourth byte of 0x80 or
            // more sets the sign bit and the Int64 result comes out negative.
            return ((Int64)(bytForthByte << 24 | bytThirdByte << 16 | bytSecondByte << 8 | bytFirstByte));
        }

        /// <summary>
        /// Pulls the card number out of magnetic-stripe text and always ends it with "\r", except
        /// that null or empty input is returned unchanged. With exactly two lines, the ID is the
        /// first token of the second line. Otherwise it is the first token of the first line with
        /// its leading letters removed. For example, "%B1124^NAME?" gives the tokens "B1124" and
        /// "NAME", which becomes "1124\r". Input with no tokens gives "\r".
        /// </summary>
        public string GetMagUserID(string strDataString)
        {
            if (string.IsNullOrEmpty(strDataString))
                return strDataString;
            string id = string.Empty;
            // 1124=?1124 or 1124?
            string[] strLine = strDataString.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Two non-empty lines means two tracks came in one read, and the second track carries
            // the plain number.
            if (strLine.Length == 2)
            {
                // The split characters are the track start, separator and end marks, so the first
                // non-empty token is the bare ID.
                string[] strID = strLine[1].Split(new char[] { '%', '^', '/', '?', ';', '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (strID.Length > 0)
                    id = strID[0];
            }
            else if (strLine.Length > 0)
            {
                string[] strID = strLine[0].Split(new char[] { '%', '^', '/', '?', ';', '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (strID.Length >= 1)
                    id = strID[0];

                // Drops every leading letter, not only the first. For example, "AB12" becomes
                // "12".
                while (!string.IsNullOrEmpty(id) && char.IsLetter(id[0]))
                {
                    id = id.Length > 1 ? id.Substring(1) : string.Empty;
                }
                // remove 1st alphabet
            }


            if (!id.EndsWith("\r"))
                id += "\r";
            return id;
        }

        #region Read
        /// <summary>
        /// Runs for each port data event and always raises DataReceived once, with the IDs found,
        /// the hex of the data read and any exception caught, except when a None-option port
        /// returns early. A null or non-EBSerialPort sender becomes a PException in Error with an
        /// empty ID list.
        /// </summary>
        private void Com_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Exception exp = null;
            string Com_ReadExisting_data;
            string comDataHex = string.Empty;
            ArrayList<string> userIDs = new ArrayList<string>();
            EBSerialPort com = sender as EBSerialPort;
            try
            {
                if (com == null)
                    throw new PException("Invalid ComPort type");

                // The pause lets the rest of a transmission arrive before the buffer is read, so
                // one event sees the whole message.
                System.Threading.Thread.Sleep(500);

                if (com.ComOption == COMM_Option.BIOScrypt)
                {
                    userIDs.Add(this.ReadBinaryInput(com, out comDataHex));
                    // The binary parser returns a bare number, so the terminator is added here to
                    // match the other parsers.
                    if (!userIDs[0].EndsWith("\r"))
                        userIDs[0] += "\r";
                }
                else if (com.ComOption == COMM_Option.MagReader)
                {
                    Com_ReadExisting_data = com.ReadExisting();
                    comDataHex = Encryption.ConvertToHex(com.Encoding.GetBytes(Com_ReadExisting_data));
                    if (LogChanged != null)
                        LogChanged(this, new EBSerialLogEventArgs(com, "Data Received", Com_ReadExisting_data, comDataHex));
                    userIDs.Add(GetMagUserID(Com_ReadExisting_data));
                }
                else
                {
                    Com_ReadExisting_data = com.ReadExisting();
                    comDataHex = Encryption.ConvertToHex(com.Encoding.GetBytes(Com_ReadExisting_data));
                    if (LogChanged != null)
                        LogChanged(this, new EBSerialLogEventArgs(com, "Data Received", Com_ReadExisting_data, comDataHex));

                    System.Diagnostics.Trace.WriteLine(string.Format("[Com DataReceived]: before splitting. PortName= {0}, BaudRate= {1}, ComRawData= {2}, ComDataHex= {3}, ComHexSeparator= {4}",
                        com.PortName, com.BaudRate,
                        Com_ReadExisting_data, comDataHex,
                         Encryption.ConvertToHex(com.Encoding.GetBytes(com.NewLine))
                        ));
                    // Each reader line is split on the port's NewLine. Empty input makes no
                    // pieces, so no branch below runs.
                    foreach (var curQRCode in Com_ReadExisting_data.Split(new string[] { com.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                    {

                        if (com.ComOption == COMM_Option.PCPRox)
                        {
                            // Each line is split further at every CR. Pieces that are empty, or
                            // hold only CR, LF, "?" and spaces, are traced and not added.
                            foreach (string item in CheckMultipleUserIDExistance(curQRCode))
                            {
                                if (string.IsNullOrEmpty(item) || item.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("?", string.Empty).Trim().Length == 0)
                                {
                                    System.Diagnostics.Trace.WriteLine(string.Format("[Warning]: {0} {1} received '{2}' hex '{3}' and ignored", com.PortName, com.ComOption, item, Encryption.ConvertToHex(Encoding.Default.GetBytes(item))));
                                }
                                else
                                    userIDs.Add(item);
                            }
                        }
                        else if (com.ComOption == COMM_Option.None)
                        {
                            System.Diagnostics.Trace.WriteLine(string.Format("[Warning]: {0} received '{1}' and ignored the event", com.PortName, Com_ReadExisting_data));
                            // Leaving here skips the DataReceived event for None-option ports.
                            return;
                        }
                    }
                }
                // just to remove the 1st leading 0 for touch palm quality
                for (int i = 0; i < userIDs.Count; i++)
                {
                    // For example, "01234\r" becomes "1234\r". An ID of exactly "0" is kept whole.
                    if (serialStripLeadingDigit && userIDs[i] != "0")
                        userIDs[i] = userIDs[i].Substring(1);
                }
            }
            catch (Exception ex2)
            {
                exp = ex2;
                System.Diagnostics.Trace.WriteLine(ExceptionEx.ToStringRecursive(ex2));
            }

            // This is raised after errors too, so subscribers must check Error as well as UserID.
            if (this.DataReceived != null)
                this.DataReceived(this, new EBSerialDataReceivedEventArgs(e.EventType,
                    com,
                    userIDs.ToArray(),
                    exp,
                    comDataHex));
        }

        /// <summary>
        /// Splits the text after each CR and keeps the CR on each piece. Any tail without a CR
        /// becomes the last piece. For example, "123\r456\r78" gives "123\r", "456\r" and "78".
        /// Empty input gives a list holding the empty string itself.
        /// </summary>
        private ArrayList<string> CheckMultipleUserIDExistance(string userID)
        {
            ArrayList<string> _result = new ArrayList<string>();
            int iterationStartPoint = 0;
            while (iterationStartPoint < userID.Length)
            {
                int interval = userID.IndexOf("\r", iterationStartPoint);
                if (interval >= 0)
                    _result.Add(userID.Substring(iterationStartPoint,(interval - iterationStartPoint) + "\r".Length));
                else
                {
                    if (iterationStartPoint >= userID.Length)
                        break;
                    else
                    {
                        _result.Add(userID.Substring(iterationStartPoint));
                        break;
                    }
                }
                // After a CR is found, the search restarts just past it. A CR at the very end ends
                // the loop because the start then equals the length.
                iterationStartPoint = interval + "\r".Length;
            }
            if (_result.Count == 0)
                _result.Add(userID);
            return _result;
        }
        #endregion

        #region Init
        /// <summary>
        /// Closes and discards only the current first port, then rebuilds it if the name is in the
        /// cached port list. An empty name leaves Com1 null. The list is not refreshed here,
        /// because Close refreshes it only when both ports close.
        /// </summary>
        public void InitializeCom1Port(string com1PortName, COMM_Option com1Option, int baud1)
        {
            // Only Com1 is closed, so Com2 keeps running.
            this.Close(true, false);

            List<string> ComPortList = new List<string>(EBSerialPort.SerialPortNames);

            if (!string.IsNullOrEmpty(com1PortName))
            {
                if (ComPortList.Contains(com1PortName))
                {
                    this.com1 = new EBSerialPort(com1PortName);
                    this.com1.ComOption = com1Option;
                    try
                    {
                        // If opening is denied, the exception is only traced. Com1 stays assigned
                        // but unopened.
                        this.InitializePort(this.com1, baud1);
                    }
                    catch (System.UnauthorizedAccessException ex)
                    {
                        // [2017-05-02 SW_CSD-6127 Unauthorized access]                        
                        // Ignore Unauthorized access since this.com1.Open(); is open by another application, e.g. MS Windows special.
                        System.Diagnostics.Trace.WriteLine(ExceptionEx.ToStringRecursive(ex));
                    }
                    catch (Exception ex)
                    {

                        // Other exceptions go to GeneralErrorReceived. If nobody subscribes, they
                        // go to the trace and to LogChanged.
                        if (this.GeneralErrorReceived != null)
                            this.GeneralErrorReceived(this, new EventArgs<Exception>(ex));
                        else
                        {
                            string strException = ExceptionEx.ToStringRecursive(ex);
                            System.Diagnostics.Trace.WriteLine(strException);
                            if (LogChanged != null)
                                LogChanged(this, new EBSerialLogEventArgs(this.com1, strException, null, null));
                        }
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Invalid first COM port: {0}", com1PortName));
                    string strError = string.Format("Error: Invalid first COM port: {0}", com1PortName);
                    if (LogChanged != null)
                        LogChanged(this.com1, new EBSerialLogEventArgs(this.com1, strError, null, null));
                }
            }
        }

        /// <summary>
        /// Does the same as InitializeCom1Port for the second port only. It leaves Com1 open and
        /// the cached port list as it is.
        /// </summary>
        public void InitializeCom2Port(string com2PortName, COMM_Option com2Option, int baud2)
        {
            // Only Com2 is closed, so Com1 keeps running.
            this.Close(false,true);

            List<string> ComPortList = new List<string>(EBSerialPort.SerialPortNames);

            if (!string.IsNullOrEmpty(com2PortName))
            {
                if (ComPortList.Contains(com2PortName))
                {
                    this.com2 = new EBSerialPort(com2PortName);
                    this.com2.ComOption = com2Option;
                    try
                    {
                        this.InitializePort(this.com2, baud2);
                    }
                    catch (System.UnauthorizedAccessException ex)
                    {
                        // [2017-05-02 SW_CSD-6127 Unauthorized access]                        
                        // Ignore Unauthorized access since this.com2.Open(); is open by another application, e.g. MS Windows special.
                        System.Diagnostics.Trace.WriteLine(ExceptionEx.ToStringRecursive(ex));
                    }
                    catch (Exception ex)
                    {

                        if (this.GeneralErrorReceived != null)
                            this.GeneralErrorReceived(this, new EventArgs<Exception>(ex));
                        else
                        {
                            string strException = ExceptionEx.ToStringRecursive(ex);
                            System.Diagnostics.Trace.WriteLine(strException);
                            if (LogChanged != null)
                                LogChanged(this, new EBSerialLogEventArgs(this.com2, strException, null, null));
                        }
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Invalid second COM port: {0}", com2PortName));
                    string strError = string.Format("Error: Invalid second COM port: {0}", com2PortName);
                    if (LogChanged != null)
                        LogChanged(this.com2, new EBSerialLogEventArgs(this.com2, strError, null, null));
                }
            }
        }
        /// <summary>
        /// A port with an option other than None is hooked to this class's handlers and opened if
        /// it is not open yet. A None port gets only its baud rate and is left closed and unhooked.
        /// </summary>
        protected void InitializePort(EBSerialPort Com, int baud)
        {

            if (Com.ComOption != COMM_Option.None)
            {
                Com.DataReceived += new SerialDataReceivedEventHandler(Com_DataReceived);
                Com.ErrorReceived += new SerialErrorReceivedEventHandler(Com_ErrorReceived);
                Com.LogChanged += new EventHandler<EventArgs<string>>(Com_LogChanged);
            }
            switch (Com.ComOption)
            {
                case COMM_Option.MagReader:
                    Com.BaudRate = BR9600;
                    break;
                case COMM_Option.BIOScrypt:
                    Com.BaudRate = BR57600;
                    break;
                case COMM_Option.PCPRox:
                    Com.BaudRate = BR9600;
                    break;
                case COMM_Option.None:
                    // Com is initialized with no option, but will be used in communicating with a 12-keypad.
                    break;
            }
            // A positive baud wins over the option's default. For example, MagReader with 0 keeps
            // 9600, and MagReader with 19200 gets 19200.
            if (baud > 0)
                Com.BaudRate = baud;

            if (Com.ComOption != COMM_Option.None && Com.IsOpen == false)
                Com.Open();
        }


        /// <summary>
        /// Forwards the port's text log as an EBSerialLogEventArgs with no raw or hex data.
        /// </summary>
        void Com_LogChanged(object sender, EventArgs<string> e)
        {
            if (LogChanged != null)
                LogChanged(sender, new EBSerialLogEventArgs(sender as EBSerialPort, e.Tag, null, null)); ;
        }

        /// <summary>
        /// Passes the port's error event on unchanged, with the port as the sender.
        /// </summary>
        void Com_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (ErrorReceived != null)
                ErrorReceived(sender, e);
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Each selected port is closed if open, disposed and set to null. The cached port-name
        /// list is cleared only when both flags are true, so a later SerialPortNames read
        /// enumerates the ports again.
        /// </summary>
        public void Close(bool closePort1 = true, bool closePort2 = true)
        {
            if (this.Com1 != null & closePort1)
            {
                if (this.Com1.IsOpen)
                    this.Com1.Close();
                if (this.Com1 != null)
                    this.Com1.Dispose();
                this.com1 = null;
            }

            if (this.Com2 != null & closePort2)
            {
                if (this.Com2.IsOpen)
                    this.Com2.Close();
                if (this.Com2 != null)
                    this.Com2.Dispose();
                this.com2 = null;
            }

            if (closePort1 & closePort2)
                EBSerialPort.RefreshSerialPortNames();
        }

        /// <summary>
        /// Closes both ports and clears the cached port-name list.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

        #endregion

        #endregion
    }

}
