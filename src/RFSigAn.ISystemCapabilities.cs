namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <remarks>
    /// Representation of the current capabilities of the RFmx SpecAn instrument.
    /// </remarks>
    public interface ISystemCapabilities
    {
        /// <summary>
        /// Returns whether the LO out enabled is supported or not.
        /// </summary>
        bool LOExportEnabledSupported { get; }

        /// <summary>
        /// Returns whether the LO2 out enabled is supported or not.
        /// </summary>        
        bool LO2ExportEnabledSupported { get; }

        /// <summary>
        /// Returns whether the LO temperature setting is supported or not.
        /// </summary>        
        bool LOTemperatureSupported { get; }

        /// <summary>
        /// Returns whether the preamp enabled setting is supported or not.
        /// </summary>
        bool PreampEnabledSupported { get; }

        /// <summary>
        /// Returns whether the channel (RX) coupling setting is supported or not.
        /// </summary>
        bool ChannelCouplingSupported { get; }

        /// <summary>
        /// Returns whether the tuning speed setting is supported or not.
        /// </summary>
        bool TuningSpeedSupported { get; }

        /// <summary>
        /// Returns whether the preselector enabled setting is supported or not.
        /// </summary>
        bool PreselectorEnabledSupported { get; }

        /// <summary>
        /// Returns whether the LO leakage avoidance enabled setting is supported or not.
        /// </summary>
        bool LOLeakageAvoidanceEnabledSupported { get; }

        /// <summary>
        /// Returns whether the OSP delay enabled setting is supported or not.
        /// </summary>
        bool OSPDelayEnabledSupported { get; }

        /// <summary>
        /// Returns whether the FFT width setting is supported or not.
        /// </summary>
        bool FFTWidthSupported { get; }

        /// <summary>
        /// Returns whether the cleaner spectrum setting is supported or not.
        /// </summary>
        bool CleanerSpectrumSupported { get; }

        /// <summary>
        /// Returns whether the LO injection side setting is supported or not.
        /// </summary>
        bool LOInjectionSideSupported { get; }

        /// <summary>
        /// Returns whether the LO VCO frequency step size setting is supported or not.
        /// </summary>
        bool LOVCOFrequencyStepSizeSupported { get; }

        /// <summary>
        /// Returns whether the automatic SG-SA shared LO setting is supported or not.
        /// </summary>
        bool AutomaticSGSASharedLOSupported { get; }

        /// <summary>
        /// Returns whether the LO source setting is supported or not.
        /// </summary>
        bool LOSourceSupported { get; }

        /// <summary>
        /// Returns whether the subspan overlap percentage setting is supported or not.
        /// </summary>
        bool SubspanOverlapSupported { get; }

        /// <summary>
        /// Returns whether the FPGA extension setting is supported or not.
        /// </summary>
        bool FPGAExtensionSupported { get; }

        /// <summary>
        /// Returns whether the noise compensation setting is supported or not.
        /// </summary>
        bool NoiseCompensationSupported { get; }

        /// <summary>
        /// Returns whether the shared LO connection setting is supported or not.
        /// </summary>
        bool SharedLOConnectionSupported { get; }

        /// <summary>
        /// Returns whether the LO frequency setting is supported or not.
        /// </summary>
        bool LOFrequencySupported { get; }

        /// <summary>
        /// Returns whether the repeated measurements of the LO leakage correction setting is supported or not.
        /// </summary>
        bool RepeatedLOSupported { get; }

        /// <summary>
        /// Returns whether the optimize path for signal bandwidth setting is supported or not.
        /// </summary>
        bool OptimizePathForSignalBandwidthSupported { get; }

        /// <summary>
        /// Returns whether the LO input power setting is supported or not.
        /// </summary>
        bool LOInPowerSupported { get; }

        /// <summary>
        /// Returns whether the LO output power setting is supported or not.
        /// </summary>
        bool LOOutPowerSupported { get; }

        /// <summary>
        /// Returns whether the fractional mode setting is supported or not.
        /// </summary>
        bool LOPLLFractionalModeSupported { get; }

        /// <summary>
        /// Returns whether the thermal correction headroom range setting is supported or not.
        /// </summary>
        bool ThermalCorrectionHeadroomRangeSupported { get; }

        /// <summary>
        /// Returns whether the LO frequency step size setting is supported or not.
        /// </summary>
        bool LOFrequencyStepSizeSupported { get; }

        /// <summary>
        /// Returns whether the RF high-pass filtering setting is supported or not.
        /// </summary>
        bool RFHighPassFilteringSupported { get; }

        /// <summary>
        /// Returns whether the temperature read interval (in secs) setting is supported or not.
        /// </summary>
        bool TemperatureReadIntervalSupported { get; }

        /// <summary>
        /// Returns whether the thermal correction temperature resolution setting is supported or not.
        /// </summary>
        bool ThermalCorrectionTemperatureResolutionSupported { get; }

        /// <summary>
        /// Returns whether the down converter center frequency setting is supported or not.
        /// </summary>
        bool DownconverterCenterFrequencySupported { get; }

        /// <summary>
        /// Returns whether the spectrum analysis input setting is supported or not.
        /// </summary>
        bool SpectrumAnalysisInputSupported { get; }
    }
}
