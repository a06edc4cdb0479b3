/*
 * Declares a public enum of 144 tags whose names group by a leading name such as Advanced_,
 * Deembedding, DeviceInformation_, LO_ or LOSettings_, with int values that run without gaps from
 * 0 to 143. Every value is written out, so a member's number does not depend on where it sits in
 * the list.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The underlying type is int by default, and default(InstrAttributeTag) is
    /// Advanced_AmplitudeSettling because that member holds 0.
    /// </summary>
    public enum InstrAttributeTag
    {
        /// <summary>
        /// Values 0 to 26 are mostly Auto-named Advanced tags, and their plain counterparts come
        /// later: for example, Advanced_AutoFFTWidth is 7 while Advanced_FFTWidth is 33.
        /// </summary>
        Advanced_AmplitudeSettling = 0,

        Advanced_AutoAmplitudeSettling = 1,

        Advanced_AutoChannelCoupling = 2,

        Advanced_AutoCleanerSpectrum = 3,

        Advanced_AutoCommonModeLevel = 4,

        Advanced_AutoDigitizerDitherEnabled = 5,

        Advanced_AutoDownconverterPreselectorEnabled = 6,

        Advanced_AutoFFTWidth = 7,

        Advanced_AutoFrequencySettling = 8,

        Advanced_AutoFrequencySettlingUnits = 9,

        Advanced_AutoIFFilterBandwidth = 10,

        Advanced_AutoIFOutputPowerLevelOffset = 11,

        Advanced_AutoInputIsolationEnabled = 12,

        Advanced_AutoIQFrequencyOffset = 13,

        /// <summary>
        /// AutomaticSGSASharedLO has no group prefix but sits at 14 inside the Advanced_Auto run,
        /// so a search by prefix will miss it.
        /// </summary>
        AutomaticSGSASharedLO = 14,

        Advanced_AutoMixerLevel = 15,

        Advanced_AutoMixerLevelOffset = 16,

        Advanced_AutoOSPDelayEnabled = 17,

        Advanced_AutoPhaseOffset = 18,

        Advanced_AutoRFAttenuationStepSize = 19,

        Advanced_AutoRFHighPassFilterFrequency = 20,

        Advanced_AutoSMUChannel = 21,

        Advanced_AutoSMUResourceName = 22,

        Advanced_AutoSubspanOverlap = 23,

        Advanced_AutoTemperatureReadInterval = 24,

        Advanced_AutoThermalCorrectionHeadroomRange = 25,

        Advanced_AutoThermalCorrectionTemperatureResolution = 26,

        /// <summary>
        /// From 27 to 58 the plain Advanced_ settings follow, including tags with no Auto twin such
        /// as Advanced_DownconverterGain.
        /// </summary>
        Advanced_ChannelCoupling = 27,

        Advanced_CleanerSpectrum = 28,

        Advanced_CommonModeLevel = 29,

        Advanced_DigitizerDitherEnabled = 30,

        Advanced_DownconverterGain = 31,

        Advanced_DownconverterPreselectorEnabled = 32,

        Advanced_FFTWidth = 33,

        Advanced_FrequencySettling = 34,

        Advanced_FrequencySettlingUnits = 35,

        Advanced_IFFilterBandwidth = 36,

        Advanced_IFOutputPowerLevelOffset = 37,

        Advanced_InputIsolationEnabled = 38,

        Advanced_InstantaneousBandwidth = 39,

        Advanced_IQFrequencyOffset = 40,

        Advanced_MixerLevel = 41,

        Advanced_MixerLevelOffset = 42,

        Advanced_OptimizePathForSignalBandwidth = 43,

        Advanced_OSPDelayEnabled = 44,

        Advanced_PhaseOffset = 45,

        Advanced_PreampEnabled = 46,

        Advanced_RFAttenuationStepSize = 47,

        Advanced_RFHighPassFilterFrequency = 48,

        /// <summary>
        /// SelfCalibration tags nest a second prefix, and each Auto tag is two values below its
        /// plain twin: 49 pairs with 51, and 50 pairs with 52.
        /// </summary>
        Advanced_SelfCalibration_AutoSelfCalValidityCheck = 49,

        Advanced_SelfCalibration_AutoSelfCalValidityCheckTimeInterval = 50,

        Advanced_SelfCalibration_SelfCalValidityCheck = 51,

        Advanced_SelfCalibration_SelfCalValidityCheckTimeInterval = 52,

        Advanced_SMUChannel = 53,

        Advanced_SMUResourceName = 54,

        Advanced_SubspanOverlap = 55,

        Advanced_TemperatureReadInterval = 56,

        Advanced_ThermalCorrectionHeadroomRange = 57,

        Advanced_ThermalCorrectionTemperatureResolution = 58,

        /// <summary>
        /// The Advance_ trigger tags (59–63) match the Start_ trigger tags (139–143) suffix for
        /// suffix, and only the Start_ group adds DigitalEdge_Edge at 138.
        /// </summary>
        Advance_Trigger_DigitalEdge_Source = 59,

        Advance_Trigger_ExportOutputTerminal = 60,

        Advance_Trigger_Force = 61,

        Advance_Trigger_ForceActionButton = 62,

        Advance_TriggerType = 63,

        /// <summary>
        /// Deembedding tags (64–71) join the prefix to the rest of the name with no underscore,
        /// unlike most other groups.
        /// </summary>
        DeembeddingApplied = 64,

        DeembeddingActiveTableName = 65,

        DeembeddingCalibrationPlane = 66,

        DeembeddingEnabled = 67,

        DeembeddingLoadS2PFileActionButton = 68,

        DeembeddingStatus = 69,

        DeembeddingPortName = 70,

        DeembeddingAttenuationType = 71,

        /// <summary>
        /// DeviceInformation tags run from 72 to 78, and only the first one has Auto in its name.
        /// </summary>
        DeviceInformation_AutoDigitizerTemperature = 72,

        DeviceInformation_InstrumentFirmwareRevision = 73,

        DeviceInformation_InstrumentModel = 74,

        DeviceInformation_ModuleRevision = 75,

        DeviceInformation_PreselectorPresent = 76,

        DeviceInformation_RFPreampPresent = 77,

        DeviceInformation_SerialNumber = 78,

        /// <summary>
        /// Event and ExportingSignals tags (79–85) all end in Terminal.
        /// </summary>
        Event_Done_OutputTerminal = 79,

        Event_EndOfRecord_OutputTerminal = 80,

        Event_ReadyForAdvance_OutputTerminal = 81,

        Event_ReadyForReference_OutputTerminal = 82,

        Event_ReadyForStart_OutputTerminal = 83,

        ExportingSignals_FrequencyReferenceExportedTerminal = 84,

        ExportingSignals_TriggerExportOutputTerminal = 85,

        FrequencyReference_Frequency = 86,

        FrequencyReference_Source = 87,

        /// <summary>
        /// LO_ tags put thirteen Auto variants at 88–100 before sixteen plain ones at 101–116, and
        /// LO_CommonLOSource and LO_LOSource have no Auto twin.
        /// </summary>
        LO_AutoDownconverterCenterFrequency = 88,

        LO_AutoDownconverterFrequencyOffset = 89,

        LO_AutoLO2ExportEnabled = 90,

        LO_AutoLOExportEnabled = 91,

        LO_AutoLOFrequency = 92,

        LO_AutoLOFrequencyStepSize = 93,

        LO_AutoLOInjectionSide = 94,

        LO_AutoLOInPower = 95,

        LO_AutoLOLeakageAvoidanceEnabled = 96,

        LO_AutoLOOutPower = 97,

        LO_AutoLOPLLFractionalMode = 98,

        LO_AutoLOVCOFrequencyStepSize = 99,

        LO_AutoTuningSpeed = 100,

        LO_CommonLOSource = 101,

        LO_DownconverterCenterFrequency = 102,

        LO_DownconverterFrequencyOffset = 103,

        LO_LO2ExportEnabled = 104,

        LO_LOExportEnabled = 105,

        LO_LOFrequency = 106,

        LO_LOFrequencyStepSize = 107,

        LO_LOInjectionSide = 108,

        LO_LOInPower = 109,

        LO_LOLeakageAvoidanceEnabled = 110,

        LO_LOOutPower = 111,

        LO_LOPLLFractionalMode = 112,

        LO_LOSource = 113,

        LO_LOSourceSpecification = 114,

        LO_LOVCOFrequencyStepSize = 115,

        LO_TuningSpeed = 116,

        /// <summary>
        /// LOSettings_ follows part of the LO_ layout, with Auto variants at 117–122 and plain ones
        /// at 123–131, where LOSettings_Index and LOSettings_NumberOfLOs have no Auto form.
        /// </summary>
        LOSettings_AutoLOExportEnabled = 117,

        LOSettings_AutoLOFrequency = 118,

        LOSettings_AutoLOInPower = 119,

        LOSettings_AutoLOOutPower = 120,

        LOSettings_AutoLOPLLFractionalMode = 121,

        LOSettings_AutoTuningSpeed = 122,

        LOSettings_Index = 123,

        LOSettings_LOExportEnabled = 124,

        LOSettings_LOFrequency = 125,

        LOSettings_LOInPower = 126,

        LOSettings_LOOutPower = 127,

        LOSettings_LOPLLFractionalMode = 128,

        LOSettings_LOSource = 129,

        LOSettings_NumberOfLOs = 130,

        LOSettings_TuningSpeed = 131,

        /// <summary>
        /// Mechanical and RF attenuation each pair an _Auto tag with a _Value tag at consecutive
        /// numbers (132 and 133, 136 and 137), with the noise-source supply tags between them.
        /// </summary>
        MechanicalAttenuation_Auto = 132,

        MechanicalAttenuation_Value = 133,

        NoiseSourcePowerSupplyChannel = 134,

        NoiseSourcePowerSupplySource = 135,

        RFAttenuation_Auto = 136,

        RFAttenuation_Value = 137,

        Start_Trigger_DigitalEdge_Edge = 138,

        Start_Trigger_DigitalEdge_Source = 139,

        Start_Trigger_ExportOutputTerminal = 140,

        Start_Trigger_Force = 141,

        Start_Trigger_ForceActionButton = 142,

        /// <summary>
        /// 143 is the highest value, so a new tag added at 144 leaves every existing number
        /// unchanged.
        /// </summary>
        Start_TriggerType = 143,
    }
}
