/*
 * Exposes only get-only properties: connection details such as bus type, chassis number, parent
 * name and slot, device GUID, product identifier and name, the device used for pin-map matching
 * and serial number, plus a DeviceInfo value. Callers can read but never set them through this
 * interface, so each implementer decides how and when the values are obtained.
 */
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Interface for accessing System API data.
    /// </summary>
    internal interface ISystemAPIAccessor
    {
        // System API Connection Handler
        //==============================
        BusType BusType
        {
            get;
        }

        ulong ChassisNumber
        {
            get;
        }

        string ChassisOrParentName
        {
            get;
        }

        ulong ChassisOrParentSlot
        {
            get;
        }

        /// <summary>
        /// Guid is the System struct, which is why the file imports System.
        /// </summary>
        Guid DeviceGuid
        {
            get;
        }

        ulong ProductIdentifier
        {
            get;
        }

        string ProductName
        {
            get;
        }

        string DeviceForPinMapMatching
        {
            get;
        }

        string SerialNumber
        {
            get;
        }

        // System API Device
        //==================

        DeviceInfo DeviceInfo
        {
            get;
        }
    }
}
