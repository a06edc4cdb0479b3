namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the preselector enabled attribute
    /// </summary>
    public sealed class PreselectorEnabledStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the PreselectorEnabledStateChecker class
        /// </summary>
        public PreselectorEnabledStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the PreselectorEnabledStateChecker class
        /// </summary>
        /// <param name="autoPreselectorEnabledAttributeTag">Auto preselector enabled attribute tag</param>
        public PreselectorEnabledStateChecker(string autoPreselectorEnabledAttributeTag) : base(autoPreselectorEnabledAttributeTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the system preselector capability. The auto-tag is null when
            // the constructor without arguments is used.
            availability = deviceCapabilities.SystemCapabilities.PreselectorEnabledSupported;
        }
    }
}
