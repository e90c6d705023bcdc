/*
 * Maps one data row of a location history into a plain record: coordinates, timestamp, owning
 * contact, and optional zone and accuracy data. The properties only hold row data after Initialize
 * is called. TimeStampStr is not filled from the row.
 */
using System;
using System.Data;

namespace JalvoBex.BasicData
{
  public class BDGPSHistory
  {
    /// <summary>
    /// Required columns are read with Field&lt;T&gt; directly, so a DBNull in GPSHistorySys,
    /// Longitude, Latitude, TimeStamp, ContactSys or CurrentLocation throws. Each optional column
    /// is checked for DBNull first and left null instead.
    /// </summary>
    public void Initialize(System.Data.DataRow row)
    {
      this.GPSHistorySys = row.Field<int>("GPSHistorySys");
      this.Longitude = row.Field<double>("Longitude");
      this.Latitude = row.Field<double>("Latitude");
      this.TimeStamp = row.Field<DateTime>("TimeStamp");
      this.ContactSys = row.Field<int>("ContactSys");
      this.CurrentLocation = row.Field<bool>("CurrentLocation");

      this.ZoneSys = (row["ZoneSys"].GetType() == typeof(DBNull))
                       ? null
                       : row.Field<int?>("ZoneSys");

      // ZoneName follows the ZoneSys column: when ZoneSys is DBNull the name is set to null
      // without reading the ZoneName column.
      this.ZoneName = (row["ZoneSys"].GetType() == typeof(DBNull))
                      ? null
                      : row.Field<string>("ZoneName");

      this.VerticalAccuracy = (row["VerticalAccuracy"].GetType() == typeof(DBNull))
                      ? null
                      : row.Field<double?>("VerticalAccuracy");

      this.HorizontalAccuracy = (row["HorizontalAccuracy"].GetType() == typeof(DBNull))
                      ? null
                      : row.Field<double?>("HorizontalAccuracy");

      this.IsSignificantLocationChange = (row["IsSignificantLocationChange"].GetType() == typeof(DBNull))
                      ? null
                      : row.Field<bool?>("IsSignificantLocationChange");

    }

    public bool CurrentLocation { get; set; }

    public string ZoneName { get; set; }

    public int GPSHistorySys { get; set; }

    public DateTime TimeStamp { get; set; }

    public string TimeStampStr { get; set; }

    public int? ZoneSys { get; set; }

    public double Longitude { get; set; }

    public double Latitude { get; set; }

    public int ContactSys { get; set; }

    public double? VerticalAccuracy { get; set; }
    
    public double? HorizontalAccuracy { get; set; }

    public bool? IsSignificantLocationChange { get; set; }
  }
}
