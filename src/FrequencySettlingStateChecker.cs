/*
 * Auto-attribute checker whose availability comes only from the frequency capabilities' frequency
 * settling support flag; the parameterless constructor forwards a null tag.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class FrequencySettlingStateChecker : AutoAttributeStateChecker
    {
        public FrequencySettlingStateChecker() : this(null)
        {
        }

        public FrequencySettlingStateChecker(string autoFrequencySettlingAttributeTag) : base(autoFrequencySettlingAttributeTag, false)
        {
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // This replaces availability entirely and is not combined with any base result.
            availability = deviceCapabilities.FrequencyCapabilities.FrequencySettlingSupported;
        }
    }
}
