/*
 * Immutable record of one product's fixed capabilities: the identity and version data from the
 * JSON plus five grouped capability objects. The constructor copies each argument into a get-only
 * property, so the values cannot change once built. The constructor is internal, and in the shown
 * code only the JSON converter calls it.
 */
using NationalInstruments.InstrumentFramework.RF.Calibration;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    internal sealed class StaticCapabilities : IRFmxStaticCapabilities
    {
        /// <summary>
        /// The parameter order must match the positional call in ConvertJsonToCapabilities. The
        /// assignments below run in a slightly different order, which has no effect because each
        /// one just stores one value.
        /// </summary>
        internal StaticCapabilities(double driverVersion,
                                    double formatVersion,
                                    string driverType,
                                    string name,
                                    string productID,
                                    string[] channelList,
                                    bool iviSimulationSupported,
                                    string simulationSetup,
                                    string customBitfilesFolderName,
                                    IFrequencyCapabilities frequencyCapabilities,
                                    IAmplitudeCapabilities amplitudeCapabilities,
                                    IBandwidthCapabilities bandwidthCapabilities,
                                    ISystemCapabilities systemCapabilities,
                                    ISelfCalCapabilities selfCalCapabilities,
                                    IMultiPointNoiseCalibrationCapabilities multiPointNoiseCalibrationCapabilities)
        {
            DriverVersion = driverVersion;
            FormatVersion = formatVersion;
            DriverType = driverType;
            Name = name;
            ProductID = productID;
            ChannelList = channelList;
            IviSimulationSupported = iviSimulationSupported;
            SimulationSetup = simulationSetup;
            CustomBitfilesFolderName = customBitfilesFolderName;
            FrequencyCapabilities = frequencyCapabilities;
            BandwidthCapabilities = bandwidthCapabilities;
            AmplitudeCapabilities = amplitudeCapabilities;
            SystemCapabilities = systemCapabilities;
            SelfCalCapabilities = selfCalCapabilities;
            MultiPointNoiseCalibrationCapabilities = multiPointNoiseCalibrationCapabilities;
        }

        public double DriverVersion { get; }

        public double FormatVersion { get; }

        public string DriverType { get; }

        public string Name { get; }

        public string ProductID { get; }

        /// <summary>
        /// Returns the same array that was passed to the constructor, not a copy. Because the
        /// factory caches instances per product ID, all callers for that product share this array.
        /// </summary>
        public string[] ChannelList { get; }

        public bool IviSimulationSupported { get; }

        public string SimulationSetup { get; }

        /// <summary>
        /// Never null when built by the converter, which substitutes an empty string for a missing
        /// key.
        /// </summary>
        public string CustomBitfilesFolderName { get; }

        public IFrequencyCapabilities FrequencyCapabilities { get; }

        public IAmplitudeCapabilities AmplitudeCapabilities { get; }

        public IBandwidthCapabilities BandwidthCapabilities { get; }

        public ISystemCapabilities SystemCapabilities { get; }

        public ISelfCalCapabilities SelfCalCapabilities { get; }

        public IMultiPointNoiseCalibrationCapabilities MultiPointNoiseCalibrationCapabilities { get; }

    }
}
