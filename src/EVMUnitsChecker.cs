using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Represents units checker which calculates units based on the enum values.
    /// </summary>
    public sealed class EVMUnitsChecker : IUnitsChecker
    {
        private readonly string _evmUnitsTag;
        /// <summary>
        /// Keys must exactly match the text of the EVM enum's information entry. Any other text
        /// throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, Units> _unitsForInputUnit = new Dictionary<string, Units>
            { { "Percentage", Units.Percentage }, { "dB", Units.Decibel } };
        /// <summary>
        ///Constructs EVM units checker
        /// </summary>
        /// <param name="evmUnitsTag">driver attribute tag corresponding to EVM units</param>
        public EVMUnitsChecker(string evmUnitsTag)
        {
            _evmUnitsTag = evmUnitsTag;
        }

        /// <summary>
        /// Gets the updated units for measurement attributes based on corresponding driver attribute's value.
        /// </summary>
        /// <param name="attributes">collection of measurement driver attributes configured by the application.</param>
        /// <param name="deviceCapabilities">capabilities of device.</param>
        /// <param name="units">units of the measurement driver attribute</param>
        public void CheckUnits(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out IUnits units)
        {
            // Looked up again on every call, with no caching.
            IDriverAttribute EVMUnitsAttribute = AttributeUtility.GetAttributeFromTag(attributes, _evmUnitsTag);
            var enumValueInformationPairs = ((IEnumAttribute<long>)EVMUnitsAttribute).SupportedEnumValueInformationPairs;
            var currentValue = ((IEnumAttribute<long>)EVMUnitsAttribute).CurrentValue;
            // The current value is used as a key into the supported pairs, so a value missing from
            // that map throws.
            var EVMUnitsString = (enumValueInformationPairs[currentValue]).ToString();
            var returnedUnits = _unitsForInputUnit[EVMUnitsString];
            // For example, an entry whose text is "dB" gives decibel units.
            units = UnitsUtility.CreateMetricUnitsWithSupportedEntryPrefixes(returnedUnits);
        }
    }
}
