namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the RF attenuation attribute
    /// </summary>
    public sealed class RFAttenuationStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the RFAttenuationStateChecker class
        /// </summary>
        public RFAttenuationStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the RFAttenuationStateChecker class
        /// </summary>
        /// <param name="autoRFAttenuationTag">Auto RF attenuation attribute tag</param>
        public RFAttenuationStateChecker(string autoRFAttenuationTag) : base(autoRFAttenuationTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the amplitude capability for RF attenuation.
            availability = deviceCapabilities.AmplitudeCapabilities.RFAttenuationSupported;
        }
    }
}
