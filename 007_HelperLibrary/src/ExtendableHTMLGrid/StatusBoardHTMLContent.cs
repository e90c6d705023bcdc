/*
 * Content item for one status board entry: user identifiers, group text, a status colour and
 * wait-time bounds, plus the Contents map that adapters read by field name. Id is an alias of
 * UserSys, so both always return the same value.
 */
using System.Collections.Generic;

namespace HelperLibrary.ExtendableHTMLGrid
{
    public class StatusBoardHTMLContent : IExtendableHTMLContent
    {
        private int userSys = -1;
        private string userID = "";
        private int userType = -1;
        private string groupSys = "";
        private string statusColor = "";
        private string defStatusColor = "#FFFFFF";
        private string waitTimeEnd = "";
        /// <summary>
        /// StatusBoardHTMLAdapter parses both wait-time strings with DateTime.Parse. An empty end
        /// means the wait is measured up to now.
        /// </summary>
        private string waitTimeStart = "";

        public StatusBoardHTMLContent() 
        {
            this.Contents = new Dictionary<string, string>();
        }

        /// <summary>
        /// Chains to the default constructor so Contents exists before the identifiers are stored.
        /// </summary>
        public StatusBoardHTMLContent(int userSys, string groupSys, string userID, int userType) : this()
        {
            this.userSys = userSys;
            this.groupSys = groupSys;
            this.userID = userID;
            this.userType = userType;

        }

        public int Id { get { return UserSys; } set { UserSys = value; } }
        public int UserSys { get { return userSys; } set { userSys = value; } }
        public string Groups { get { return groupSys; } set { groupSys = value; } }
        public string StatusColor { get { return statusColor; } set { statusColor = value; } }
        public string WaitTimeStart { get { return waitTimeStart; } set { waitTimeStart = value; } }
        public string WaitTimeEnd { get { return waitTimeEnd; } set { waitTimeEnd = value; } }
        public int UserType { get { return userType; } set { userType = value; } }
        public string UserID { get { return userID; } set { userID = value; } }

        public virtual Dictionary<string, string> Contents { get; set; }


        /// <summary>
        /// Falls back to #FFFFFF when no colour is set, whether it is null or empty.
        /// </summary>
        public string GetStatusColor()
        {
            if (string.IsNullOrEmpty(statusColor))
                return defStatusColor;

            return statusColor;
        }
    }
}
