using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Instance of UnitsChecker which can be used to get updated units for certain measurement attributes.
    /// It provides units based on PwrUnits default value.
    /// </summary>
    public sealed class PowerUnitsChecker : IUnitsChecker
    {
        private readonly string _powerUnitsTag;
        /// <summary>
        /// Initializes PowerUnitsChecker object based on PowerUnits driver attribute and measurement’s PowerUnits tag.
        /// </summary>
        /// <param name="powerUnitsTag">PowerUnits tag string</param>
        public PowerUnitsChecker(string powerUnitsTag) 
        {
            _powerUnitsTag = powerUnitsTag;
        }
        /// <summary>
        /// This method can be used to get updated units for certain measurement driver attributes.
        /// </summary>
        /// <param name="attributes">Collection of measurement driver attributes configured by the application.</param>
        /// <param name="deviceCapabilities">Capabilities of device.</param>
        /// <param name="units">Units of the measurement driver attribute.</param>
        public void CheckUnits(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out IUnits units)
        {
            // Looked up again on every call, so a change of attribute instance is picked up.
            IDriverAttribute PowerUnitsAttribute = AttributeUtility.GetAttributeFromTag(attributes, _powerUnitsTag);
            var enumValueInformationPairs = ((EnumAttribute<long>)PowerUnitsAttribute).SupportedEnumValueInformationPairs;
            var currentValue = ((EnumAttribute<long>)PowerUnitsAttribute).CurrentValue;
            // The display text of the current enum value selects the units. A current value
            // missing from the supported pairs throws.
            var powerUnitsString = (enumValueInformationPairs[currentValue]).ToString();
            var returnedUnits = PowerUnitsUtility.GetUnitsForPowerUnitsStringValue(powerUnitsString);
            units = UnitsUtility.CreateMetricUnitsWithSupportedEntryPrefixes(returnedUnits);
        }
    }
}
