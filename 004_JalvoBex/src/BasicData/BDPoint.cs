/*
 * Loads a named point with float coordinates and a zone key from a data row. Initialize sets Sys
 * and Name from the PointSys and PointName columns. None of the columns is read as nullable, so a
 * DBNull in PointSys, Longitude, Latitude or ZoneSys makes Field<T> throw.
 */
using System.Data;

namespace JalvoBex.BasicData
{
  public class BDPoint : IBasicData
  {
    public void Initialize(System.Data.DataRow row)
    {
      this.Sys = row.Field<int>("PointSys");
      this.Name = row.Field<string>("PointName");
      this.Longitude = row.Field<float>("Longitude");

      this.Latitude = row.Field<float>("Latitude");

      this.ZoneSys = row.Field<int>("ZoneSys");
    }

    #region IBasicData Members

    public int Sys { get; set; }

    public string Name { get; set; }

    public bool CurrentValue
    {
      get
      {
        return true;
      }
    }

    #endregion

    public float Longitude { get; set; }

    public float Latitude { get; set; }

    public int ZoneSys { get; set; }
  }
}
