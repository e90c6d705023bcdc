/*
 * Minimal internal IBasicData wrapper around a contact id, which code in the same assembly sets
 * through the internal field. Sys returns that id and CurrentValue is always true.
 */
namespace JalvoBex.BasicData {
    internal class BDUserContact : IBasicData {
        #region Private Fields
        /// <summary>
        /// -1 marks a contact id that was never set.
        /// </summary>
        internal int contactSys = -1;
        #endregion
        #region Properties
        public int ContactSys {
            get { return contactSys; }
        }

        #endregion
        #region Interface Implementation

        public void Initialize(System.Data.DataRow row) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public int Sys {
            get { return this.ContactSys; }
        }

        public string Name {
            // The class does not override ToString, so this yields the type's full name.
            get { return this.ToString(); }
        }

        public bool CurrentValue {
            get { return true; }
        }
        #endregion
    }
}
