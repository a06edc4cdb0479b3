namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the mixer level offset attribute
    /// </summary>
    public sealed class MixerLevelOffsetStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the MixerLevelOffsetStateChecker class
        /// </summary>
        public MixerLevelOffsetStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the MixerLevelOffsetStateChecker class
        /// </summary>
        /// <param name="autoMixerLevelOffsetTag">Auto mixer level offset attribute tag</param>
        public MixerLevelOffsetStateChecker(string autoMixerLevelOffsetTag) : base(autoMixerLevelOffsetTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability comes from the device's amplitude capabilities alone. Any auto-tag
            // handling stays in AutoAttributeStateChecker, so when the constructor without
            // arguments is used, the base receives a null tag.
            availability = deviceCapabilities.AmplitudeCapabilities.MixerLevelOffsetSupported;
        }
    }
}
