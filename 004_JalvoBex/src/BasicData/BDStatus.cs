/*
 * Represents a configurable status with display colors, return-time defaults, and counter and
 * comment settings. It also has static helpers that build and split the composite comment text
 * stored with a status change. GetFormatedComment joins the location in square brackets, the free
 * comment, the customer location in braces and the receptionist comment in parentheses.
 * ParseFormatedComment reverses this after stripping the automatic-update markers. Both colors are
 * cached after parsing, and CounterColor falls back to StatusColor. Instances order by StatusSys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using HelperLibrary;
using System.Drawing;

namespace JalvoBex.BasicData {
    /// <summary>
    /// Marked Serializable, so serializing an instance writes its instance fields, cached colors
    /// included. The static comparer belongs to the type, not to any instance.
    /// </summary>
    [Serializable()]
    public class BDStatus : IComparable, IComparable<BDStatus>, IComparer, IComparer<BDStatus>, IBasicData, IEqualityComparer {
        #region Private Fields
        private static ObjectComparer<BDStatus> objectComparer = new ObjectComparer<BDStatus>(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        private string colorCode;
        private string counterColorCode;
        private Color? statusColor = null;
        private Color? counterColor = null;

        /// <summary>
        /// Marker texts that ParseFormatedComment removes, once each at their last occurrence,
        /// before splitting a comment.
        /// </summary>
        public const string AutoStatusUpdate = "(Auto Status Update)";
        public const string ReturnTimeExpired = "(Return Time Expired)";
        #endregion
        #region Public Properties / IBasicData Properties
        public int StatusSys { get; set; }
        public string Status { get; set; }
        public string StatusPictureLocation { get; set; }
        public string StatusAlias { get; set; }
        public int? Sequence { get; set; }
        public int? OrganizationSys { get; set; }
        public int? StatusTypeSys { get; set; }
        public bool Paid { get; set; }
        public bool CurrentValue { get; set; }
        public int? ColorSys { get; set; }
        public bool ColumnLocked { get; set; }
        public int? DefaultReturnTimeDuration { get; set; }
        public int? CounterColorSys { get; set; }
        public bool RequireComment { get; set; }
        public bool RequireReturnTime { get; set; }
        public int? SortOrder { get; set; }
        public int? DeletedByUserSys { get; set; }
        public int? LocationSys { get; set; }
        public bool DefaultReturnTime { get; set; }
        public bool DefaultReturnTimeCustomizable { get; set; }
        public bool Counter { get; set; }
        public bool CounterCustomizable { get; set; }
        public bool ClearFieldsAfterFirstSelect { get; set; }
        public DateTime? DateUpdated { get; set; }
        public DateTime? DateDeleted { get; set; }
        #endregion
        #region Useful Properties
        public string ColorCode {
            get { return colorCode; }
            set {
                colorCode = value;
                // Clears both caches because a cached CounterColor may have come from the old
                // status color.
                statusColor = counterColor = null;
            }
        }

        public string CounterColorCode {
            get { return counterColorCode; }
            set {
                counterColorCode = value;
                // Only the counter cache depends on this code, so the status color stays cached.
                counterColor = null;
            }
        }

        public Color StatusColor {
            get {
                if (!statusColor.HasValue)
                    statusColor = ExtendedGraphics.ParseColor(ColorCode, Color.White);
                return statusColor.Value;
            }
        }

        public Color CounterColor {
            get {
                if (!counterColor.HasValue)
                    counterColor = ExtendedGraphics.ParseColor(CounterColorCode, StatusColor);
                return counterColor.Value;
            }
        }
        #endregion

        #region Default Return Time
        public DateTime? GetDefaultReturnTime() {
            // Same as passing null, so any default is measured from now.
            return GetDefaultReturnTime(null);
        }

        public DateTime? GetDefaultReturnTime(DateTime? initialDT) {
            // With DefaultReturnTime off, initialDT is returned unchanged. With it on, a positive
            // DefaultReturnTimeDuration in seconds is added to initialDT, or to DateTime.Now when
            // initialDT is null, and a missing or non-positive duration gives null. Example:
            // duration 1800 and initialDT 10:00 give 10:30, while duration 0 gives null even when
            // initialDT was set.
            return DefaultReturnTime ? (DefaultReturnTimeDuration.HasValue && DefaultReturnTimeDuration.Value > 0 ? (initialDT.HasValue ? initialDT.Value.AddSeconds(Convert.ToDouble(DefaultReturnTimeDuration)) : (DateTime?)DateTime.Now.AddSeconds(Convert.ToDouble(DefaultReturnTimeDuration))) : (DateTime?)null) : initialDT;
        }
        #endregion

        #region Format Comment
        /// <summary>
        /// Null or empty parts are skipped, and a space goes only between parts. Example: location
        /// Desk, comment " Back soon ", customer location Lobby and receptionist comment Called
        /// give "[Desk] Back soon {Lobby} (Called)".
        /// </summary>
        public static string GetFormatedComment(string location, string originalComment, string customerLocation, string receptionistComment) {
            string comment = string.Empty;

            // Trimming comes before the empty checks, so a comment of only spaces is left out. The
            // location and customer location are not trimmed.
            if (originalComment != null)
                originalComment = originalComment.Trim();

            if (receptionistComment != null)
                receptionistComment = receptionistComment.Trim();


            if (!string.IsNullOrEmpty(location))
                comment += string.Format("[{0}]", location);

            if (!string.IsNullOrEmpty(originalComment))
                comment += string.Format("{0}{1}", comment.Length == 0 ? string.Empty : " ", originalComment);

            if (!string.IsNullOrEmpty(customerLocation))
                comment += string.Format("{0}{1}", comment.Length == 0 ? string.Empty : " ", "{" + customerLocation + "}");

            if (!string.IsNullOrEmpty(receptionistComment))
                comment += string.Format("{0}({1})", comment.Length == 0 ? string.Empty : " ", receptionistComment);

            return comment;
        }

        /// <summary>
        /// Example: "[Desk] Back soon {Lobby} (Called)" yields location Desk, receptionist comment
        /// Called and customer location Lobby, and returns "Back soon". A null input returns null
        /// with all three outputs set to empty strings.
        /// </summary>
        public static string ParseFormatedComment(string formatedComment, out string location, out string customerLocation, out string receptionistComment) {
            string comment = formatedComment;

            if (comment != null) {
                int pos;

                // The markers are stripped first because they end in a parenthesis and would
                // otherwise be taken for the trailing receptionist comment.
                pos = comment.LastIndexOf(AutoStatusUpdate);
                if (pos >= 0)
                    comment = comment.Remove(pos, AutoStatusUpdate.Length);
                pos = comment.LastIndexOf(ReturnTimeExpired);
                if (pos >= 0)
                    comment = comment.Remove(pos, ReturnTimeExpired.Length);
            }

            // A location is read only when the text starts with [. The first bracket pair is used,
            // matching where GetFormatedComment puts it.
            if (comment != null && comment.StartsWith("["))
                location = RemoveStringBetween("[", "]", ref comment, false);
            else
                location = string.Empty;

            // The receptionist comment is taken before the customer location because
            // GetFormatedComment writes it last. Only after it is cut off can the text end with }.
            if (comment != null && comment.EndsWith(")"))
                receptionistComment = RemoveStringBetween("(", ")", ref comment, true);
            else
                receptionistComment = string.Empty;

            if (comment != null && comment.EndsWith("}"))
                customerLocation = RemoveStringBetween("{", "}", ref comment, true);
            else
                customerLocation = string.Empty;

            return comment;
        }

        /// <summary>
        /// Cuts out the first startFlag, or the last one when lastOne is set, through the next
        /// endFlag after it. It then trims str and returns the text between. Example: "a [b] c"
        /// with [ and ] returns b and leaves str as "a  c". When no pair is found, str is unchanged
        /// and an empty string is returned.
        /// </summary>
        public static string RemoveStringBetween(string startFlag, string endFlag, ref string str, bool lastOne) {
            string output = string.Empty;
            int p1 = -1, p2 = -1;

            if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(startFlag) || string.IsNullOrEmpty(endFlag))
                return output;

            p1 = !lastOne ? str.IndexOf(startFlag) : str.LastIndexOf(startFlag);
            if (p1 >= 0)
                p2 = str.IndexOf(endFlag, p1);

            // p2 must lie after p1. It stays -1 when startFlag is absent and is -1 when endFlag
            // never follows, so str is then left as it is.
            if (p2 > p1) {
                int c1 = p1 + startFlag.Length;
                output = str.Substring(c1, p2 - c1);
                // The removed length runs from p1 through the end of endFlag. For "a [b] c", p1 2
                // and p2 4 remove 3 characters.
                str = str.Remove(p1, p2 + endFlag.Length - p1).Trim();
            }

            return output;
        }
        #endregion
        #region Sorting
        public int CompareTo(object obj) {
            // Compares with this on the left, matching Compare(this, obj).
            return this.Compare(this, obj);
        }

        public int CompareTo(BDStatus other) {
            return this.Compare(this, other);
        }

        public int Compare(object x, object y) {
            // Null and DBNull sort first and equal each other. Two statuses order by StatusSys
            // only, ignoring Sequence and SortOrder.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDStatus)x).StatusSys.CompareTo(((BDStatus)y).StatusSys);
        }

        public int Compare(BDStatus x, BDStatus y) {
            return this.Compare((object)x, (object)y);
        }
        #endregion

        #region IBasicData Interface

        public void Initialize(System.Data.DataRow row) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sys and Name are public here and read StatusSys and Status directly.
        /// </summary>
        public int Sys {
            get { return this.StatusSys; }
        }

        public string Name {
            get { return this.Status; }
        }
        #endregion

        #region Equality / GetHashCode
        public bool Equals(object x, object y) {
            // Goes through the static comparer shared by all statuses.
            return BDStatus.objectComparer.AreIdentical(x, y);
        }

        public int GetHashCode(object obj) {
            // Uses StatusSys, one of the compared fields, so equal statuses hash alike.
            BDStatus status = obj as BDStatus;
            return obj == null ? 0 : status != null ? status.StatusSys.GetHashCode() : obj.GetHashCode();
        }
        #endregion

        #region Overrides
        public override string ToString() {
            // Gives an empty string instead of null when Status is unset.
            return Name ?? string.Empty;
        }
        #endregion
    }
}
