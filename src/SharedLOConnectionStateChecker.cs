namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the SharedLO attribute
    /// </summary>
    public class SharedLOConnectionStateChecker : BaseEnabledStateChecker
    {
        /// <summary>
        /// Initializes an instance of the SharedLOConnectionStateChecker class
        /// </summary>
        public SharedLOConnectionStateChecker() : base()
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the system capability for the shared LO connection.
            availability = deviceCapabilities.SystemCapabilities.SharedLOConnectionSupported;
        }
    }
}
