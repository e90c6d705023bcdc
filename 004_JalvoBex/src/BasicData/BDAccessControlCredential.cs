using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

using HelperLibrary;
using HelperLibrary.Attributes;

using System.Diagnostics.CodeAnalysis;

namespace JalvoBex.BasicData
{
    /// <summary>
    /// Credentials sort by AccessControlCredentialSys and test equal through the shared
    /// ObjectComparer. A new instance starts with both sys values at -1 and CurrentValue true.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class BDAccessControlCredential : IBasicData, IComparable, IComparer, IComparer<BDAccessControlCredential>, IEqualityComparer
    {
        #region public properties

        /// <summary>
        /// Gets the current value.
        /// </summary>
        /// <value>The current value.</value>
        public bool CurrentValue => currentValue;

        /// <summary>
        /// Gets the access control credential sys.
        /// </summary>
        /// <value>The access control credential sys.</value>
        public int AccessControlCredentialSys => accessControlCredentialSys;

        /// <summary>
        /// Gets the contact sys.
        /// </summary>
        /// <value>The contact sys.</value>
        public int ContactSys => contactSys;

        /// <summary>
        /// Gets the access control credential identifier.
        /// </summary>
        /// <value>The access control credential identifier.</value>
        public string AccessControlCredentialID => accessControlCredentialID;

        /// <summary>
        /// Gets the access control credential number.
        /// </summary>
        /// <value>The access control credential number.</value>
        [IgnoreEquality]
        public string AccessControlCredentialNumber => accessControlCredentialNumber;

        /// <summary>
        /// Gets the credential number hash.
        /// </summary>
        /// <value>The credential number hash.</value>
        [IgnoreEquality]
        public byte[] CredentialNumberHash => credentialNumberHash;

        /// <summary>
        /// Gets the user code.
        /// </summary>
        /// <value>The user code.</value>
        public string AccessControlUserID => accessControlUserID;
        #endregion public properties

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The string overload of Convert.ToString hands the value back unchanged, so a null
            // user identifier stays null here. This is the same value exposed as Name.
            return Convert.ToString(accessControlUserID);
        }

        #region variables

        /// <summary>
        /// The access control credential sys
        /// </summary>
        internal int                accessControlCredentialSys = -1;
        /// <summary>
        /// The access control credential identifier
        /// </summary>
        internal string            accessControlCredentialID;
        /// <summary>
        /// The access control user identifier
        /// </summary>
        internal string           accessControlUserID;
        /// <summary>
        /// The contact sys
        /// </summary>
        internal int              contactSys = -1;
        /// <summary>
        /// The current value
        /// </summary>
        internal bool               currentValue = true;
        /// <summary>
        /// The access control credential number
        /// </summary>
        internal string            accessControlCredentialNumber;
        /// <summary>
        /// The credential number hash
        /// </summary>
        internal byte[] credentialNumberHash;

        /// <summary>
        /// The object comparer
        /// </summary>
        private static ObjectComparer<BDAccessControlCredential> objectComparer = new ObjectComparer<BDAccessControlCredential>(BindingFlags.Instance | BindingFlags.NonPublic, null);
        #endregion

        #region IBasicData members
        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>System.Int32.</returns>
        public int CompareTo(object obj)
        {
            // This instance is always passed as x, so a null or DBNull argument makes it compare
            // greater, returning 1.
            return Compare(this, obj);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Int32.</returns>
        public int Compare(BDAccessControlCredential x, BDAccessControlCredential y)
        {
            // Goes through the object overload so the null and DBNull handling stays in one place.
            return Compare((object)x, (object)y);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Int32.</returns>
        public int Compare(object x, object y)
        {
            // Null and DBNull sort before any credential, and two of them count as equal.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;

            if (y == null || y is DBNull)
                return 1;

            // Only AccessControlCredentialSys decides the order. A credential still holding the
            // default -1 sorts before any assigned sys: -1 against 5 gives -1. A non-null argument
            // of any other type throws InvalidCastException at the cast.
            return ((BDAccessControlCredential)x).AccessControlCredentialSys.CompareTo(((BDAccessControlCredential)y).AccessControlCredentialSys);
        }

        /// <summary>
        /// Initialize a basic data object.
        /// </summary>
        /// <param name="row">The row to initialize from.</param>
        void IBasicData.Initialize(DataRow row)
        {
            // This is an explicit interface member, so it is reachable only through an IBasicData
            // reference, and it always throws.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <inheritdoc cref="IBasicData.Sys"/>
        public int Sys => AccessControlCredentialSys;

        /// <inheritdoc cref="IBasicData.Name"/>
        public string Name => AccessControlUserID;

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Boolean.</returns>
        public bool Equals(object x, object y)
        {
            // Equality is decided entirely by the ObjectComparer built over instance non-public
            // members, not by the sort key.
            return objectComparer.AreIdentical(x, y);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public int GetHashCode(object obj)
        {
            // Null hashes to 0; a credential hashes by its sys value, anything else uses the object's own GetHashCode.
            var credential = obj as BDAccessControlCredential;
            if (credential != null)
                return credential.accessControlCredentialSys.GetHashCode();
            return obj?.GetHashCode() ?? 0;
        }
        #endregion
    }
}
