using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

using HelperLibrary;
using HelperLibrary.Attributes;

namespace JalvoBex.BasicData
{
    /// <summary>
    /// Devices sort by IotDeviceSys, not by DeviceSys or Sys, and test equal through the shared
    /// ObjectComparer. IpAddress and IPAddress are separate properties, so setting one leaves the
    /// other unchanged.
    /// </summary>
    public class BDDevices : IComparable, IComparable<BDDevices>, IComparer, IComparer<BDDevices>, IBasicData, IBDSyncItem, IEqualityComparer
    {
        /// <summary>
        /// Gets the sys.
        /// </summary>
        /// <value>The sys.</value>
        public int DeviceSys { get; set; }

        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        /// <value>The device name.</value>
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the device IP address.
        /// </summary>
        /// <value>The IP address.</value>
        public string IpAddress { get; set; }

        /// <summary>
        /// Gets the Device port.
        /// </summary>
        /// <value>The  port</value>
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the IoT device sys.
        /// </summary>
        /// <value>The IoT device sys.</value>
        public int IotDeviceSys { get; set; }

        #region IBasicData members

        /// <inheritdoc cref="IBasicData.Sys"/>
        [IgnoreEquality]
        public int Sys => DeviceSys;

        /// <inheritdoc cref="IBasicData.SyncRequired"/>
        [IgnoreEquality]
        public bool? SyncRequired { get; set; } = false;

        /// <inheritdoc cref="IBasicData.Name"/>
        [IgnoreEquality]
        public string Name => DeviceName;
        #endregion

        #region IPlatformControlItem members
        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        /// <value>The current value.</value>
        [IgnoreEquality]
        public bool CurrentValue { get; set; }

        /// <summary>
        /// Gets or sets the IoT device name.
        /// </summary>
        /// <value>The IoT device name.</value>
        [IgnoreEquality]
        public string IOTDeviceName { get; set; }
        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        /// <value>The IP address.</value>
        [IgnoreEquality]
        public string IPAddress { get; set; }
        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>The creation date.</value>
        [IgnoreEquality]
        public DateTime DateCreated { get; set; }
        #endregion

        /// <summary>
        /// The object comparer
        /// </summary>
        private static ObjectComparer<BDDevices> objectComparer = new ObjectComparer<BDDevices>(BindingFlags.Instance | BindingFlags.NonPublic, null);

        #region IBasicDataComparer

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Int32.</returns>
        public int Compare(object x, object y)
        {
            // Null and DBNull sort before any device, and two of them count as equal.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;

            if (y == null || y is DBNull)
                return 1;

            // Only IotDeviceSys decides the order, and it defaults to 0. Two devices with the same
            // IotDeviceSys compare as 0 even when their DeviceSys differs. A non-null argument of
            // another type throws InvalidCastException at the cast.
            return ((BDDevices)x).IotDeviceSys.CompareTo(((BDDevices)y).IotDeviceSys);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Int32.</returns>
        public int Compare(BDDevices x, BDDevices y)
        {
            // Goes through the object overload so the null and DBNull handling stays in one place.
            return Compare((object)x, (object)y);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>System.Int32.</returns>
        public int CompareTo(object obj)
        {
            // This instance is always x, so a null argument returns 1.
            return Compare(this, obj);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>System.Int32.</returns>
        public int CompareTo(BDDevices other)
        {
            // Uses the same ordering as the non-generic overload, so both interfaces sort devices
            // identically.
            return Compare(this, other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns><see langword="true" /> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <see langword="false" />.</returns>
        public bool Equals(object x, object y)
        {
            // Equality is delegated to the ObjectComparer over instance non-public members,
            // independent of the IotDeviceSys ordering.
            return objectComparer.AreIdentical(x, y);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public int GetHashCode(object obj)
        {
            // Null hashes to 0; a device hashes by its DeviceSys, which Equals also compares,
            // anything else uses the object's own GetHashCode.
            var device = obj as BDDevices;
            if (device != null)
                return device.DeviceSys.GetHashCode();
            return obj?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Initialize a basic data object.
        /// </summary>
        /// <param name="row">The row to initialize from.</param>
        /// <exception cref="NotImplementedException"></exception>
        public void Initialize(DataRow row)
        {
            // Always throws, so rows cannot fill a device through this method.
            throw new NotImplementedException();
        }
        #endregion IBasicDataComparer

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // For example "DeviceSys: 3, DeviceName: Gate, SyncRequired: False". A null
            // SyncRequired prints as nothing after the colon.
            return $@"DeviceSys: {DeviceSys}, DeviceName: {DeviceName}, SyncRequired: {SyncRequired}";
        }
    }
}
