namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the RF attenuation step size attribute
    /// </summary>
    public sealed class RFAttenuationStepSizeStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the RFAttenuationStepSizeStateChecker class
        /// </summary>
        public RFAttenuationStepSizeStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the RFAttenuationStepSizeStateChecker class
        /// </summary>
        /// <param name="autoRFAttenuationStepSizeTag">Auto RF attenuation step size attribute tag</param>
        public RFAttenuationStepSizeStateChecker(string autoRFAttenuationStepSizeTag) : base(autoRFAttenuationStepSizeTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // The step size has its own amplitude capability flag, separate from the flag for RF
            // attenuation itself.
            availability = deviceCapabilities.AmplitudeCapabilities.RFAttenuationStepSizeSupported;
        }
    }
}
