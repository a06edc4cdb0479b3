/*
 * Keeps all base state behaviour and takes availability only from the device's EVM noise
 * compensation support flag.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class EvmNoiseCompensationStateChecker : BaseEnabledStateChecker
    {
        public EvmNoiseCompensationStateChecker()
        {
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.EvmNoiseCompensationSupported;
        }
    }
}
