namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the RFSG noise source attribute
    /// </summary>
    public sealed class RfsgNoiseSourceTypeStateChecker : BaseEnabledStateChecker
    {
        /// <summary>
        /// Initializes an instance of the RfsgNoiseSourceTypeStateChecker class
        /// </summary>
        public RfsgNoiseSourceTypeStateChecker() : base()
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the system flag for the RFSG noise source type.
            availability = deviceCapabilities.SystemCapabilities.RfsgNoiseSourceTypeSupported;
        }
    }
}
