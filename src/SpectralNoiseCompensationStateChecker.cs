namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Represents the checker for spectral noise compensation.
    /// </summary>
    public sealed class SpectralNoiseCompensationStateChecker : BaseEnabledStateChecker
    {
        /// <summary>
        /// Initializes an instance of the SpectralNoiseCompensationStateChecker class.
        /// </summary>
        public SpectralNoiseCompensationStateChecker() : base()
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the system capability for spectral noise compensation.
            availability = deviceCapabilities.SystemCapabilities.SpectralNoiseCompensationSupported;
        }
    }
}
