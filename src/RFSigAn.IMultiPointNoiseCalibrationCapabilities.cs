namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <remarks>
    /// Representation of the current capabilities of the RFmx SpecAn instrument.
    /// </remarks>
    public interface IMultiPointNoiseCalibrationCapabilities
    {
        /// <summary>
        /// Returns whether the WLAN 2.4 GHz Multi-Point noise calibration supported or not.
        /// </summary>
        bool WLAN2400MChannelsSupported { get; }

        /// <summary>
        /// Returns whether the WLAN 5 GHz Multi-Point noise calibration supported or not.
        /// </summary>
        bool WLAN5000MChannelsSupported { get; }

        /// <summary>
        /// Returns whether the WLAN 6 GHz Multi-Point noise calibration supported or not.
        /// </summary>
        bool WLAN6000MChannelsSupported { get; }       
    }
}
