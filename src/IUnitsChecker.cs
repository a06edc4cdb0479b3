using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The units checker contract.
    /// </summary>
    public interface IUnitsChecker
    {
        /// <summary>
        /// Checks the units given some attributes and capabilities to be used to determine this range.
        /// </summary>
        /// <param name="attributes">The attributes that affect the units to be determined.</param>
        /// <param name="deviceCapabilities">The device capabilities if they factor into the unit being returned.</param>
        /// <param name="units">The current units of the attribute.</param>
        void CheckUnits(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out IUnits units);
    }
}
