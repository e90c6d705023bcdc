/*
 * Client for a remote SQL and picture web service: each query is encrypted with DAEncryption and
 * sent through the EvtaRioService proxy, and the encrypted reply (zipped XML on the compressed
 * endpoint) is turned back into a DataSet. Synchronous loads pass through a static gate that lets
 * at most 20 run at once. Asynchronous loads start one thread per query under a second cap of 20,
 * and that thread calls the synchronous path, so it counts against both caps. Completion is
 * reported through SQLLoadDataAsyncCompleted, keyed by the Guid returned to the caller. SQL loads
 * and picture calls report request and response sizes through the static traffic events.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Data;
using System.Web.Services;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net.Cache;
using System.Xml;
using GlobalLibrary;
using HelperLibrary;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;

namespace JalvoBex
{
    public class DASytariaWS : IDisposable
    {
        /// <summary>
        /// Proxy shared by every call on this instance; URL, error messages and Dispose all act on
        /// it.
        /// </summary>
        EvtaRioService.Service myService;
        public event SQLLoadDataAsync SQLLoadDataAsyncCompleted;
        /// <summary>
        /// Static, so both caps of 20 apply across all instances in the process. The async counter
        /// is raised before a worker thread starts and lowered when that thread finishes.
        /// </summary>
        private static long SQLAsyncCount = 0;
        private static long SQLSyncCount = 0;
        /// <summary>
        /// Held while a caller waits for a free slot, so waiting callers queue on the lock and take
        /// slots one at a time.
        /// </summary>
        private static object ASyncRoot = new object();
        private static object SyncRoot = new object();

        public DASytariaWS()
        {
            myService = new EvtaRioService.Service();
            // Forwards completions of the proxy's own async call; only the proxy created here is
            // hooked.
            myService.SQLLoadDataCompleted += new JalvoBex.EvtaRioService.SQLLoadDataCompletedEventHandler(myService_SQLLoadDataCompleted);
        }

        void myService_SQLLoadDataCompleted(object sender, JalvoBex.EvtaRioService.SQLLoadDataCompletedEventArgs e)
        {
            if (SQLLoadDataAsyncCompleted != null)
            {
                // Query is left empty on this path, and the Result property decrypts and
                // deserializes e.Result on first read.
                SQLLoadDataAsyncCompleted(new SQLLoadDataCompletedAsyncEventArgs(e, String.Empty));
            }
        }

        public Guid LoadSQLFromWebAsync(string query)
        {
            // Uses the compressed XML endpoint by default.
            return LoadSQLFromWebAsync(query, true);
        }

        public Guid LoadSQLFromWebAsync(string query, bool supportCompressionAndXML)
        {
            DAEncryption EncryptionAPI = new DAEncryption();

            Guid guid = Guid.NewGuid();
            DateTime startTime = DateTime.Now;

            try
            {
                // The Guid is passed as user state, so the completion event's UserState returns
                // the same value this method returns, letting callers match results to requests.
                var ct = new LoadSQLFromWebAsyncClass(this, query, guid, supportCompressionAndXML);
                // Returns once the worker thread has started; it blocks first while 20 async
                // queries are already in flight.
                ct.LoadSQLFromWebAsync();

            }
            catch (Exception ex)
            {
                var strQuery = HideQueryPassword(query);
                // Only failures in starting the thread or waiting for a slot land here; errors
                // from the query itself arrive later in the event's Error.
                Trace.WriteLine(String.Format("[DAServer]: Start Time: {0}, Duration: {1}, Failed Async Query: {2}",
                        startTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.Subtract(startTime).ToString(), strQuery));
                throw new PException(String.Format("Error contacting server '{0}'. Please check your server settings and network connection, then try again.", myService.Url), new PException("[Query]: " + strQuery, ex));
            }

            return guid;
        }

        public DataSet LoadSQLFromWeb(string query)
        {
            return LoadSQLFromWeb(query, true);
        }

        public DataSet LoadSQLFromWeb(string query, bool supportCompressionAndXML)
        {
            DataSet dataSet = new DataSet();
            string strQuery = HideQueryPassword(query);

            DateTime startTime = DateTime.Now;

            try
            {
                try
                {
                    //just a couple of requests run same time
                    Monitor.Enter(SyncRoot);
                    // The waiter keeps SyncRoot while it sleeps in 10 ms steps; slots are freed by
                    // the decrement below, which does not take the lock.
                    while (SQLSyncCount >= 20)
                    {
                        Thread.Sleep(10);
                    }
                    Interlocked.Increment(ref SQLSyncCount);
                }
                finally
                {
                    Monitor.Exit(SyncRoot);
                }

                try
                {
                    dataSet = InternalLoadSQLFromWeb(query, supportCompressionAndXML);
                }
                finally
                {
                    // In finally, so the slot is freed even when the request throws.
                    Interlocked.Decrement(ref SQLSyncCount);
                }

                Trace.WriteLine(String.Format("[DAServer]: Start Time: {0}, Duration: {1}, Query: {2}",
                    startTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.Subtract(startTime).ToString(), strQuery));
                // InternalLoadSQLFromWeb already returns null for no tables or a single empty
                // table, so callers get null rather than an empty set.
                if (dataSet != null && dataSet.Tables.Count == 0)
                {
                    dataSet = null;
                }
            }
            catch (Exception ex)
            {
                // Logs the in-flight count only when it is at the cap, to show whether throttling
                // was involved.
                WriteSQLSyncCount();
                Trace.WriteLine(String.Format("[DAServer]: Start Time: {0}, Duration: {1}, Failed Query: {2}",
                        startTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.Subtract(startTime).ToString(), strQuery));
                // Outer message names the server URL; the inner exception holds the masked query
                // and the original error.
                throw new PException(String.Format("Error contacting server '{0}'. Please check your server settings and network connection, then try again.", myService.Url), new PException("[Query]: " + strQuery, ex));
            }

            return dataSet;
        }

        public static string HideQueryPassword(string query)
        {
            if (String.IsNullOrEmpty(query))
            {
                return query;
            }

            int pnStart = -1;
            int pnEnd = -1;

            pnStart = query.IndexOf("@Password", StringComparison.CurrentCultureIgnoreCase);
            if (pnStart < 0)
            {
                return query;
            }

            // Searches for the opening quote from the marker, so text between the marker and the
            // quote, such as " = ", is kept.
            pnStart = query.IndexOf("'", pnStart);
            if (pnStart < 0)
            {
                return query;
            }

            // Steps past the opening quote; if that quote is the last character there is nothing
            // to mask.
            pnStart++;
            if (pnStart >= query.Length)
            {
                return query;
            }
            pnEnd = query.IndexOf("'", pnStart);
            if (pnEnd < 0)
            {
                return query;
            }

            // Keeps everything up to the opening quote and from the closing quote on, so only the
            // password text is replaced; any later occurrences stay visible.
            return String.Format("{0}**********{1}", query.Substring(0, pnStart), query.Substring(pnEnd));
        }

        private DataSet InternalLoadSQLFromWeb(string query, bool supportCompressionAndXML)
        {
            DAEncryption encriptionAPI = new DAEncryption();
            Byte[] queryInByes = null;
            Byte[] ResponseInByes = null;
            DataSet dataSet = null;
            bool isCompressed = false;
            DateTime queryStartTime = DateTime.Now;

            // The encrypted bytes are both the request payload and the sent size reported in the
            // traffic event.
            queryInByes = encriptionAPI.Encrypt(query);

            try
            {
                if (supportCompressionAndXML)
                {
                    ResponseInByes = myService.SQLLoadDataCompressedXML(queryInByes);
                    isCompressed = true;
                }
                else
                {
                    ResponseInByes = myService.SQLLoadData(queryInByes);     
                    isCompressed = false;
                }
            }
            catch(WebException ex)
            {
                //Due to timeout, WebException can happen because of some reasons like 'The request was aborted: The operation has timed out’ And we can't handle it
                //therefore, we will works on exception and if Exception's type is 'WebException', try again
                WriteSQLSyncCount();
                Trace.WriteLine(String.Format("[DAServer]: Start Time: {0}, Duration: {1}, Query is failed because of a WebException and trying again: {2}{3}{4}",
                    queryStartTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.Subtract(queryStartTime).ToString(), HideQueryPassword(query), Environment.NewLine, AdvMessageBox.PrintExceptionRec(ex)));

                // One retry with the same encrypted payload after a WebException such as a
                // timeout; a second failure propagates to the caller. Other exception types are
                // not retried.
                if (supportCompressionAndXML)
                {
                    ResponseInByes = myService.SQLLoadDataCompressedXML(queryInByes);
                    isCompressed = true;
                }
                else
                {
                    ResponseInByes = myService.SQLLoadData(queryInByes);
                    isCompressed = false;
                }
            }

            // Fires after a reply is received (including after a retry) and before the empty
            // check, with the sizes of the encrypted request and reply.
            if (TrafficSQLChanged != null)
            {
                TrafficSQLChanged(this, new TrafficEventArgs(queryInByes == null ? 0 : queryInByes.Length, ResponseInByes == null ? 0 : ResponseInByes.Length));
            }
            if (ResponseInByes == null || ResponseInByes.Length == 0)
            {
                return null;
            }
            // Compressed replies are decrypted to raw bytes, unzipped, then read as UTF-8 XML;
            // plain replies decrypt straight to the XML string.
            if (isCompressed)
            {
                ResponseInByes = encriptionAPI.DecryptBase(ResponseInByes);
                ResponseInByes = Decompress(ResponseInByes);
                dataSet = Deserialize(Encoding.UTF8.GetString(ResponseInByes));
            }
            else
            {
                dataSet = Deserialize(encriptionAPI.Decrypt(ResponseInByes));
            }

            // A single table with no rows counts as no result, but a set of several empty tables
            // is returned as is.
            if (dataSet == null || dataSet.Tables.Count == 0 || (dataSet.Tables.Count == 1 && dataSet.Tables[0].Rows.Count == 0))
            {
                return null;
            }

            return dataSet;
        }

        private static Byte[] Decompress(Byte[] inBuff)
        {
            // Copies the bytes into a stream for the stream overload, then reads the whole output
            // back into an array.
            using (MemoryStream inStream = new MemoryStream(inBuff.Length))
            {
                using (MemoryStream outStream = new MemoryStream())
                {
                    inStream.Write(inBuff, 0, inBuff.Length);
                    inStream.Position = 0;
                    Decompress(inStream, outStream);
                    Byte[] result = new Byte[outStream.Length];
                    outStream.Position = 0;
                    outStream.Read(result, 0, (int)outStream.Length);
                    return result;
                }
            }
       }

        private static void Decompress(Stream inStream, Stream outStream)
        {
            using (ZipInputStream zipStream = new ZipInputStream(inStream))
            {
                ZipEntry entry;
                // Every entry in the archive is appended to the same output, so a reply with
                // several entries yields their contents joined in archive order.
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    int size = 2048;
                    byte[] data = new byte[2048];

                    while (true)
                    {
                        // Reads in 2048-byte chunks until Read returns 0 at the end of the entry.
                        size = zipStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            outStream.Write(data, 0, size);
                        }
                        else break;
                    }
                }
            }
            // Rewinds so the caller can read the output from the start.
            outStream.Position = 0;
        }

        private static DataSet DeserializeJson(string strRes)
        {
            // Null, empty or whitespace input gives null instead of a parse error.
            if (String.IsNullOrWhiteSpace(strRes))
            {
                return null;
            }
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DataSet>(strRes);
        }

        private static string SerializeJson(DataSet ds)
        {
            if (ds == null)
            {
                return null;
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(ds);
        }

        public bool DeletePicture(String fileName)
        {
            var res = myService.DeletePicture(fileName);
            if (TrafficPictureChanged != null)
            {
                // Sent size is the file name's ASCII byte count, one byte per character; received
                // is fixed at 1 for the boolean reply.
                TrafficPictureChanged(this, new TrafficEventArgs(Encoding.ASCII.GetByteCount(fileName), 1));
            }
            return res;
        }

        public bool UploadPicture(Byte[] inputInByes, String fileName)
        {
            var res = myService.UploadPicture(inputInByes, fileName);
            if (TrafficPictureChanged != null)
            {
                // Sent size adds the picture bytes to the name length.
                TrafficPictureChanged(this, new TrafficEventArgs(Encoding.ASCII.GetByteCount(fileName) + inputInByes.Length, 1));
            }
            return res;
        }

        public Byte[] DownloadPicture(String fileName)
        {
            Byte[] res;
            try
            {
                // Any failure, including a network error, is swallowed and yields null; the
                // traffic event still fires with 0 bytes received.
                res = myService.Download(DASettings.OrganizationSys, fileName); 
            }
            catch
            {
                res = null;
            }
            if (TrafficPictureChanged != null)
            {
                TrafficPictureChanged(this, new TrafficEventArgs(Encoding.ASCII.GetByteCount(fileName), res == null ? 0 : res.Length));
            }
            return res;
        }

        public Byte[] DownloadPicture(String fileName, Int32 width, Int32 height)
        {
            // Unlike the single-argument overload, errors from the service propagate to the
            // caller.
            Byte[] res = myService.DownloadPictureEx(fileName, width, height);
            if (TrafficPictureChanged != null)
            {
                TrafficPictureChanged(this, new TrafficEventArgs(Encoding.ASCII.GetByteCount(fileName), res == null ? 0 : res.Length));
            }
            return res;
        }

        public DataSet DownloadPicture(List<String> fileNameList, Int32 width, Int32 height)
        {
            DAEncryption encriptionApi = new DAEncryption();
            Byte[] res = myService.DownloadPicturesEx(fileNameList.ToArray(), width, height);
            if (TrafficPictureChanged != null)
            {
                // Sent size is measured on the names as joined by DAServer.List2String.
                TrafficPictureChanged(this, new TrafficEventArgs(Encoding.ASCII.GetByteCount(DAServer.List2String(fileNameList, String.Empty)), res == null ? 0 : res.Length));
            }
            if (res == null)
            {
                return null;
            }

            // The reply is encrypted XML, decoded the same way as an uncompressed SQL result.
            return Deserialize(encriptionApi.Decrypt(res));
        }

        protected static void WriteSQLSyncCount()
        {
            // Reports only when the count has reached the cap of 20.
            var ratio = Interlocked.Read(ref SQLSyncCount);
            if (ratio >= 20)
            {
                Trace.WriteLine(String.Format("[SQL Count]: {0}", ratio));
            }
        }

        protected static void WriteSQLASyncCount()
        {
            var ratio = Interlocked.Read(ref SQLAsyncCount);
            if (ratio >= 20)
            {
                Trace.WriteLine(String.Format("[A-SQL Count]: {0}", ratio));
            }
        }

        /// <summary>
        /// Runs a non-query command. It has no throttle, no retry and no traffic event, and returns
        /// the service's boolean result.
        /// </summary>
        public bool ExecuteSQLFromWeb(String query)
        {
            DataSet dataSet = new DataSet();
            bool result = false;

            DAEncryption encriptionAPI = new DAEncryption();
            string strQuery = HideQueryPassword(query);


            DateTime startTime = DateTime.Now;

            try
            {
                result = myService.SQLRunCommand(encriptionAPI.Encrypt(query));
                Trace.WriteLine(String.Format("[DAServer]: Start Time: {0}, Duration: {1}, Query: {2}",
                    startTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.Subtract(startTime).ToString(), strQuery));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("[DAServer]: Start Time: {0}, Duration: {1}, Failed Query: {2}",
                        startTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.Subtract(startTime).ToString(), strQuery));
                throw new PException(String.Format("Error contacting server '{0}'. Please check your server settings and network connection, then try again.", myService.Url), new PException("[Query]: " + strQuery, ex));
            }

            return result;
        }

        /// <summary>
        /// Reads and writes the proxy endpoint directly; error messages report this value.
        /// </summary>
        public string URL
        {
            get
            {
                return myService.Url;
            }
            set
            {
                myService.Url = value;
            }
        }

        /// <summary>
        /// Parses DataSet XML from a string; the input must not be null.
        /// </summary>
        public static DataSet Deserialize(string XmlData)
        {
            MemoryStream serializedStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(XmlData));
            DataSet dataSet = new DataSet();
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // Prohibit makes the reader throw if the XML has a DOCTYPE, and the null resolver
            // means no external resources are loaded.
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            using (XmlReader xmlReader = XmlReader.Create(serializedStream, readerSettings))
            {
                // Auto uses an inline schema when one is present, as Serialize writes, and
                // otherwise infers one from the data.
                dataSet.ReadXml(xmlReader, XmlReadMode.Auto);
            }
            return dataSet;
        }

        public static string Serialize(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return String.Empty;
            }
            MemoryStream serializedStream = new MemoryStream();

            // Writes the schema with the data so Deserialize restores column types; a null set
            // becomes an empty string.
            dataSet.WriteXml(serializedStream, XmlWriteMode.WriteSchema);
            return Encoding.UTF8.GetString(serializedStream.ToArray());
        }

        public void Dispose()
        {
            if (this.myService != null)
            {
                this.myService.Dispose();
            }
        }

        /// <summary>
        /// Carries one async query onto its own worker thread and raises the owner's completion
        /// event from that thread.
        /// </summary>
        private class LoadSQLFromWebAsyncClass
        {
            private DASytariaWS ws;
            private string query;
            private object userState;
            private bool supportCompressionAndXML = false;

            public LoadSQLFromWebAsyncClass(DASytariaWS ws, string query, object userState, bool supportCompressionAndXML)
            {
                this.ws = ws;
                this.query = query;
                this.userState = userState;
                this.supportCompressionAndXML = supportCompressionAndXML;
            }

            public void LoadSQLFromWeb()
            {
                System.Data.DataSet results = null;
                System.Exception ex = null;

                try
                {
                    // The synchronous path applies its own throttle too, so each async query holds
                    // a slot in both counters while it runs.
                    results = ws.LoadSQLFromWeb(query, supportCompressionAndXML);
                }
                catch(Exception ap)
                {
                    ex = ap;
                    WriteSQLASyncCount();
                }
                // Decremented on both success and failure, before the event is raised, so the slot
                // is free while handlers run.
                Interlocked.Decrement(ref SQLAsyncCount);

                if (ws.SQLLoadDataAsyncCompleted != null)
                {
                    // Handlers run on this worker thread. The args carry the DataSet in
                    // tempResult, a null raw result, Cancelled false, the Guid as user state, the
                    // unmasked query, and any error.
                    ws.SQLLoadDataAsyncCompleted(new SQLLoadDataCompletedAsyncEventArgs(new JalvoBex.EvtaRioService.SQLLoadDataCompletedEventArgs(new Object[] { null }, ex, false, userState), this.query) { tempResult = results });
                }
            }

            public void LoadSQLFromWebAsync()
            {
                Thread thread = new Thread(new ThreadStart(LoadSQLFromWeb));
                thread.Name = "LoadSQLFromWebAsyncClass";
                try
                {
                    // Increment and thread start happen under the lock, so the thread is counted
                    // before it begins and the counter never lags behind running threads.
                    Monitor.Enter(ASyncRoot);
                    while (SQLAsyncCount >= 20)
                    {
                        Thread.Sleep(10);
                    }
                    Interlocked.Increment(ref SQLAsyncCount);
                    thread.Start();
                }
                finally
                {
                    Monitor.Exit(ASyncRoot);
                }
            }
        }

        /// <summary>
        /// Always uses the uncompressed endpoint. It has no throttle, retry or traffic event, and
        /// returns the parsed set without turning empty results into null.
        /// </summary>
        public DataSet OldLoadSQLFromWeb(string query)
        {
            DataSet dataSet = new DataSet();
            DAEncryption encriptionAPI = new DAEncryption();

            string strQuery = HideQueryPassword(query);

            DateTime startTime = DateTime.Now;

            try
            {
                dataSet = Deserialize(encriptionAPI.Decrypt(myService.SQLLoadData(encriptionAPI.Encrypt(query))));
                Trace.WriteLine(String.Format("[DAServer]: Start Time: {0}, Duration: {1}, Query: {2}",
                    startTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.Subtract(startTime).ToString(), strQuery));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("[DAServer]: Start Time: {0}, Duration: {1}, Failed Query: {2}",
                        startTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.Subtract(startTime).ToString(), strQuery));
                throw new PException(String.Format("Error contacting server '{0}'. Please check your server settings and network connection, then try again.", myService.Url), new PException("[Query]: " + strQuery, ex));
            }

            return dataSet;
        }

        public EvtaRioService.Service MyService
        {
            get
            {
                return myService;
            }
            // Subclasses can swap the proxy, but the completion handler from the constructor stays
            // attached to the original proxy.
            protected set
            {
                myService = value;
            }
        }

        /// <summary>
        /// Static, so subscribers see traffic from every instance and must unsubscribe explicitly.
        /// </summary>
        public static event EventHandler<TrafficEventArgs> TrafficSQLChanged;
        public static event EventHandler<TrafficEventArgs> TrafficPictureChanged;
    }

    /// <summary>
    /// Wraps the proxy's completion args and adds the query text and a lazily decoded DataSet.
    /// </summary>
    public class SQLLoadDataCompletedAsyncEventArgs
    {
        JalvoBex.EvtaRioService.SQLLoadDataCompletedEventArgs e;
        string query;

        public SQLLoadDataCompletedAsyncEventArgs(JalvoBex.EvtaRioService.SQLLoadDataCompletedEventArgs e, string query)
        {
            this.e = e;
            this.Query = query; 
        }

        public string Query
        {
            get
            {
                return query;
            }
            set
            {
                query = value;
            }
        }

        public System.Exception Error
        {
            get
            {
                return this.e.Error;
            }
        }

        public bool Cancelled
        {
            get
            {
                return this.e.Cancelled;
            }
        }

        public Guid UserState
        {
            get
            {
                // Unboxes the user state; it throws when that state is not a Guid, such as when it
                // is null.
                return (Guid)this.e.UserState;
            }
        }
        
        /// <summary>
        /// Set directly by the worker-thread path; when it is set, Result never touches e.Result.
        /// </summary>
        internal DataSet tempResult;
        public DataSet Result
        {
            get
            {
                if (tempResult == null && e.Result == null)
                {
                    return null;
                }
                // Decrypts and parses the raw reply once, then caches it so later reads reuse the
                // same DataSet.
                if (tempResult == null)
                {
                    DAEncryption encriptionAPI = new DAEncryption();
                    tempResult = DASytariaWS.Deserialize(encriptionAPI.Decrypt((Byte[])e.Result));
                }
                return tempResult;
            }
        }
    }
}
