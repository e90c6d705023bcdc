/*
 * Describes one roll-call status with its name, the attendance value it stands for and a display
 * color. The color text is parsed lazily into a cached Color. Assigning ColorCode clears that
 * cache, so the next read parses the new text. Instances order by RollCallStatusSys, which is also
 * the IBasicData Sys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using HelperLibrary;

namespace JalvoBex.BasicData {
    public class BDRollCallStatuses : IComparable, IComparable<BDRollCallStatuses>, IComparer, IComparer<BDRollCallStatuses>, IBasicData {
        #region Private Fields
        private string colorCode;
        /// <summary>
        /// Cache for StatusColor, where null means not yet parsed.
        /// </summary>
        private Color? statusColor = null;
        #endregion

        #region Private Properties

        #endregion

        #region Public Properties / IBasicData Properties
        public int RollCallStatusSys { get; set; }
        public string RollCallStatusName { get; set; }
        public bool? RollCallValue { get; set; }
        public string ColorCode {
            get { return colorCode; }
            // Clearing the cache here is what makes StatusColor follow a changed code. Without it
            // the previous color would keep being returned.
            set { this.colorCode = value; statusColor = null; }
        }
        #endregion

        #region Useful Properties
        public Color StatusColor {
            get {
                // Parses once per ColorCode value, passing white as the parser's default.
                if (!statusColor.HasValue)
                    statusColor = ExtendedGraphics.ParseColor(this.ColorCode, Color.White);
                return statusColor.Value;
            }
        }
        #endregion
        #region Construction
        public BDRollCallStatuses() {
        }

        #endregion

        #region Sorting
        public int CompareTo(object obj) {
            return this.Compare(this, obj);
        }

        public int CompareTo(BDRollCallStatuses other) {
            return this.Compare(this, other);
        }

        /// <summary>
        /// Null and DBNull come first and equal each other. Two statuses order by their integer
        /// ids.
        /// </summary>
        public int Compare(object x, object y) {
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDRollCallStatuses)x).RollCallStatusSys.CompareTo(((BDRollCallStatuses)y).RollCallStatusSys);
        }

        public int Compare(BDRollCallStatuses x, BDRollCallStatuses y) {
            return this.Compare((object)x, (object)y);
        }
        #endregion

        #region IBasicData Interface

        void IBasicData.Initialize(System.Data.DataRow row) {
            throw new NotImplementedException();
        }

        int IBasicData.Sys {
            // Sys and Name map to the status id and name.
            get { return this.RollCallStatusSys; }
        }

        string IBasicData.Name {
            get { return this.RollCallStatusName; }
        }

        bool IBasicData.CurrentValue {
            // Always reported as current, since the class has no field that could mark a status
            // otherwise.
            get { return true; }
        }
        #endregion
    }
}
