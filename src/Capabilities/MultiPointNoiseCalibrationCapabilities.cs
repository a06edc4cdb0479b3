using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    /// <summary>
    /// Multi point noise calibration capabilties of IMultiPointNoiseCalibrationCapabilities with RFmx capabilities base interface
    /// </summary>
    internal sealed class MultiPointNoiseCalibrationCapabilities : IMultiPointNoiseCalibrationCapabilities
    {
        /// <summary>
        /// Initializes an object of the MultiPointNoiseCalibrationCapabilities class based on WLAN2400 Channels, WLAN5000 Channels and WLAN6000 Channels Supported properties.
        /// </summary>
        /// <param name="wlan2400MChannelsSupported">True is the device supports WLAN2400M channels, else false.</param>
        /// <param name="wlan5000MChannelsSupported">True is the device supports WLAN5000M channels, else false.</param>
        /// <param name="wlan6000MChannelsSupported">True is the device supports WLAN6000M channels, else false.</param>
        internal MultiPointNoiseCalibrationCapabilities(bool wlan2400MChannelsSupported,
                                                        bool wlan5000MChannelsSupported,
                                                        bool wlan6000MChannelsSupported)
        {
            // All three flags are fixed at construction. The private setters are not called
            // anywhere else in this class.
            WLAN2400MChannelsSupported = wlan2400MChannelsSupported;
            WLAN5000MChannelsSupported = wlan5000MChannelsSupported;
            // WLANBandStateChecker reads these flags to decide the availability of each band.
            WLAN6000MChannelsSupported = wlan6000MChannelsSupported;
        }

        /// <summary>
        /// Gets whether WLAN2400 Channels Supported
        /// </summary>
        public bool WLAN2400MChannelsSupported { get; private set; }

        /// <summary>
        /// Gets whether WLAN5000 Channels Supported
        /// </summary>
        public bool WLAN5000MChannelsSupported { get; private set; }

        /// <summary>
        /// Gets whether WLAN6000 Channels Supported
        /// </summary>
        public bool WLAN6000MChannelsSupported { get; private set; }
    }
}
