namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The contract for exposing IVI-C driver and instrument specific static capabilities.
    /// </summary>
    public interface IRFmxStaticCapabilities
    {
        /// <summary>
        /// Contains the revision number of the instrument driver DLL.
        /// </summary>
        double DriverVersion { get; }

        /// <summary>
        /// Contains the revision number of the instrument driver in use.
        /// </summary>
        double FormatVersion { get; }

        /// <summary>
        /// Specifies that the type of driver this is. This property will return one of the following strings: {"IVI_C_STYLE_DRIVER", "IVI_COM_DRIVER", "IVI_DOT_NET_DRIVER"}.
        /// </summary>
        string DriverType { get; }

        /// <summary>
        /// Contains the driver-dependent value that is embedded when the driver is compiled.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Contains the driver-dependent value that is embedded when the driver is compiled.
        /// </summary>
        string ProductID { get; }

        /// <summary>
        /// Returns the list of channels supported by the device. The channel list is a comma-separated list surrounded by parenthesis. Valid channel strings are "0", "1" for modular instrument, “ANT_TX_RX”, “ANT_RX1”, “ANT_RX2”, “ANT_RX3”, “ANT_RX4” for PXIe-5654 The default list string is "()".
        /// </summary>
        string[] ChannelList { get; }

        /// <summary>
        /// Indicates whether the driver supports simulation.
        /// </summary>
        bool IviSimulationSupported { get; }

        /// <summary>
        /// Contains the driver-dependent simulation setup.
        /// </summary>
        string SimulationSetup { get; }

        /// <summary>
        /// Contains the name of the folder in which instrument firmware bit files are to be found. This is only applicable to modular instruments.
        /// </summary>
        string CustomBitfilesFolderName { get; }

        /// <summary>
        /// Returns capabilities related to frequency.
        /// </summary>
        NationalInstruments.InstrumentFramework.RFSigAn.IFrequencyCapabilities FrequencyCapabilities
        {
            // Each capability group below is exposed as a get-only property.
            get;
        }

        /// <summary>
        /// Returns capabilities related to amplitude.
        /// </summary>
        NationalInstruments.InstrumentFramework.RFSigAn.IAmplitudeCapabilities AmplitudeCapabilities
        {
            get;
        }

        /// <summary>
        /// Returns capabilities related to bandwidth.
        /// </summary>
        NationalInstruments.InstrumentFramework.RFSigAn.IBandwidthCapabilities BandwidthCapabilities
        {
            get;
        }

        /// <summary>
        /// Returns capabilities related to the system.
        /// </summary>
        NationalInstruments.InstrumentFramework.RFSigAn.ISystemCapabilities SystemCapabilities
        {
            get;
        }

        /// <summary>
        /// Returns capabilities related to self-cal.
        /// </summary>
        RF.Calibration.ISelfCalCapabilities SelfCalCapabilities
        {
            get;
        }

        /// <summary>
        /// Returns capabilities related to multi-point noise cal.
        /// </summary>
        NationalInstruments.InstrumentFramework.RFSigAn.IMultiPointNoiseCalibrationCapabilities MultiPointNoiseCalibrationCapabilities
        {
            get;
        }
    }
}
