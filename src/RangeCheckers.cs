using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Returns the fixed minimum and maximum set in the constructor and ignores both the attributes
    /// and the device capabilities.
    /// </summary>
    public sealed class DefaultDoubleRangeChecker : IRangeChecker<double>
    {
        private readonly double _minimum;
        private readonly double _maximum;

        /// <summary>
        /// Initializes a new instance of the DefaultDoubleRangeChecker class with the specified
        /// range valid to all the attributes with this range checker.
        /// </summary>
        public DefaultDoubleRangeChecker(double minimum, double maximum)
        {
            this._minimum = minimum;
            this._maximum = maximum;
        }

        /// <summary>
        /// Checks the range for all the attributes and reports back the correct minimum and maximum values
        /// </summary>
        public void CheckRange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out double minimum, out double maximum)
        {
            // The attributes and device capabilities are not used. The limits never change after
            // construction.
            minimum = this._minimum;
            maximum = this._maximum;
        }
    }

    /// <summary>
    /// This class stores the longs for the range of an attribute and it checks for the range always the same
    /// </summary>
    public sealed class DefaultIntegerRangeChecker : IRangeChecker<long>
    {
        private readonly long _minimum;
        private readonly long _maximum;

        /// <summary>
        /// Initializes a new instance of the DefaultIntegerRangeChecker class with the specified
        /// range valid to all the attributes with this range checker.
        /// </summary>
        public DefaultIntegerRangeChecker(long minimum, long maximum)
        {
            this._minimum = minimum;
            this._maximum = maximum;
        }

        /// <summary>
        /// Checks the range for all the attributes and reports back the correct minimum and maximum values
        /// </summary>
        public void CheckRange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out long minimum, out long maximum) 
        {
            // Like the double checker, this one ignores its inputs and always reports the limits
            // set in the constructor.
            minimum = this._minimum;
            maximum = this._maximum;
        }
    }
}
