using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;

namespace HelperLibrary.TreeList
{
    /// <summary>
    /// This is used to get changed Node details
    /// </summary>
    public class NodeInfo : IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// DN of the node which was changed
        /// </summary>
        public string DN { get; set; }

        /// <summary>
        /// Display name of the node which was changed
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        /// Groups to which this Node is added
        /// </summary>
        public List<string> MemberOf { get; set; }

        /// <summary>
        /// Members which are added to Node are identified as group
        /// </summary>
        public List<string> Members { get; set; }

        /// <summary>
        /// Identify type of node added.
        /// </summary>
        public bool IsGroup { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public NodeInfo()
        {
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one starts MemberOf and Members as empty
        /// lists rather than null.
        /// </summary>
        public NodeInfo(string nodeDN, string nodeName, bool isGroup)
        {
            this.DN = nodeDN;
            this.NodeName = nodeName;
            this.IsGroup = isGroup;
            this.MemberOf = new List<string>();
            this.Members = new List<string>();
        }

        #region IDisposable Support
        /// <summary>
        /// Handles the clean up of the Object
        /// </summary>
        /// <param name="disposing">Identifies that cleanup should be performed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls do nothing. Lists assigned after the first Dispose are left as they
            // are.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.MemberOf != null)
                    {
                        // Clearing before dropping the reference empties the list for every holder
                        // of the same instance, not only for this field.
                        this.MemberOf.Clear();
                        this.MemberOf = null;
                    }

                    if (this.Members != null)
                    {
                        this.Members.Clear();
                        this.Members = null;
                    }

                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Container to store additional information about object that changed in TreeList
    /// </summary>
    public class TraverseNodeDetails : IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// Object containing the cache to get the information of a node which was modified in TreeList.
        /// </summary>
        public Dictionary<string, NodeInfo> NodeInfoCollection { get; set; }

        /// <summary>
        /// Allow to configure the DN of the destination object and node path mapping
        /// </summary>
        public Dictionary<string, List<string>> DNAndNodePathMapping { get; set; }

        /// <summary>
        /// Node which is destination and will be imported into CMDB
        /// </summary>
        public bool MarkedForSaving { get; set; }

        /// <summary>
        /// Flag to indicate if child objects should be saved
        /// </summary>
        public bool ExpandAndMarkAll { get; set; }

        /// <summary>
        /// Destination nodes DN
        /// </summary>
        public List<string> DestinationDNs { get; set; }

        /// <summary>
        /// Destination node DN paths
        /// </summary>
        public List<string> DestinationNodePaths { get; set; }

        /// <summary>
        /// Destination DN path which has been saved.
        /// </summary>
        public List<string> DestinationNodePathsProcessed { get; set; }

        /// <summary>
        /// Every constructor calls this, so each instance starts with empty, non-null collections.
        /// Dispose later sets most of them back to null.
        /// </summary>
        private void Initialize()
        {
            this.NodeInfoCollection = new Dictionary<string, NodeInfo>();
            this.DNAndNodePathMapping = new Dictionary<string, List<string>>();
            this.DestinationDNs = new List<string>();
            this.DestinationNodePaths = new List<string>();
            this.DestinationNodePathsProcessed = new List<string>();
        }

        /// <summary>
        /// Both flags start as false: the node is not a saving destination, and its children are
        /// not included.
        /// </summary>
        public TraverseNodeDetails()
        {
            this.MarkedForSaving = false;
            this.ExpandAndMarkAll = false;
            Initialize();
        }

        public TraverseNodeDetails(bool markedForSaving)
        {
            this.MarkedForSaving = markedForSaving;
            this.ExpandAndMarkAll = false;
            Initialize();
        }
        /// <summary>
        /// Passing true for expandAndMarkAll marks child objects to be saved as well.
        /// </summary>
        public TraverseNodeDetails(bool markedForSaving, bool expandAndMarkAll)
        {
            this.MarkedForSaving = markedForSaving;
            this.ExpandAndMarkAll = expandAndMarkAll;
            Initialize();
        }

        #region IDisposable Support

        /// <summary>
        /// Handles the clean up of the Object
        /// </summary>
        /// <param name="disposing">Identifies that cleanup should be performed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The Count check only skips the loop when the dictionary is empty. The later
                    // block still sets the field to null.
                    if (this.NodeInfoCollection != null &&
                        this.NodeInfoCollection.Count > 0)
                    {
                        // Each NodeInfo is disposed before the dictionary is cleared. Its MemberOf
                        // and Members lists are emptied and set to null, so any caller still
                        // holding a NodeInfo taken from this collection will see null lists
                        // afterwards.
                        foreach (KeyValuePair<string, NodeInfo> kvp in this.NodeInfoCollection)
                        {
                            // The dictionary accepts null values, so they are skipped here.
                            if (kvp.Value != null)
                            {
                                kvp.Value.Dispose();
                            }
                        }
                        this.NodeInfoCollection.Clear();
                    }

                    if (this.DestinationNodePaths != null)
                    {
                        this.DestinationNodePaths.Clear();
                        this.DestinationNodePaths = null;
                    }

                    if (this.DestinationDNs != null)
                    {
                        this.DestinationDNs.Clear();
                        this.DestinationDNs = null;
                    }

                    if (this.DNAndNodePathMapping != null)
                    {
                        this.DNAndNodePathMapping.Clear();
                        this.DNAndNodePathMapping = null;
                    }

                    if (this.NodeInfoCollection != null)
                    {
                        this.NodeInfoCollection.Clear();
                        this.NodeInfoCollection = null;
                    }
                }
                // This is set even when disposing is false, so a later Dispose(true) will not
                // release the collections.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Triggers the clean up
        /// </summary>
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
