/*
 * Holds the byte counts of one request and its reply for DASytariaWS's static traffic events,
 * which report encrypted payload sizes or, for pictures, file-name lengths plus data.
 */
using System;

namespace JalvoBex
{
    public class TrafficEventArgs : EventArgs
    {
        private Int64 bytesSent = 0;

        public Int64 BytesReceived
        {
            get
            {
                return bytesReceived;
            }
            set
            {
                bytesReceived = value;
            }
        }
        
        private Int64 bytesReceived = 0;

        public Int64 BytesSent
        {
            get
            {
                return bytesSent;
            }
            set
            {
                bytesSent = value;
            }
        }

        public TrafficEventArgs(Int64 bytesSent, Int64 bytesReceived)
            : base()
        {
            this.BytesSent = bytesSent;
            this.BytesReceived = bytesReceived;
        }

        /// <summary>
        /// Reports zero bytes in both directions.
        /// </summary>
        public TrafficEventArgs()
            : this(0, 0)
        { }

    }
}
