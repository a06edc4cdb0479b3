namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the optimize path for signal bandwidth attribute
    /// </summary>
    public sealed class OptimizePathForSignalBandwidthStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the OptimizePathForSignalBandwidthStateChecker class
        /// </summary>
        public OptimizePathForSignalBandwidthStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the OptimizePathForSignalBandwidthStateChecker class
        /// </summary>
        /// <param name="autoOptimizePathForSignalBandwidthAttributeTag">Auto optimize path for signal bandwidth attribute tag</param>
        public OptimizePathForSignalBandwidthStateChecker(string autoOptimizePathForSignalBandwidthAttributeTag) : base(autoOptimizePathForSignalBandwidthAttributeTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Unlike most checkers here, this one reads a system capability flag rather than an
            // amplitude flag.
            availability = deviceCapabilities.SystemCapabilities.OptimizePathForSignalBandwidthSupported;
        }
    }
}
