/*
 * Auto-attribute checker whose availability comes only from the device's channel coupling support
 * flag; the parameterless constructor forwards a null tag.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class ChannelCouplingStateChecker : AutoAttributeStateChecker
    {
        public ChannelCouplingStateChecker() : this(null)
        {
        }

        public ChannelCouplingStateChecker(string autoChannelCouplingAttributeTag) : base(autoChannelCouplingAttributeTag, false)
        {
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // This replaces availability entirely and is not combined with any base result.
            availability = deviceCapabilities.SystemCapabilities.ChannelCouplingSupported;
        }
    }
}
