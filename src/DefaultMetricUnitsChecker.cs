using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Returns fixed metric units chosen at construction, whatever the attribute values or device
    /// capabilities are.
    /// </summary>
    public sealed class DefaultMetricUnitsChecker : IUnitsChecker
    {
        private readonly IUnits _unit;

        /// <summary>
        /// Constructor for DefaultMetricUnitsChecker.
        /// </summary>
        /// <param name="inputUnit">Default unit for the attribute.</param>
        public DefaultMetricUnitsChecker(Units inputUnit)
        {
            // Built with supported entry prefixes, unlike the numerator and denominator
            // constructor.
            _unit = UnitsUtility.CreateMetricUnitsWithSupportedEntryPrefixes(inputUnit);
        }

        /// <summary>
        /// Constructor for DefaultMetricUnitsChecker.
        /// </summary>
        /// <param name="numeratorUnit">Numerator of default unit for the attribute.</param>
        /// <param name="denominatorUnit">Denominator of default unit for the attribute.</param>
        public DefaultMetricUnitsChecker(Units numeratorUnit, Units denominatorUnit)
        {
            _unit = UnitsUtility.CreateMetricUnits(numeratorUnit, denominatorUnit);
        }

        public void CheckUnits(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out IUnits unit)
        {
            // The same unit instance is returned on every call.
            unit = _unit;
        }

    }
}
