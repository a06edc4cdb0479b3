using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The range checker contract.
    /// </summary>
    /// <typeparam name="TValueType">The type of the value to return.</typeparam>
    public interface IRangeChecker<TValueType>
    {
        /// <summary>
        /// Determines the range of an attribute given some attributes and capabilities to
        /// be used to determine this range.
        /// </summary>
        /// <param name="attributes">The attributes that affect the units to be determined.</param>
        /// <param name="deviceCapabilities">The device capabilities if they factor into the unit being returned.</param>
        /// <param name="minimum">Output parameter containing the minimum range to be set on the attribute.</param>
        /// <param name="maximum">Output parameter containing the maximum range to be set on the attribute.</param>
        void CheckRange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out TValueType minimum, out TValueType maximum);
    }
}
