namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    ///  Represents the checker for ReferenceLevelHeadroom
    /// </summary>
    public class ReferenceLevelHeadroomStateChecker : BaseEnabledStateChecker
    {

        /// <summary>
        /// Intializes an instance of ReferenceLevelHeadroomStateChecker class
        /// </summary>
        public ReferenceLevelHeadroomStateChecker() : base() { }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Only availability is overridden here. Visibility and enabled state come from
            // BaseEnabledStateChecker.
            availability = deviceCapabilities.AmplitudeCapabilities.ReferenceLevelHeadroomSupported;
        }
    }
}
