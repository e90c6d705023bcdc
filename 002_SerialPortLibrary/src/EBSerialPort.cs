/*
 * A SerialPort that hides the base data, error and pin events and re-raises them with itself as
 * sender. Init links each base event to its hidden counterpart, so every constructor calls it.
 * Open and Close add log messages. The class also caches the system port-name list and a WMI
 * searcher in static fields, and sends short ASCII door and beeper commands.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Ports;
using System.Management;

using HelperLibrary;

namespace SerialPortLibrary
{
    public class EBSerialPort : SerialPort
    {
        #region Fields

        /// <summary>
        /// Cached result of GetPortNames, kept until RefreshSerialPortNames sets it to null.
        /// </summary>
        private static string[] serialPortNames;
        private static ManagementObjectSearcher serialPortDetails;
        private COMM_Option comOption;

        public string Cache { get; set; }
        #endregion

        #region Events

        public event EventHandler<EventArgs<string>> LogChanged;

        /// <summary>
        /// Hides the base event. Handlers added through an EBSerialPort reference fire only because
        /// Init forwards the base event to this one.
        /// </summary>
        [MonitoringDescription("SerialDataReceived")]
        public new event SerialDataReceivedEventHandler DataReceived;

        [MonitoringDescription("SerialErrorReceived")]
        public new event SerialErrorReceivedEventHandler ErrorReceived;

        [MonitoringDescription("SerialPinChanged")]
        public new event SerialPinChangedEventHandler PinChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// This constructor calls Init, so the hidden events are forwarded for ports made
        /// this way.
        /// </summary>
        public EBSerialPort()
            : base()
        {
            Init();
        }
        public EBSerialPort(IContainer container)
            : base(container)
        {
            Init();
        }
        public EBSerialPort(string portName)
            : base(portName)
        {
            Init();
        }
        public EBSerialPort(string portName, int baudRate)
            : base(portName, baudRate)
        {
            Init();
        }
        public EBSerialPort(string portName, int baudRate, Parity parity)
            : base(portName, baudRate, parity)
        {
            Init();
        }
        public EBSerialPort(string portName, int baudRate, Parity parity, int dataBits)
            : base(portName, baudRate, parity, dataBits)
        {
            Init();
        }
        public EBSerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
            Init();
        }

        #endregion

        #region Init and Events

        /// <summary>
        /// Without this wiring, handlers on the hidden events would never be called.
        /// </summary>
        void Init()
        {
            base.DataReceived += new SerialDataReceivedEventHandler(EBSerialPort_DataReceived);
            base.ErrorReceived += new SerialErrorReceivedEventHandler(EBSerialPort_ErrorReceived);
            base.PinChanged += new SerialPinChangedEventHandler(EBSerialPort_PinChanged);
        }

        void EBSerialPort_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            if (PinChanged != null)
                PinChanged(this, e);
        }

        void EBSerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (ErrorReceived != null)
                ErrorReceived(this, e);
        }

        void EBSerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (DataReceived != null)
                DataReceived(this, e);
        }

        #endregion

        #region Public Properties

        public COMM_Option ComOption
        {
            get { return this.comOption; }
            set { this.comOption = value; }
        }

        #endregion

        #region Methods

        #region Open/Close
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Hides the base Open, so the "Opened" log is raised only when it is called through an
        /// EBSerialPort reference.
        /// </summary>
        public new void Open()
        {
            base.Open();
            if (LogChanged != null)
                LogChanged(this, EventArgs<string>.Create("Opened"));
        }

        /// <summary>
        /// Besides logging "Closed", it drops the shared WMI searcher, so the next
        /// SerialPortDetails read builds a new one.
        /// </summary>
        public new void Close()
        {
            base.Close();
            if (LogChanged != null)
                LogChanged(this, EventArgs<string>.Create("Closed"));
            serialPortDetails = null;

        }
        #endregion

        #region Commands
        /// <summary>
        /// Write adds no NewLine, so the device receives only the three characters.
        /// </summary>
        public void OpenDoorControl()
        {
            Trace.WriteLine(string.Format("[{0} {1}] writes : {2}", this.PortName, this.ComOption, "OA1"));
            base.Write("OA1");
        }
        public void CloseDoorControl()
        {
            Trace.WriteLine(string.Format("[{0} {1}] writes : {2}", this.PortName, this.ComOption, "OA0"));
            base.Write("OA0");
        }
        public void BeepDoorOpen()
        {
            Trace.WriteLine(string.Format("[{0} {1}] writes : {2}", this.PortName, this.ComOption, "OB1"));
            base.Write("OB1");
        }

        public void BeepDoorClose()
        {
            Trace.WriteLine(string.Format("[{0} {1}] writes : {2}", this.PortName, this.ComOption, "OB0"));
            base.Write("OB0");
        }
        #endregion

        #region Public Static Properties
        public static void RefreshSerialPortNames()
        {
            serialPortNames = null;
        }
        /// <summary>
        /// Fetched on first read and then cached for all instances. A null result becomes an empty
        /// array, so callers never get null.
        /// </summary>
        public static string[] SerialPortNames
        {
            get
            {
                if (serialPortNames == null)
                {
                    serialPortNames = GetPortNames();
                    if (serialPortNames == null)
                        serialPortNames = new string[] { };
                }

                return serialPortNames;
            }
        }
        /// <summary>
        /// Lazily builds a WMI searcher for port devices that do not have an Error or Degraded
        /// status. The query runs only when the searcher is used.
        /// </summary>
        public static ManagementObjectSearcher SerialPortDetails
        {
            get
            {
                if (serialPortDetails == null)
                {
                    serialPortDetails = new ManagementObjectSearcher("Select Name, PNPDeviceID, Description FROM Win32_PnPEntity WHERE PNPClass = 'Ports' AND Status <> 'Error' AND Status <> 'Degraded'");
                }

                return serialPortDetails;
            }
        }
        #endregion
        #endregion
    }

}
