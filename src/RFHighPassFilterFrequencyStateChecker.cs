namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the RF high pass filter frequency attribute
    /// </summary>
    public sealed class RFHighPassFilterFrequencyStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the RFHighPassFilterFrequencyStateChecker class
        /// </summary>
        public RFHighPassFilterFrequencyStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the RFHighPassFilterFrequencyStateChecker class
        /// </summary>
        /// <param name="autoRFHighPassFilterFrequencyTag">Auto RF high pass filter frequency attribute tag</param>
        public RFHighPassFilterFrequencyStateChecker(string autoRFHighPassFilterFrequencyTag) : base(autoRFHighPassFilterFrequencyTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability reads the system flag RFHighPassFilteringSupported, whose name differs
            // from this attribute's.
            availability = deviceCapabilities.SystemCapabilities.RFHighPassFilteringSupported;
        }
    }
}
