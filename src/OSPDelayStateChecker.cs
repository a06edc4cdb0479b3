namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the OSP delay attribute
    /// </summary>
    public sealed class OSPDelayStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the OSPDelayStateChecker class
        /// </summary>
        public OSPDelayStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the OSPDelayStateChecker class
        /// </summary>
        /// <param name="autoOSPDelayTag">Auto OSP delay attribute tag</param>
        public OSPDelayStateChecker(string autoOSPDelayTag) : base(autoOSPDelayTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the device's OSP delay enabled capability alone. The auto-tag
            // behaviour comes from the base class.
            availability = deviceCapabilities.SystemCapabilities.OSPDelayEnabledSupported;
        }
    }
}
