/*
 * Exposes an input's key and name through IBasicData: Sys and Name read InputSys and InputName,
 * and CurrentValue is fixed at true.
 */
namespace JalvoBex.BasicData
{
    public partial class BDInput: IBasicData
    {
        public int InputSys { get; set; }
        public string InputName { get; set; }

        #region IBasicData Members

        public int Sys
        {
            get { return this.InputSys; }
        }

        public string Name
        {
            get { return this.InputName; }
        }

        public bool CurrentValue
        {
            get { return true; }
        }

        #endregion
    }
}
