/*
 * Immutable set of thirty-four boolean flags that say which system-level settings a product
 * supports, filled by the JSON converter from the "System Capabilities" section. The constructor
 * only copies each argument into its matching property; no flag depends on another, and nothing is
 * validated. Thirty properties have private setters and four are get-only. In both forms
 * assignment can happen only inside this class, so the values cannot be changed from outside once
 * built.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    internal sealed class SystemCapabilities : ISystemCapabilities
    {
        /// <summary>
        /// All parameters are bool and positional, so the converter must pass them in exactly this
        /// order; the compiler cannot catch two swapped flags. Adding a flag requires a new
        /// parameter, assignment and property here, plus a matching key read at the same position
        /// in ConvertJsonToSystemCapabilities.
        /// </summary>
        internal SystemCapabilities(bool loExportEnabledSupported,
                                    bool lo2ExportEnabledSupported,
                                    bool loTemperatureSupported,
                                    bool preampEnabledSupported,
                                    bool channelCouplingSupported,
                                    bool tuningSpeedSupported,
                                    bool preselectorEnabledSupported,
                                    bool loLeakageAvoidanceEnabledSupported,
                                    bool ospDelayEnabledSupported,
                                    bool fftWidthSupported,
                                    bool cleanerSpectrumSupported,
                                    bool loInjectionSideSupported,
                                    bool loVCOFrequencyStepSizeSupported,
                                    bool automaticSGSASharedLOSupported,
                                    bool loSourceSupported,
                                    bool subspanOverlapSupported,
                                    bool spectralnoiseCompensationSupported,
                                    bool evmNoiseCompensationSupported,
                                    bool sharedLOConnectionSupported,
                                    bool loFrequencySupported,
                                    bool repeatedLOSupported,
                                    bool optimizePathForSignalBandwidthSupported,
                                    bool loInPowerSupported,
                                    bool loOutPowerSupported,
                                    bool loPLLFractionalModeSupported,
                                    bool thermalCorrectionHeadroomRangeSupported,
                                    bool loFrequencyStepSizeSupported,
                                    bool rfHighPassFilteringSupported,
                                    bool temperatureReadIntervalSupported,
                                    bool thermalCorrectionTemperatureResolutionSupported,
                                    bool downconverterCenterFrequencySupported,
                                    bool spectrumAnalysisInputSupported,
                                    bool rfsgNoiseSourceTypeSupported,
                                    bool selectedPathSupported)
        {
            // The assignments follow the parameter order, so each flag can be checked line by line
            // against the converter's key list.
            LOExportEnabledSupported = loExportEnabledSupported;
            LO2ExportEnabledSupported = lo2ExportEnabledSupported;
            LOTemperatureSupported = loTemperatureSupported;
            PreampEnabledSupported = preampEnabledSupported;
            ChannelCouplingSupported = channelCouplingSupported;
            TuningSpeedSupported = tuningSpeedSupported;
            PreselectorEnabledSupported = preselectorEnabledSupported;
            LOLeakageAvoidanceEnabledSupported = loLeakageAvoidanceEnabledSupported;
            OSPDelayEnabledSupported = ospDelayEnabledSupported;
            FFTWidthSupported = fftWidthSupported;
            CleanerSpectrumSupported = cleanerSpectrumSupported;
            LOInjectionSideSupported = loInjectionSideSupported;
            LOVCOFrequencyStepSizeSupported = loVCOFrequencyStepSizeSupported;
            AutomaticSGSASharedLOSupported = automaticSGSASharedLOSupported;
            LOSourceSupported = loSourceSupported;
            SubspanOverlapSupported = subspanOverlapSupported;
            SpectralNoiseCompensationSupported = spectralnoiseCompensationSupported;
            EvmNoiseCompensationSupported = evmNoiseCompensationSupported;
            SharedLOConnectionSupported = sharedLOConnectionSupported;
            LOFrequencySupported = loFrequencySupported;
            RepeatedLOSupported = repeatedLOSupported;
            OptimizePathForSignalBandwidthSupported = optimizePathForSignalBandwidthSupported;
            LOInPowerSupported = loInPowerSupported;
            LOOutPowerSupported = loOutPowerSupported;
            LOPLLFractionalModeSupported = loPLLFractionalModeSupported;
            ThermalCorrectionHeadroomRangeSupported = thermalCorrectionHeadroomRangeSupported;
            LOFrequencyStepSizeSupported = loFrequencyStepSizeSupported;
            RFHighPassFilteringSupported = rfHighPassFilteringSupported;
            TemperatureReadIntervalSupported = temperatureReadIntervalSupported;
            ThermalCorrectionTemperatureResolutionSupported = thermalCorrectionTemperatureResolutionSupported;
            DownconverterCenterFrequencySupported = downconverterCenterFrequencySupported;
            SpectrumAnalysisInputSupported = spectrumAnalysisInputSupported;
            // The last two positional parameters match the last two keys the converter reads,
            // "RFSG Noise Source Type Supported" and "Selected Path Supported".
            RfsgNoiseSourceTypeSupported = rfsgNoiseSourceTypeSupported;
            SelectedPathSupported = selectedPathSupported;
        }

        /// <summary>
        /// No property has a default value: each one reflects an explicit JSON boolean, because a
        /// missing key makes the converter throw before this constructor runs.
        /// </summary>
        public bool LOExportEnabledSupported { get; private set; }

        public bool LO2ExportEnabledSupported { get; private set; }

        public bool LOTemperatureSupported { get; private set; }

        public bool PreampEnabledSupported { get; private set; }

        public bool ChannelCouplingSupported { get; private set; }

        public bool TuningSpeedSupported { get; private set; }

        public bool PreselectorEnabledSupported { get; private set; }

        public bool LOLeakageAvoidanceEnabledSupported { get; private set; }

        public bool OSPDelayEnabledSupported { get; private set; }

        public bool FFTWidthSupported { get; private set; }

        public bool CleanerSpectrumSupported { get; private set; }

        public bool LOInjectionSideSupported { get; private set; }

        /// <summary>
        /// This property is get-only, unlike its neighbours, so only the constructor can set it. It
        /// behaves the same as the others here, because within this class the private setters are
        /// used only by the constructor.
        /// </summary>
        public bool LOVCOFrequencyStepSizeSupported { get; }

        public bool AutomaticSGSASharedLOSupported { get; private set; }

        public bool LOSourceSupported { get; private set; }

        public bool SubspanOverlapSupported { get; private set; }

        public bool SpectralNoiseCompensationSupported { get; private set; }

        public bool EvmNoiseCompensationSupported { get; private set; }

        public bool SharedLOConnectionSupported { get; private set; }

        public bool LOFrequencySupported { get; private set; }

        public bool RepeatedLOSupported { get; private set; }

        public bool OptimizePathForSignalBandwidthSupported { get; private set; }

        public bool LOInPowerSupported { get; private set; }

        public bool LOOutPowerSupported { get; private set; }

        public bool LOPLLFractionalModeSupported { get; private set; }

        public bool ThermalCorrectionHeadroomRangeSupported { get; private set; }

        /// <summary>
        /// Also get-only. It is a separate flag from LOVCOFrequencyStepSizeSupported, read from a
        /// different key ("LO Frequency Step Size Supported" rather than "LO VCO Frequency Step
        /// Size Supported").
        /// </summary>
        public bool LOFrequencyStepSizeSupported { get; }

        public bool RFHighPassFilteringSupported { get; private set; }

        public bool TemperatureReadIntervalSupported { get; private set; }

        public bool ThermalCorrectionTemperatureResolutionSupported { get; private set; }

        public bool DownconverterCenterFrequencySupported { get; private set; }

        public bool SpectrumAnalysisInputSupported { get; private set; }

        public bool RfsgNoiseSourceTypeSupported { get; }

        public bool SelectedPathSupported { get; }
    }
}
