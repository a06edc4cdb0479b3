/*
 * Auto-attribute checker whose availability comes only from the frequency capabilities'
 * downconverter frequency offset support flag; the parameterless constructor forwards a null tag.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class DownconverterFrequencyOffsetStateChecker : AutoAttributeStateChecker
    {
        public DownconverterFrequencyOffsetStateChecker() : this(null)
        {
        }

        public DownconverterFrequencyOffsetStateChecker(string autoDownconverterFrequencyOffsetAttributeTag) : base(autoDownconverterFrequencyOffsetAttributeTag, false)
        {
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // This replaces availability entirely and is not combined with any base result.
            availability = deviceCapabilities.FrequencyCapabilities.DownconverterFrequencyOffsetSupported;
        }
    }
}
