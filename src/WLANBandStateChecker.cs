namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State checker class for WLAN band attribute.
    /// </summary>
    public sealed class WLANBandStateChecker : BaseEnabledStateChecker
    {
        private readonly WLANBand _wlanBandDeterminingVisibility;

        /// <summary>
        /// Initializes an object of the WLANBandStateChecker class using the wlanBandDeterminingVisibility.
        /// </summary>
        /// <param name="wlanBandDeterminingVisibility">WLAN band type for which visibility state is implemented.</param>
        public WLANBandStateChecker(WLANBand wlanBandDeterminingVisibility)
        {
            _wlanBandDeterminingVisibility = wlanBandDeterminingVisibility;
        }
        /// <summary>
        /// Determines availability state value
        /// </summary>
        /// <param name="deviceCapabilities">IDeviceCapabilities supported by the device</param>
        /// <param name="availability">availability state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Each band maps to its own noise-calibration capability flag.
            switch (_wlanBandDeterminingVisibility)
            {
                case WLANBand.WLAN2400MChannels:
                    availability = deviceCapabilities.MultiPointNoiseCalibrationCapabilities.WLAN2400MChannelsSupported;
                    break;
                case WLANBand.WLAN5000MChannels:
                    availability = deviceCapabilities.MultiPointNoiseCalibrationCapabilities.WLAN5000MChannelsSupported;
                    break;
                case WLANBand.WLAN6000MChannels:
                    availability = deviceCapabilities.MultiPointNoiseCalibrationCapabilities.WLAN6000MChannelsSupported;
                    break;
                default:
                    // Any band value not listed reports the attribute as unavailable.
                    availability = false;
                    break;
            }
        }

    }
}
