/*
 * Holds a resource, its type and its parent, with a name, description, model and serial number.
 * Code in the same assembly sets the values through the internal fields. Others read them through
 * getter-only properties and through the IBasicData members Sys, Name and CurrentValue.
 */
namespace JalvoBex.BasicData {
    public class BDResource : IBasicData{
        #region Private fields
        /// <summary>
        /// Every id starts at -1, so an id that was never set is never positive, and Sys below
        /// treats such an id as absent.
        /// </summary>
        internal int resourceSys=-1;
        internal int resourceTypeSys=-1;
        internal int parentResourceSys=-1;
        internal int parentResourceTypeSys=-1;
        internal string resourceName = null;
        internal string resourceDescription = null;
        internal string modelNumber=null;
        internal string serialNumber=null;
        #endregion
        #region Properties
        public int ResourceSys {
            get { return resourceSys; }
        }
        public int ResourceTypeSys {
            get { return resourceTypeSys; }
        }
        public int ParentResourceSys {
            get { return parentResourceSys; }
        }
        public int ParentResourceTypeSys {
            get { return parentResourceTypeSys; }
        }
        public string ResourceName {
            get { return resourceName; }
        }
        public string ResourceDescription {
            get { return resourceDescription; }
        }
        public string ModelNumber {
            get { return modelNumber; }
        }
        public string SerialNumber {
            get { return serialNumber; }
        }
        #endregion
        #region Interface Implementation

        void IBasicData.Initialize(System.Data.DataRow row) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Falls back to the type id when the resource id is not above zero. For example,
        /// ResourceSys -1 with ResourceTypeSys 7 gives 7, while ResourceSys 12 gives 12.
        /// </summary>
        public int Sys {
            get { return this.ResourceSys > 0 ? ResourceSys : ResourceTypeSys; }
        }

        public string Name {
            get { return ResourceName; }
        }

        public bool CurrentValue {
            get { return true; }
        }

        #endregion
        #region Overrides
        /// <summary>
        /// Gives an empty string rather than null when no name was set.
        /// </summary>
        public override string ToString() {
            return Name ?? string.Empty;
        }
        #endregion
    }
}
