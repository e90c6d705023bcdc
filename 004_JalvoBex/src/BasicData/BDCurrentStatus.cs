/*
 * Holds a contact's current status as a read-only snapshot whose internal fields are filled by
 * code in the same assembly. Key fields start at -1 and dates start at DateTime.MinValue to mark
 * values that have not been set. The date getters turn those markers into null. As an IBasicData
 * the snapshot uses ContactSys as its Sys and always reports CurrentValue as true.
 */
namespace JalvoBex.BasicData
{
    using System;

    public  class BDCurrentStatus : IBasicData
    {
        /// <summary>
        /// The -1 defaults mark unset keys. The int getters return them raw, so callers must check
        /// for -1 themselves.
        /// </summary>
        internal int contactSys = -1;
        internal int statusSys = -1;
        internal DateTime dateUpdated = DateTime.MinValue;
        internal DateTime dateReturning = DateTime.MinValue;
        internal DateTime signInTime = DateTime.MinValue;
        internal bool chatStatus;
        internal string comment;
        internal int userSys = -1;
        internal int locationSys = -1;
        internal int accountSys = -1;
        internal bool counter;
        internal bool idle;

        public bool ChatStatus
        {
            get { return this.chatStatus; }
        }

        public int ContactSys
        {
            get { return this.contactSys; }
        }

        public int StatusSys
        {
            get { return this.statusSys; }
        }

        public DateTime? DateUpdated
        {
            get
            {
                // Converts the MinValue marker to null. An unassigned snapshot gives null, and any
                // other stored time is returned wrapped in a nullable.
                if (this.dateUpdated != DateTime.MinValue)
                {
                    return new DateTime?(this.dateUpdated);
                }
                return null;
            }
        }

        public DateTime? DateReturning
        {
            get
            {
                if (this.dateReturning != DateTime.MinValue)
                {
                    return new DateTime?(this.dateReturning);
                }
                return null;
            }
        }

        /// <summary>
        /// Internal, unlike the other date getters, so only same-assembly code can read the sign-in
        /// time.
        /// </summary>
        internal DateTime? SignInTime
        {
            get
            {
                if (this.signInTime != DateTime.MinValue)
                {
                    return new DateTime?(this.signInTime);
                }
                return null;
            }
        }

        public string Comment
        {
            get { return this.comment; }
        }

        public int UserSys
        {
            get { return this.userSys; }
        }

        public int LocationSys
        {
            get { return this.locationSys; }
        }

        public int AccountSys
        {
            get { return this.accountSys; }
        }

        public bool Counter
        {
            get { return this.counter; }
        }

        public bool Idle
        {
            get { return this.idle; }
        }
        public void Initialize(System.Data.DataRow row)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sys is the contact key, so two status snapshots for the same contact report the same
        /// Sys.
        /// </summary>
        public int Sys
        {
            get { return this.ContactSys; }
        }

        public string Name
        {
            get { throw new System.Exception("The method or operation is not implemented."); }
        }

        public bool CurrentValue
        {
            // Always true, whatever the snapshot holds.
            get { return true; }
        }
    }
}
