/*
 * Keeps one shared instance that lazily creates and hands out a server data-access object, a local
 * data-access object and a sync engine, each built on first read and reused afterwards.
 */
namespace JalvoBex
{
    /// <summary>
    /// Singleton class
    /// </summary>
    public class DACommon
    {
        private DAServer daServer;
        private DALocal daLocal;
        private SyncEngine syncEngine;

        private static DACommon currentObject;

        public static DACommon CurrentObject
        {
            get
            {
                // The first read creates the instance, and every later read returns that same
                // object.
                if (currentObject == null)
                    currentObject = new DACommon();

                return currentObject;
            }
        }

        public DALocal DALocal
        {
            get
            {
                if (daLocal == null)
                    daLocal = new DALocal(null);

                return daLocal;
            }
        }

        public DAServer DAServer
        {
            get
            {
                if (daServer == null)
                    daServer = new DAServer();

                // Init runs on every read, not only on creation, so each caller gets a server
                // pointed at the current DASettings.WebServiceAddress.
                daServer.Init(DASettings.WebServiceAddress);
                return daServer;
            }
        }

        public SyncEngine SyncEngine
        {
            get
            {
                if (syncEngine == null)
                    syncEngine = new SyncEngine();

                return syncEngine;
            }
        }
    }
}
