/*
 * Loads one zone row into typed properties and exposes it through IBasicData, with Enabled serving
 * as CurrentValue.
 */
using System.Data;

namespace JalvoBex.BasicData
{
    public class BDZone : IBasicData
    {
        #region IBasicData Members

        /// <summary>
        /// Field&lt;int&gt; and Field&lt;bool&gt; throw InvalidCastException on a DBNull column, so
        /// those four columns must hold values, while a null ZoneName is allowed.
        /// </summary>
        public void Initialize(DataRow row) {
            Sys = row.Field<int>("ZoneSys");
            Name = row.Field<string>("ZoneName");
            ContactSys = row.Field<int>("ContactSys");
            ZoneTypeSys = row.Field<int>("ZoneTypeSys");
            Enabled = row.Field<bool>("Enabled");
        }

        public int Sys { get; set; }
        public string Name { get; set; }
        bool IBasicData.CurrentValue {
            get { return Enabled; }
        }
        public int ContactSys { get; set; }
        public int ZoneTypeSys { get; set; }
        public bool Enabled { get; set; }

        #endregion
    }
}
