/*
 * Auto-attribute checker whose availability comes only from the amplitude capabilities' common
 * mode level support flag; the parameterless constructor forwards a null tag.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class CommonModeLevelStateChecker : AutoAttributeStateChecker
    {
        public CommonModeLevelStateChecker() : this(null)
        {
        }

        public CommonModeLevelStateChecker(string autoCommonModeLevelAttributeTag) : base(autoCommonModeLevelAttributeTag, false)
        {
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // This replaces availability entirely and is not combined with any base result.
            availability = deviceCapabilities.AmplitudeCapabilities.CommonModeLevelSupported;
        }
    }
}
