/*
 * Auto-attribute checker whose availability comes only from the device's cleaner spectrum support
 * flag; the parameterless constructor forwards a null tag.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class CleanerSpectrumStateChecker : AutoAttributeStateChecker
    {
        public CleanerSpectrumStateChecker() : this(null)
        {
        }

        public CleanerSpectrumStateChecker(string autoCleanerSpectrumAttributeTag) : base(autoCleanerSpectrumAttributeTag, false)
        {
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // This replaces availability entirely and is not combined with any base result.
            availability = deviceCapabilities.SystemCapabilities.CleanerSpectrumSupported;
        }
    }
}
