/*
 * Fills this input's number and name from a row's InputSys and InputName columns.
 */
using System.Data;

namespace JalvoBex.BasicData
{
    public partial class BDInput
    {
        public void Initialize(DataRow row)
        {
            this.InputSys = row.Field<int>("InputSys");
            this.InputName = row.Field<string>("InputName");
        }
    }
}
