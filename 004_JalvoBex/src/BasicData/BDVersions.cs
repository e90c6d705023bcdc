/*
 * Describes one published software version: the recommended and the minimum required version
 * numbers, plus FTP and HTTP download settings. The fields are internal behind read-only
 * properties, so only code in the same assembly fills them. Versions sort by the major, minor and
 * then revision number of the recommended version. Every comparison path ends in
 * Compare(BDVersions, BDVersions), while equality is handed to a static ObjectComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HelperLibrary;
using GlobalLibrary;
using System.Data;
using JalvoBex.EvtaRioService;

namespace JalvoBex.BasicData
{
    public class BDVersions : IComparable, IComparable<BDVersions>, IComparer, IComparer<BDVersions>, IBasicData, IBDSyncItem, IEqualityComparer
    {
        #region Version Data And Code
        /// <summary>
        /// Each read builds a new PVersion by adding major, minor and revision in that order, so an
        /// earlier result does not follow later field changes.
        /// </summary>
        public PVersion RecommendedVersion {
            get {
                PVersion recommendedVersion = new PVersion();
                recommendedVersion.Add(VersionMajor);
                recommendedVersion.Add(VersionMinor);
                recommendedVersion.Add(VersionRevision);
                return recommendedVersion;
            }
        }
        public PVersion RequiredVersion {
            get {
                PVersion requiredVersion = new PVersion();
                requiredVersion.Add(RequiredVersionMajor);
                requiredVersion.Add(RequiredVersionMinor);
                requiredVersion.Add(RequiredVersionRevision);
                return requiredVersion;
            }
        }
        #endregion
        #region Database Columns
        /// <summary>
        /// Stays -1 until assigned, so an unloaded instance reports Sys as -1.
        /// </summary>
        internal int versionSys = -1;
        public int VersionSys {
            get { return versionSys; }
        }
        internal int versionMajor;
        public int VersionMajor {
            get { return versionMajor; }
        }
        internal int versionMinor;
        public int VersionMinor {
            get { return versionMinor; }
        }
        internal int versionRevision;
        public int VersionRevision {
            get { return versionRevision; }
        }
        internal int fTPPort;
        public int FTPPort {
            get { return fTPPort; }
        }
        internal int requiredVersionMajor;
        public int RequiredVersionMajor {
            get { return requiredVersionMajor; }
        }
        internal int requiredVersionMinor;
        public int RequiredVersionMinor {
            get { return requiredVersionMinor; }
        }
        internal int requiredVersionRevision;
        public int RequiredVersionRevision {
            get { return requiredVersionRevision; }
        }
        internal int interfaceSys;
        public int InterfaceSys {
            get { return interfaceSys; }
        }
        internal string versionString;
        public string VersionString {
            get { return versionString; }
        }
        internal string fTPUserName;
        public string FTPUserName {
            get { return fTPUserName; }
        }
        internal string fTPPassword;
        public string FTPPassword {
            get { return fTPPassword; }
        }
        internal string fTPSite;
        public string FTPSite {
            get { return fTPSite; }
        }
        internal string fTPDirectory;
        public string FTPDirectory {
            get { return fTPDirectory; }
        }
        internal string fTPUpdateFileName;
        public string FTPUpdateFileName {
            get { return fTPUpdateFileName; }
        }
        internal string httpURL;
        public string HttpURL {
            get { return httpURL; }
        }
        /// <summary>
        /// Both transports start enabled and stay so unless code in the assembly clears them.
        /// </summary>
        internal bool useFtp = true;
        public bool UseFtp {
            get { return useFtp; }
        }
        internal bool useHttp = true;
        public bool UseHttp {
            get { return useHttp; }
        }

        #endregion
        #region Basic Data
        /// <summary>
        /// This type does not offer row loading and throws a plain Exception here, unlike the
        /// NotSupportedException thrown by the other IBasicData types.
        /// </summary>
        void IBasicData.Initialize(DataRow row) {
            throw new Exception("The method or operation is not implemented.");
        }
        public int Sys {
            get { return VersionSys; }
        }
        /// <summary>
        /// Always true, so every version counts as current for IBasicData callers.
        /// </summary>
        public bool CurrentValue {
            get { return true; }
        }
        public string Name {
            get { return VersionString; }
        }
        #endregion
        #region IComparer Members

        /// <summary>
        /// Casts both arguments, so anything that is not a BDVersions throws InvalidCastException.
        /// </summary>
        public int Compare( object x, object y ) {
            return Compare( (BDVersions)x, (BDVersions)y );
        }

        /// <summary>
        /// Compares the recommended parts in turn and stops at the first difference, and the
        /// required version fields take no part. E.g. for 2.1.9 against 2.3.0 the majors tie and
        /// minor 1 &lt; 3, so the result is -1. Both arguments must be non-null, because their
        /// properties are read without a check.
        /// </summary>
        public int Compare( BDVersions x, BDVersions y ) {
            if ( x.VersionMajor > y.VersionMajor ) {
                return 1;
            }
            else if ( x.VersionMajor < y.VersionMajor ) {
                return - 1;
            }
            else if ( x.VersionMinor > y.VersionMinor ) {
                return 1;
            }
            else if ( x.VersionMinor < y.VersionMinor ) {
                return - 1;
            }
            else if ( x.VersionRevision > y.VersionRevision ) {
                return 1;
            }
            else if ( x.VersionRevision < y.VersionRevision ) {
                return - 1;
            }
            else return 0;
        }

        #endregion
        #region IEqualityComparer Members
        private static ObjectComparer<BDVersions> objComp = new ObjectComparer<BDVersions>();
        public new bool Equals( object x, object y ) {
            return objComp.AreIdentical( x, y );
        }
        /// <summary>
        /// Null hashes to 0, and other objects use their own GetHashCode.
        /// </summary>
        public int GetHashCode( object obj ) {
            return ( obj == null ) ? 0 : obj.GetHashCode();
        }
        #endregion
        #region IComparable Members

        /// <summary>
        /// Casts like Compare(object, object), so a non-BDVersions argument throws
        /// InvalidCastException.
        /// </summary>
        public int CompareTo( object obj ) {
            return CompareTo( (BDVersions)obj );
        }

        public int CompareTo( BDVersions other ) {
            return Compare( this, other );
        }

        #endregion
        ///<summary>
		///Object.ToString() override
		///</summary>
		public override string ToString() {
			return Name ?? string.Empty;
		}
        #region IBDSyncItem Members

        public Nullable<bool> SyncRequired { get; set; }

        #endregion
    }
}
