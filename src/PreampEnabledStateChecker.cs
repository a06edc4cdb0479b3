namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the preamp enabled attribute
    /// </summary>
    public sealed class PreampEnabledStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the PreampEnabledStateChecker class
        /// </summary>
        public PreampEnabledStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the PreampEnabledStateChecker class
        /// </summary>
        /// <param name="autoPreampEnabledAttributeTag">Auto preamp enabled attribute tag</param>
        public PreampEnabledStateChecker(string autoPreampEnabledAttributeTag) : base(autoPreampEnabledAttributeTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // The preamp setting is offered only when the system capabilities report support for
            // it.
            availability = deviceCapabilities.SystemCapabilities.PreampEnabledSupported;
        }
    }
}
