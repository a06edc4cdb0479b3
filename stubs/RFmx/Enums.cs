// Stand-in for the enums of the instrument driver API (NationalInstruments.RFmx.InstrMX), members as the plug-in uses them.
namespace NationalInstruments.RFmx.InstrMX
{
    /// <summary>
    /// Instrument property ids. Ids that src also writes as literals keep those numbers:
    /// 71 LOSMUResourceName, 72 LOSMUChannel, 117 AdvAcqSelfCalValidityCheck,
    /// 118 AdvAcqSelfCalValidityCheckTimeInterval. Src also uses the literal ids 2 (frequency
    /// reference source), 3 (frequency reference frequency), 34 (exported terminal), 98 (start
    /// trigger type) and 103 (advance trigger type) without an enum member, so no member below
    /// takes those numbers.
    /// </summary>
    public enum RFmxInstrMXPropertyId
    {
        AdvAcqAmplitudeSettlingTime = 10,
        AdvAcqChannelCoupling = 11,
        AdvAcqCleanerSpectrum = 12,
        AdvAcqDigitizerDitherEnabled = 13,
        AdvAcqFFTWidth = 14,
        AdvAcqFrequencySettling = 15,
        AdvAcqFrequencySettlingUnits = 16,
        AdvAcqIFOutputPowerLevelOffset = 17,
        AdvAcqInputIsolationEnabled = 18,
        AdvAcqMechanicalAttenuation = 19,
        AdvAcqMechanicalAttenuationAuto = 20,
        AdvAcqMixerLevel = 21,
        AdvAcqMixerLevelOffset = 22,
        AdvAcqOSPDelayEnabled = 23,
        AdvAcqOptimizePathForSignalBandwidth = 24,
        AdvAcqPhaseOffset = 25,
        AdvAcqPreampEnabled = 26,
        AdvAcqPreselectorEnabled = 27,
        AdvAcqRFAttenuation = 28,
        AdvAcqRFAttenuationAuto = 29,
        AdvAcqRFAttenuationStepSize = 30,
        AdvAcqRFHighPassFilterFrequency = 31,
        AdvAcqSubspanOverlap = 32,
        AdvAcqTemperatureReadInterval = 33,
        AdvAcqThermalCorrectionHeadroomRange = 35,
        AdvAcqThermalCorrectionTemperatureResolution = 36,
        AdvanceTriggerDigEdgeSource = 40,
        AdvanceTriggerExportingOutputTerminal = 41,
        EventExportingDoneExportedOutputTerminal = 42,
        EventExportingEndOfRecordExportedOutputTerminal = 43,
        EventExportingReadyForReferenceExportedOutputTerminal = 44,
        EventExportingReadyForStartExportedOutputTerminal = 45,
        EventExportingReadyForTriggerExportedOutputTerminal = 46,
        ExportingTriggerExportOutputTerminal = 47,
        IFFilterBandwidth = 48,
        LO2LOExportEnabled = 50,
        LOCommonModeLevel = 51,
        LODownconverterCenterFrequency = 52,
        LODownconverterFrequencyOffset = 53,
        LODownconverterGain = 54,
        LOExportEnabled = 55,
        LOFrequency = 56,
        LOInPower = 57,
        LOLOExportEnabled = 58,
        LOLOFrequencyStepSize = 59,
        LOLOInPower = 60,
        LOLOOutPower = 61,
        LOLOVCOFrequencyStepSize = 62,
        LOOutPower = 63,
        LOPLLFractionalMode = 64,
        LOTuningSpeed = 65,
        LoAutoLOFrequency = 66,
        LoAutoLOInjectionSide = 67,
        LoAutoLOLeakageAvoidanceEnabled = 68,
        LoAutoLOPLLFractionalMode = 69,
        LoAutomaticSGSASharedLOEnabled = 70,
        LOSMUResourceName = 71,
        LOSMUChannel = 72,
        TriggerDigEdgeEdge = 80,
        TriggerDigEdgeSource = 81,
        TriggerExportingOutputTerminal = 82,
        AdvAcqSelfCalValidityCheck = 117,
        AdvAcqSelfCalValidityCheckTimeInterval = 118,
    }

    /// <summary>
    /// Who set an attribute. Src spells "set through a Set call" as User, Signal and
    /// FromPropertiesOrApis, and "not set, driver value" as Default and RFmx, so each group shares
    /// one value.
    /// </summary>
    public enum RFmxInstrMXAttributeAuthor { Invalid = -1, Default = 0, RFmx = 0, User = 1, Signal = 1, FromPropertiesOrApis = 1 }

    /// <summary>Personality (mode) ids; 0 means none. Mode plug-ins cast their own ids.</summary>
    public enum RFmxInstrMXPersonalities { All = -1 }

    public enum RFmxInstrMXSignalConfigurationState { Uncommitted = 0, Committed = 1, Initiated = 2, Committing = 3, Uncommitting = 4, Invalid = 5 }

    /// <summary>Values match src/Constants.cs ReferenceLevelUnitToInstrMXPowerUnitMapping.</summary>
    public enum RFmxInstrMXPowerUnits { DBm = 0, DBW = 2, DBV = 3, DBmV = 4, DBuV = 5, Watts = 6, Volts = 7, VoltsSquared = 8, VoltsPeakToPeak = 10 }

    public enum RFmxInstrMXTerminalConfiguration { SingleEnded = 0 }

    public enum RFmxInstrMXClientPrivilegeLevel { None = 0, Exclusive = 1, DebugDevice = 2 }

    [System.Flags]
    public enum RFmxInstrMXSelfCalibrateSteps
    {
        PreselectorAlignment = 1 << 0, GainReference = 1 << 1, IFFlatness = 1 << 2, DigitizerSelfCal = 1 << 3, LOSelfCal = 1 << 4,
        AmplitudeAccuracy = 1 << 5, ResidualLOPower = 1 << 6, ImageSuppression = 1 << 7, SynthesizerAlignment = 1 << 8, DCOffset = 1 << 9,
    }

    public enum RFmxInstrMXCalibrationPlaneEnabled { False = 0, True = 1 }

    /// <summary>Values match DeembeddingAttenuationTypeAttribute (1 Scalar, 2 Vector).</summary>
    public enum RFmxInstrMXSParameterType { Scalar = 1, Vector = 2 }

    /// <summary>Which port of the two-port S-parameter file faces the device under test.</summary>
    public enum RFmxInstrMXSParameterOrientation { Port1TowardsDut = 0, Port2TowardsDut = 1 }

    public enum RFmxInstrMXLinearInterpolationFormat { RealAndImaginary = 0, MagnitudeAndPhase = 1, MagnitudeDBAndPhase = 2 }

    /// <summary>Values match the start/advance trigger type literals in src (0 None, 1 Digital Edge, 3 Software).</summary>
    public enum RFmxInstrMXTriggerType { None = 0, DigitalEdge = 1, IQPowerEdge = 2, Software = 3 }

    public enum RFmxInstrMXDigitalEdgeTriggerEdge { Rising = 0, Falling = 1 }
}
