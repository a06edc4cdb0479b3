namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the mixer level attribute
    /// </summary>
    public sealed class MixerLevelStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the MixerLevelStateChecker class
        /// </summary>
        public MixerLevelStateChecker() : base(null)
        {
        }

        /// <summary>
        /// Initializes an instance of the MixerLevelStateChecker class
        /// </summary>
        /// <param name="autoMixerLevelTag">Auto mixer level attribute tag</param>
        public MixerLevelStateChecker(string autoMixerLevelTag) : base(autoMixerLevelTag)
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Mixer level depends only on the amplitude capability flag. This check is independent
            // of the mixer level offset flag, so either one can be offered without the other.
            availability = deviceCapabilities.AmplitudeCapabilities.MixerLevelSupported;
        }
    }
}
