using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Implements a Default Integer Units checker.
    /// </summary>
    public sealed class DefaultIntegerUnitsChecker: IUnitsChecker
    {
        private readonly IUnits _unit;

        /// <summary>
        /// Initializes an instance with the integer units.
        /// </summary>
        /// <param name="inputUnit">Represents the integer unit.</param>
        public DefaultIntegerUnitsChecker(Units inputUnit)
        {
            // Created once. Every CheckUnits call returns this same instance, whatever the
            // attribute values or device capabilities are.
            _unit = UnitsUtility.CreateIntegerUnits(inputUnit);
        }

        /// <summary>
        /// This method can be used to get updated units for measurement driver attributes.
        /// </summary>
        /// <param name="attributes">Collection of the supported attributes.</param>
        /// <param name="deviceCapabilities">Unused parameter.</param>
        /// <param name="unit">Units associated with the attribute.</param>
        public void CheckUnits(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out IUnits unit)
        {
            unit = _unit;
        }
    }
}
