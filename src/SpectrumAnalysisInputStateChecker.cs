namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{ 
    /// <summary>
    /// Represents the checker for harmonics measurement spectrum analysis input settings.
    /// </summary>
    public sealed class SpectrumAnalysisInputStateChecker : BaseEnabledStateChecker
    {
        /// <summary>
        /// Initializes an instance of the SpectrumAnalysisInputStateChecker class.
        /// </summary>
        public SpectrumAnalysisInputStateChecker() : base()
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the system capability for the spectrum analysis input.
            availability = deviceCapabilities.SystemCapabilities.SpectrumAnalysisInputSupported;
        }
    }
}
