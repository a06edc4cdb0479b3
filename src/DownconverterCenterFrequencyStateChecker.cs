using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Auto-attribute checker whose availability comes only from the device's downconverter center
    /// frequency support flag; the parameterless constructor forwards a null tag.
    /// </summary>
    public sealed class DownconverterCenterFrequencyStateChecker : AutoAttributeStateChecker
    {
        public DownconverterCenterFrequencyStateChecker() : this(null)
        {
        }

        public DownconverterCenterFrequencyStateChecker(string autoDownconverterCenterFrequencyAttributeTag) : base(autoDownconverterCenterFrequencyAttributeTag, false)
        {
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // This replaces availability entirely and is not combined with any base result.
            availability = deviceCapabilities.SystemCapabilities.DownconverterCenterFrequencySupported;
        }
    }
}
