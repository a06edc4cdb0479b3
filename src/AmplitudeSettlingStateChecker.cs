namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This State Checker ensures that the Amplitude Settling - Auto control is only enabled if the device supports amplitude settling.
    /// </summary>
    public sealed class AmplitudeSettlingStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Default constructor for a amplitude settling state checker.  The amplitude settling state checker
        /// uses the RF Sig An Amplitude Setting - Auto attribute.
        /// </summary>
        public AmplitudeSettlingStateChecker()
            : base(null)
        {
        }

        /// <summary>
        /// Constructor for a amplitud setting state checker that uses a specified tag.
        /// </summary>
        /// <param name="autoAmplitudeSettlingAttributeTag">The Tag name for the attribute used to controlthe
        /// AmplitudeSetting Auto state.</param>
         public AmplitudeSettlingStateChecker(string autoAmplitudeSettlingAttributeTag)
           : base(autoAmplitudeSettlingAttributeTag)
        {
        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Only availability is overridden; enabled state still comes from the auto attribute
            // logic in the base.
            availability = ((NationalInstruments.InstrumentFramework.RFSigAn.IDeviceCapabilities)deviceCapabilities).AmplitudeCapabilities.AmplitudeSettlingSupported;
        }
    }
}
