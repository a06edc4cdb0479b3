using NationalInstruments.FeatureToggles;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the preselector path supported attribute
    /// </summary>
    public sealed class SelectedPathStateChecker : BaseEnabledStateChecker
    {
        /// <summary>
        /// Initializes an instance of the SelectedPathStateChecker class
        /// </summary>
        public SelectedPathStateChecker() : base()
        {
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // When the feature switch is off, the setting is never available, whatever the device
            // reports.
            if (!IFRFSigAnFeatureToggles.AreRFmxSM2FeaturesEnabled)
            {
                availability = false;
                return;
            }
            availability = deviceCapabilities.SystemCapabilities.SelectedPathSupported;
        }
    }
}
