using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Auto-attribute checker whose availability comes only from the device's FFT width support
    /// flag; the parameterless constructor forwards a null tag.
    /// </summary>
    public sealed class FFTWidthStateChecker : AutoAttributeStateChecker
    {
        public FFTWidthStateChecker() : this(null)
        {
        }

        public FFTWidthStateChecker(string autoFFTWidthAttributeTag) : base(autoFFTWidthAttributeTag, false)
        {
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // This replaces availability entirely and is not combined with any base result.
            availability = deviceCapabilities.SystemCapabilities.FFTWidthSupported;
        }
    }
}
