// Stand-in for the host framework's device capability interfaces (members as the plug-in implements them).
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public interface IFrequencyCapabilities
    {
        bool DownconverterFrequencyOffsetSupported { get; }
        bool FrequencySettlingSupported { get; }
        bool IQFrequencyOffsetSupported { get; }
    }

    public interface IAmplitudeCapabilities
    {
        bool RFAttenuationSupported { get; }
        bool MechAttenuationSupported { get; }
        bool MixerLevelSupported { get; }
        bool MixerLevelOffsetSupported { get; }
        bool RFAttenuationStepSizeSupported { get; }
        bool IFOutputPowerLevelOffsetSupported { get; }
        bool AmplitudeSettlingSupported { get; }
        bool CommonModeLevelSupported { get; }
        string ReferenceLevelUnits { get; }
        bool ReferenceLevelHeadroomSupported { get; }
        bool DeembeddingSupported { get; }
        bool VectorDeembeddingSupported { get; }
    }

    public interface IBandwidthCapabilities
    {
        bool IFFilterBandwidthSupported { get; }
    }

    public interface ISystemCapabilities
    {
        bool LOExportEnabledSupported { get; }
        bool LO2ExportEnabledSupported { get; }
        bool LOTemperatureSupported { get; }
        bool PreampEnabledSupported { get; }
        bool ChannelCouplingSupported { get; }
        bool TuningSpeedSupported { get; }
        bool PreselectorEnabledSupported { get; }
        bool LOLeakageAvoidanceEnabledSupported { get; }
        bool OSPDelayEnabledSupported { get; }
        bool FFTWidthSupported { get; }
        bool CleanerSpectrumSupported { get; }
        bool LOInjectionSideSupported { get; }
        bool LOVCOFrequencyStepSizeSupported { get; }
        bool AutomaticSGSASharedLOSupported { get; }
        bool LOSourceSupported { get; }
        bool SubspanOverlapSupported { get; }
        bool SpectralNoiseCompensationSupported { get; }
        bool EvmNoiseCompensationSupported { get; }
        bool SharedLOConnectionSupported { get; }
        bool LOFrequencySupported { get; }
        bool RepeatedLOSupported { get; }
        bool OptimizePathForSignalBandwidthSupported { get; }
        bool LOInPowerSupported { get; }
        bool LOOutPowerSupported { get; }
        bool LOPLLFractionalModeSupported { get; }
        bool ThermalCorrectionHeadroomRangeSupported { get; }
        bool LOFrequencyStepSizeSupported { get; }
        bool RFHighPassFilteringSupported { get; }
        bool TemperatureReadIntervalSupported { get; }
        bool ThermalCorrectionTemperatureResolutionSupported { get; }
        bool DownconverterCenterFrequencySupported { get; }
        bool SpectrumAnalysisInputSupported { get; }
        bool RfsgNoiseSourceTypeSupported { get; }
        bool SelectedPathSupported { get; }
    }

    public interface IMultiPointNoiseCalibrationCapabilities
    {
        bool WLAN2400MChannelsSupported { get; }
        bool WLAN5000MChannelsSupported { get; }
        bool WLAN6000MChannelsSupported { get; }
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Calibration
{
    public interface ISelfCalCapabilities
    {
        bool SelfCalRangeSupported { get; }
        bool SelfCalStepsToOmitSupported { get; }
        bool SelfCalRangeStepsToOmitSupported { get; }
        string SelfCalDurationMessage { get; }
        ISelfCalStepsToOmitCapabilities SelfCalStepsToOmitCapabilities { get; }
        string SelfCalRangeMinimumPowerLevelLabel { get; }
        string SelfCalRangeMaximumPowerLevelLabel { get; }
    }

    public interface ISelfCalStepsToOmitCapabilities
    {
        bool PreselectorAlignmentSupported { get; }
        bool GainReferenceSupported { get; }
        bool IFFlatnessSupported { get; }
        bool DigitizerSelfCalSupported { get; }
        bool LOSelfCalSupported { get; }
        bool AmplitudeAccuracySupported { get; }
        bool ResidualLOPowerSupported { get; }
        bool ImageSuppressionSupported { get; }
        bool SynthesizerAlignemntSupported { get; }
        bool DCOffsetSupported { get; }
        bool PowerLevelAccuracySupported { get; }
    }
}
