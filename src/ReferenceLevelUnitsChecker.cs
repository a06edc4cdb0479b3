using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Instance of UnitsChecker which can be used to get updated units for reference level attribute
    /// </summary>
    public sealed class ReferenceLevelUnitsChecker : IUnitsChecker
    {
        /// <summary>
        /// Gets the updated units for reference level attribute based on the reference level units capability.
        /// </summary>
        /// <param name="attributes">Collection of measurement driver attributes configured by the application.</param>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <param name="units">Units of the reference level.</param>
        public void CheckUnits(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out IUnits units)
        {
            // Units come only from the device's reference level capability. The attribute values
            // are ignored.
            var returnedUnits = PowerUnitsUtility.GetUnitsForPowerUnitsStringValue(deviceCapabilities.AmplitudeCapabilities.ReferenceLevelUnits);
            units = UnitsUtility.CreateMetricUnitsWithSupportedEntryPrefixes(returnedUnits);
        }
    }
}
