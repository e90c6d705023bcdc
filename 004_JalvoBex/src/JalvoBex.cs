using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Timers;

using HelperLibrary;
using GlobalLibrary;
using JalvoBex.EvtaRioService;

namespace JalvoBex {
    /// <summary>
    /// EventHandler for Loading SQL from Web completes
    /// </summary>
    public delegate DataSet LoadSQLFromWebEventHandler( string strSQL );
    public enum SyncEngineRunMode {
        Full,
        UploadLocalChangesToServerOnly,
    }
    public delegate void SQLLoadDataAsync( SQLLoadDataCompletedAsyncEventArgs e );
    /// <summary>
    /// Null means the sync state is unknown, which is a separate case from false.
    /// </summary>
    public interface IBDSyncItem
    {
        /// <summary>
        /// Marks the item as changed since the last synchronization.
        /// </summary>
        Nullable<bool> SyncRequired { get; set; }
    }

    public delegate string QueryActionDelegate<T>(T item);
}
