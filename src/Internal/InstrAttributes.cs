/*
 * Builds the full set of instrument-level attribute definitions for the RF signal analyzer, and
 * offers two lookups that pick specific attributes back out by tag. CreateInstrAttributes ties
 * each attribute to several things: an RFmx InstrMX property id, the single shared selector
 * dictionary, a display name, a tag string taken from InstrAttributeTag and a state checker. Value
 * attributes also get a default, units, a range and a formatter. Most settings come as an Auto
 * attribute followed by its value attribute, and the value attribute's state checker receives the
 * Auto tag string. A few attributes are created before the list because another attribute or an
 * action closure must hold the same instance, and the two lookup methods resolve fixed tag arrays
 * against a caller-supplied dictionary keyed by tag names.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.RFmx.InstrMX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary> This class contains information about attribute definitions and behavior for RFSigAn.
    /// </summary>
    internal static class InstrAttributes
    {
        /// <summary>
        /// Selector map handed to every attribute in CreateInstrAttributes that takes one,
        /// including the hand-built LOSourceAttribute. It holds one entry: "InstrSignal" mapped to
        /// 0. readonly fixes only the reference, not the contents. Adding or changing an entry
        /// through this public field would therefore reach all of those attributes at once, because
        /// each of them is given this one instance.
        /// </summary>
        public static readonly Dictionary<string, int> InstrSelectorString = new Dictionary<string, int> { { "InstrSignal", 0 } };

        /// <summary>
        /// Builds a new list on each call, and the list keeps the order written below. Tags come
        /// from InstrAttributeTag member ToString, so each tag string equals the enum member name;
        /// the two lookup helpers at the end of the class use that same conversion. Attributes that
        /// must be shared by reference are built first as locals and then placed in the list. As a
        /// result, the list holds the very object that a dependent attribute or action captured.
        /// </summary>
        public static IEnumerable<IDriverAttribute> CreateInstrAttributes()
        {
            // Used twice: CreateAutoInstrAttribute takes it as the enum for "Auto FFT Width", and
            // the "FFT Width" double casts it to int. Both attributes get an FFTWidthStateChecker,
            // and the value one is built with the Advanced_AutoFFTWidth tag. The width defaults to
            // default(double), which is 0.0, and is in Hertz. It is range-checked from 0.0 to
            // positive infinity and shown through FrequencyFormatter instead of a fixed decimal
            // count.
            const RFmxInstrMXPropertyId fftWidthId = RFmxInstrMXPropertyId.AdvAcqFFTWidth;
            // Drives the Auto and value Downconverter Center Frequency pair. Its value attribute
            // is one of the few doubles here with a nonzero default, 1.0E7, in Hertz. It has an
            // unbounded range from negative to positive infinity and is formatted by
            // FrequencyFormatter. Both attributes use DownconverterCenterFrequencyStateChecker,
            // and the value one carries the LO_AutoDownconverterCenterFrequency tag.
            const RFmxInstrMXPropertyId downconverterCenterFrequencyId = RFmxInstrMXPropertyId.LODownconverterCenterFrequency;
            // Drives Downconverter Frequency Offset and its Auto switch. The offset is in Hertz,
            // defaults to 0.0 and has range bounds of negative and positive infinity, so negative
            // offsets lie inside the range. The value checker is
            // DownconverterFrequencyOffsetStateChecker, built with the
            // LO_AutoDownconverterFrequencyOffset tag.
            const RFmxInstrMXPropertyId downconverterFrequencyOffsetId = RFmxInstrMXPropertyId.LODownconverterFrequencyOffset;
            // Bound to "Downconverter Gain", which is created with AttributeAccess.ReadOnly and a
            // ReadOnlyStateChecker and has no Auto companion. It still carries
            // UpdateBehavior.RequiresCommit, a 0.0 default, decibel units, an unbounded range and
            // two-digit decimal formatting, like the writable decibel doubles.
            const RFmxInstrMXPropertyId downconverterGainId = RFmxInstrMXPropertyId.LODownconverterGain;
            // Shared by Auto IF Filter Bandwidth and IF Filter Bandwidth. The bandwidth defaults
            // to 0.0 Hertz, and its range checker's lower bound is also 0.0. So the default sits
            // exactly on the lower bound, while the upper bound is positive infinity.
            const RFmxInstrMXPropertyId ifFilterBandwidthId = RFmxInstrMXPropertyId.IFFilterBandwidth;
            // Bound to the IF Output Power Level Offset pair under the Advanced tags. The offset
            // is in decibels, defaults to 0.0, is unbounded in both directions and is shown with
            // two decimal digits. The value checker is IFOutputPowerLevelOffsetStateChecker,
            // carrying the Advanced_AutoIFOutputPowerLevelOffset tag.
            const RFmxInstrMXPropertyId ifoutputPowerLevelOffsetId = RFmxInstrMXPropertyId.AdvAcqIFOutputPowerLevelOffset;
            // Feeds the LO Leakage Avoidance Enabled enum and its Auto switch. Unlike the other
            // on/off enums here, its values are labelled "False" and "True" rather than "Disabled"
            // and "Enabled". They are keyed 0L and 1L, with 0L as the default.
            const RFmxInstrMXPropertyId loLeakageAvoidanceEnabledId = RFmxInstrMXPropertyId.LoAutoLOLeakageAvoidanceEnabled;
            // Feeds the LO Injection Side enum and its Auto switch. The two choices are 0L "High
            // Side" and 1L "Low Side", and 0L is the default.
            const RFmxInstrMXPropertyId loinjectionSideId = RFmxInstrMXPropertyId.LoAutoLOInjectionSide;
            // Property id for the LO Frequency pair tagged LO_AutoLOFrequency and LO_LOFrequency.
            // The value is in Hertz with a 0.0 default, infinite range bounds and
            // FrequencyFormatter. Both attributes use LOFrequencyStateChecker, and the value one
            // is built with the Auto tag.
            const RFmxInstrMXPropertyId loofsetId = RFmxInstrMXPropertyId.LoAutoLOFrequency;
            // Feeds LO PLL Fractional Mode and its Auto switch. The enum offers 0L "Disabled" and
            // 1L "Enabled" and defaults to 1L. Only OSP Delay Enabled and Digitizer Dither Enabled
            // share that Enabled default among the on/off enums in this list.
            const RFmxInstrMXPropertyId loPLLFractionalModeId = RFmxInstrMXPropertyId.LoAutoLOPLLFractionalMode;
            // Used only by the "RF Attenuation" double: decibels, default 0.0, unbounded range,
            // two decimals. Its Auto switch is not a CreateAutoInstrAttribute on this id. Instead
            // it is a CreateBooleanEnumAttribute on the separate AdvAcqRFAttenuationAuto id with a
            // parameterless RFAttenuationStateChecker. The value's RFAttenuationStateChecker is
            // built with the RFAttenuation_Auto tag.
            const RFmxInstrMXPropertyId rfattenuationId = RFmxInstrMXPropertyId.AdvAcqRFAttenuation;
            // Shared by the RF Attenuation Step Size pair. The step size is in decibels, defaults
            // to 0.0, has infinite range bounds and shows two decimal digits. Its checker is
            // RFAttenuationStepSizeStateChecker with the Advanced_AutoRFAttenuationStepSize tag.
            const RFmxInstrMXPropertyId rfattenuationStepSizeId = RFmxInstrMXPropertyId.AdvAcqRFAttenuationStepSize;
            // Shared by the RF Highpass Filter Frequency pair. Its range checker is given
            // double.MinValue and double.MaxValue rather than the infinities that most other
            // frequency doubles here pass. The default is 0.0 Hertz, formatted by
            // FrequencyFormatter, and the value checker carries the
            // Advanced_AutoRFHighPassFilterFrequency tag.
            const RFmxInstrMXPropertyId rfhighPassFilterFrequencyId = RFmxInstrMXPropertyId.AdvAcqRFHighPassFilterFrequency;
            // Used only by the "Mechanical Attenuation" double, which is built the same way as RF
            // Attenuation: decibels, default 0.0, unbounded, two decimals. Its switch is a boolean
            // enum attribute on AdvAcqMechanicalAttenuationAuto with a parameterless
            // MechAttenuationStateChecker. The value checker is built with the
            // MechanicalAttenuation_Auto tag.
            const RFmxInstrMXPropertyId mechattenuationId = RFmxInstrMXPropertyId.AdvAcqMechanicalAttenuation;
            // Shared by Auto Frequency Settling and Frequency Settling. The value defaults to 0.1,
            // declares Units.None, is bounded by double.MinValue and double.MaxValue, and shows
            // two decimals. The unit choices appear instead as the labels of the Frequency
            // Settling Units enum.
            const RFmxInstrMXPropertyId frequencySettlingId = RFmxInstrMXPropertyId.AdvAcqFrequencySettling;
            // Shared by the Frequency Settling Units pair. Its enum maps 0L to "PPM", 1L to
            // "Seconds After Lock" and 2L to "Seconds After I/O", with 0L as the default. All four
            // settling attributes use FrequencySettlingStateChecker, and the two value checkers
            // carry different Auto tags.
            const RFmxInstrMXPropertyId frequencySettlingUnitsId = RFmxInstrMXPropertyId.AdvAcqFrequencySettlingUnits;
            // Shared by the OSP Delay Enabled pair, both using OSPDelayStateChecker. The enum maps
            // 0L to "Disabled" and 1L to "Enabled" and defaults to 1L.
            const RFmxInstrMXPropertyId ospDelayEnabledId = RFmxInstrMXPropertyId.AdvAcqOSPDelayEnabled;
            // Shared by the Phase Offset pair. Its Auto switch uses a plain DefaultStateChecker.
            // The value uses AutoAttributeStateChecker with the Advanced_AutoPhaseOffset tag and
            // false, rather than a dedicated checker class. The offset is in degrees,
            // range-checked from -180 to 180, defaults to 0.0 and shows two decimals.
            const RFmxInstrMXPropertyId phaseoffsetId = RFmxInstrMXPropertyId.AdvAcqPhaseOffset;
            // Shared by the Temperature Read Interval pair. The interval defaults to 30.0 in
            // Units.Seconds, has a lower range bound of 0 and an upper bound of double.MaxValue,
            // and is displayed with SecondsFormatter.
            const RFmxInstrMXPropertyId temperatureReadingIntervalId = RFmxInstrMXPropertyId.AdvAcqTemperatureReadInterval;


            // Calibration Panel     
            var deembeddingCalibrationPlane = InstrAttributeFactory.CreateDeembeddingCalibrationPlaneAttribute();
            // The plane attribute created just above is passed into both this enabled attribute
            // and the attenuation-type attribute. The same instance is later put in the returned
            // list, so all three refer to one object. Creating a second plane attribute for the
            // list would break that sharing.
            var deembeddingEnabled = InstrAttributeFactory.CreateDeembeddingEnabledAttribute(deembeddingCalibrationPlane);
            // Receives its own new SelectedPortQueryStrategy instance. The status attribute on the
            // next line gets a separate one, so the two do not share a strategy object.
            var deembeddingActive = InstrAttributeFactory.CreateDeembeddingActiveTableNameAttribute(new SelectedPortQueryStrategy());
            // The error-state tag array at the end of the class names DeembeddingStatus,
            // DeembeddingActiveTableName, DeembeddingCalibrationPlane, DeembeddingEnabled and
            // DeembeddingApplied. It does not name an attenuation-type tag.
            var deembeddingStatus = InstrAttributeFactory.CreateDeembeddingStatusAttribute(new SelectedPortQueryStrategy());
            // Built with no arguments, unlike its neighbours, which take the plane attribute or a
            // port query strategy.
            var deembeddingApplied = InstrAttributeFactory.CreateDeembeddingAppliedAttribute();
            // Second consumer of the shared plane instance. All six calibration locals are
            // appended to the list together, in declaration order, directly after the
            // self-calibration attributes and before the load-S2P action.
            var deembeddingAttenuationType = InstrAttributeFactory.CreateDeembeddingAttenuationTypeAttribute(deembeddingCalibrationPlane);

            // Built before the list for two reasons: StartTriggerTypeAttribute takes it as a
            // constructor argument, and the same instance is then appended right after that
            // attribute. Its state checker is keyed on the Start_TriggerType tag with DigitalEdge
            // as the only listed type, the same pairing the Edge attribute uses. Allowed values
            // come from Constants.DigitalEdgeSourceValuesDictionary with "PXI_Trig0" as the
            // default. The string-keyed terminal maps written inline further down default to
            // string.Empty instead.
            IRFmxAttribute triggerSourceProperty =
                    InstrAttributeFactory.CreateEnumAttribute<string>(AttributeAccess.ReadWrite,
                        UpdateBehavior.RequiresCommit,
                        (int)RFmxInstrMXPropertyId.TriggerDigEdgeSource,
                        InstrSelectorString,
                        true,
                        "Source",
                        (InstrAttributeTag.Start_Trigger_DigitalEdge_Source).ToString(),
                        new TriggerTypeStateChecker((InstrAttributeTag.Start_TriggerType).ToString(), new[] { RFmxTriggerType.DigitalEdge }),
                        Constants.DigitalEdgeSourceValuesDictionary,
                        "PXI_Trig0",
                        true);

            // Held in a local because it is used twice. It is appended to the list directly before
            // the Force Start Trigger action, and it is captured by CreateForceStartTriggerAction,
            // whose closure marks this exact instance dirty. A separately created force attribute
            // in the list would not be the one the action marks.
            IRFmxAttribute triggerForceProperty = InstrAttributeFactory.CreateForceStartTriggerAttribute();

            // Advance-trigger counterpart of the start-trigger source, with the same selector, the
            // same shared Constants dictionary, default "PXI_Trig0" and the same trailing flags.
            // It differs in three ways: it is bound to AdvanceTriggerDigEdgeSource, tagged
            // Advance_Trigger_DigitalEdge_Source, and gated by a checker keyed on
            // Advance_TriggerType. AdvanceTriggerTypeAttribute receives this instance, which is
            // appended right after that attribute. No Edge attribute is built here for the advance
            // trigger.
            IRFmxAttribute triggerSourceProperty1 =
                    InstrAttributeFactory.CreateEnumAttribute<string>(AttributeAccess.ReadWrite,
                        UpdateBehavior.RequiresCommit,
                        (int)RFmxInstrMXPropertyId.AdvanceTriggerDigEdgeSource,
                        InstrSelectorString,
                        true,
                        "Source",
                        (InstrAttributeTag.Advance_Trigger_DigitalEdge_Source).ToString(),
                        new TriggerTypeStateChecker((InstrAttributeTag.Advance_TriggerType).ToString(), new[] { RFmxTriggerType.DigitalEdge }),
                        Constants.DigitalEdgeSourceValuesDictionary,
                        "PXI_Trig0",
                        true);

            // Shared the same way as the start-trigger force attribute. It is appended to the list
            // and also captured by CreateForceAdvanceTriggerAction for the Force Advance Trigger
            // action.
            IRFmxAttribute triggerForceProperty1 = InstrAttributeFactory.CreateForceAdvanceTriggerAttribute();

            // Created early so it can be passed to CreateLOSourceSpecificationAttribute and then
            // placed in the list directly after that attribute. At that call it is cast to
            // IEnumAttribute<string>. That explicit cast throws InvalidCastException during
            // CreateInstrAttributes if the factory's result does not implement the interface.
            IRFmxAttribute loSourceProperty = InstrAttributeFactory.CreateCommonLOSourceAttribute();

            // Auto/value pairs follow one pattern. CreateAutoInstrAttribute takes the property id
            // as the enum, the value twin casts the same id to int, and the value's state checker
            // is built with the Auto tag string, so renaming an Auto tag means editing both
            // places. The eight inline string-keyed terminal maps share the same 16 entries, and
            // their default string.Empty is labelled "Do not export signal". LOSourceAttribute is
            // constructed directly with new instead of through the factory.
            return new List<IDriverAttribute>
            {
                InstrAttributeFactory.CreateFrequencyReferenceSourceAttribute(),
                InstrAttributeFactory.CreateFrequencyReferenceFrequencyAttribute(),

                InstrAttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqRFAttenuationAuto,
                    InstrSelectorString,
                    true,
                    "Auto RF Attenuation",
                    (InstrAttributeTag.RFAttenuation_Auto).ToString(),
                    new RFAttenuationStateChecker(),
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    (int)rfattenuationId,
                    InstrSelectorString,
                    true,
                    "RF Attenuation",
                    (InstrAttributeTag.RFAttenuation_Value).ToString(),
                    new RFAttenuationStateChecker((InstrAttributeTag.RFAttenuation_Auto).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Decibels),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.Decimal),

                InstrAttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqMechanicalAttenuationAuto,
                    InstrSelectorString,
                    true,
                    "Auto Mechanical Attenuation",
                    (InstrAttributeTag.MechanicalAttenuation_Auto).ToString(),
                    new MechAttenuationStateChecker(),
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    (int)mechattenuationId,
                    InstrSelectorString,
                    true,
                    "Mechanical Attenuation",
                    (InstrAttributeTag.MechanicalAttenuation_Value).ToString(),
                    new MechAttenuationStateChecker((InstrAttributeTag.MechanicalAttenuation_Auto).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Decibels),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.Decimal),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO Export Enabled",
                    (InstrAttributeTag.LO_AutoLOExportEnabled).ToString(),
                    new LOExportEnabledStateChecker(),
                    RFmxInstrMXPropertyId.LOLOExportEnabled,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LOLOExportEnabled,
                    InstrSelectorString,
                    true,
                    "LO Export Enabled",
                    (InstrAttributeTag.LO_LOExportEnabled).ToString(),
                    new LOExportEnabledStateChecker((InstrAttributeTag.LO_AutoLOExportEnabled).ToString()),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    0L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO2 Export Enabled",
                    (InstrAttributeTag.LO_AutoLO2ExportEnabled).ToString(),
                    new LO2ExportEnabledStateChecker(),
                    RFmxInstrMXPropertyId.LO2LOExportEnabled,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LO2LOExportEnabled,
                    InstrSelectorString,
                    true,
                    "LO2 Export Enabled",
                    (InstrAttributeTag.LO_LO2ExportEnabled).ToString(),
                    new LO2ExportEnabledStateChecker((InstrAttributeTag.LO_AutoLO2ExportEnabled).ToString()),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    0L,
                    false), 

                InstrAttributeFactory.CreateExportedTerminalAttribute(),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.ExportingTriggerExportOutputTerminal,
                    InstrSelectorString,
                    true,
                    "Trigger Export Output Terminal",
                    (InstrAttributeTag.ExportingSignals_TriggerExportOutputTerminal).ToString(),
                    new DefaultStateChecker(),
                    new Dictionary<string, string>
                    {
                        { string.Empty, "Do not export signal" }, { "ClkOut", "ClkOut" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" },
                        { "PFI0", "PFI0" }, { "PFI1", "PFI1" }, { "PXI_Trig0", "PXI_Trig0" }, { "PXI_Trig1", "PXI_Trig1" },
                        { "PXI_Trig2", "PXI_Trig2" }, { "PXI_Trig3", "PXI_Trig3" }, { "PXI_Trig4", "PXI_Trig4" }, { "PXI_Trig5", "PXI_Trig5" },
                        { "PXI_Trig6", "PXI_Trig6" }, { "PXI_Trig7", "PXI_Trig7" }, { "PXI_STAR", "PXI_STAR" }, { "PXIe_DStarC", "PXIe_DStarC" }
                    },
                    string.Empty,
                    false),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqPreampEnabled,
                    InstrSelectorString,
                    true,
                    "Preamp Enabled",
                    (InstrAttributeTag.Advanced_PreampEnabled).ToString(),
                    new PreampEnabledStateChecker(),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" }, { 3L, "Automatic" } },
                    0L,
                    false),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Channel Coupling",
                    (InstrAttributeTag.Advanced_AutoChannelCoupling).ToString(),
                    new ChannelCouplingStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqChannelCoupling,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqChannelCoupling,
                    InstrSelectorString,
                    true,
                    "Channel Coupling",
                    (InstrAttributeTag.Advanced_ChannelCoupling).ToString(),
                    new ChannelCouplingStateChecker((InstrAttributeTag.Advanced_AutoChannelCoupling).ToString()),
                    new Dictionary<long, string> { { 0L, "AC Coupled" }, { 1L, "DC Coupled" } },
                    0L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Tuning Speed",
                    (InstrAttributeTag.LO_AutoTuningSpeed).ToString(),
                    new TuningSpeedStateChecker(),
                    RFmxInstrMXPropertyId.LOTuningSpeed,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LOTuningSpeed,
                    InstrSelectorString,
                    true,
                    "Tuning Speed",
                    (InstrAttributeTag.LO_TuningSpeed).ToString(),
                    new TuningSpeedStateChecker((InstrAttributeTag.LO_AutoTuningSpeed).ToString()),
                    new Dictionary<long, string> { { 0L, "Normal" }, { 1L, "Medium" }, { 2L, "Fast" } },
                    0L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Downconverter Preselector Enabled",
                    (InstrAttributeTag.Advanced_AutoDownconverterPreselectorEnabled).ToString(),
                    new PreselectorEnabledStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqPreselectorEnabled,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqPreselectorEnabled,
                    InstrSelectorString,
                    true,
                    "Downconverter Preselector Enabled",
                    (InstrAttributeTag.Advanced_DownconverterPreselectorEnabled).ToString(),
                    new PreselectorEnabledStateChecker((InstrAttributeTag.Advanced_AutoDownconverterPreselectorEnabled).ToString()),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    0L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Mixer Level",
                    (InstrAttributeTag.Advanced_AutoMixerLevel).ToString(),
                    new MixerLevelStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqMixerLevel,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqMixerLevel,
                    InstrSelectorString,
                    true,
                    "Mixer Level",
                    (InstrAttributeTag.Advanced_MixerLevel).ToString(),
                    new MixerLevelStateChecker((InstrAttributeTag.Advanced_AutoMixerLevel).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.DecibelMilliwatts),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.Decimal),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Mixer Level Offset",
                    (InstrAttributeTag.Advanced_AutoMixerLevelOffset).ToString(),
                    new MixerLevelOffsetStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqMixerLevelOffset,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqMixerLevelOffset,
                    InstrSelectorString,
                    true,
                    "Mixer Level Offset",
                    (InstrAttributeTag.Advanced_MixerLevelOffset).ToString(),
                    new MixerLevelOffsetStateChecker((InstrAttributeTag.Advanced_AutoMixerLevelOffset).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Decibels),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.Decimal),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Downconverter Center Frequency",
                    (InstrAttributeTag.LO_AutoDownconverterCenterFrequency).ToString(),
                    new DownconverterCenterFrequencyStateChecker(),
                    downconverterCenterFrequencyId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)downconverterCenterFrequencyId,
                    InstrSelectorString,
                    true,
                    "Downconverter Center Frequency",
                    (InstrAttributeTag.LO_DownconverterCenterFrequency).ToString(),
                    new DownconverterCenterFrequencyStateChecker((InstrAttributeTag.LO_AutoDownconverterCenterFrequency).ToString()),
                    1.0E7,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new FrequencyFormatter()), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Downconverter Frequency Offset",
                    (InstrAttributeTag.LO_AutoDownconverterFrequencyOffset).ToString(),
                    new DownconverterFrequencyOffsetStateChecker(),
                    downconverterFrequencyOffsetId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)downconverterFrequencyOffsetId,
                    InstrSelectorString,
                    true,
                    "Downconverter Frequency Offset",
                    (InstrAttributeTag.LO_DownconverterFrequencyOffset).ToString(),
                    new DownconverterFrequencyOffsetStateChecker((InstrAttributeTag.LO_AutoDownconverterFrequencyOffset).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new FrequencyFormatter()), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO Leakage Avoidance Enabled",
                    (InstrAttributeTag.LO_AutoLOLeakageAvoidanceEnabled).ToString(),
                    new LOLeakageAvoidanceEnabledStateChecker(),
                    loLeakageAvoidanceEnabledId,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)loLeakageAvoidanceEnabledId,
                    InstrSelectorString,
                    true,
                    "LO Leakage Avoidance Enabled",
                    (InstrAttributeTag.LO_LOLeakageAvoidanceEnabled).ToString(),
                    new LOLeakageAvoidanceEnabledStateChecker((InstrAttributeTag.LO_AutoLOLeakageAvoidanceEnabled).ToString()),
                    new Dictionary<long, string> { { 0L, "False" }, { 1L, "True" } },
                    0L,
                    false),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto RF Attenuation Step Size",
                    (InstrAttributeTag.Advanced_AutoRFAttenuationStepSize).ToString(),
                    new RFAttenuationStepSizeStateChecker(),
                    rfattenuationStepSizeId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)rfattenuationStepSizeId,
                    InstrSelectorString,
                    true,
                    "RF Attenuation Step Size",
                    (InstrAttributeTag.Advanced_RFAttenuationStepSize).ToString(),
                    new RFAttenuationStepSizeStateChecker((InstrAttributeTag.Advanced_AutoRFAttenuationStepSize).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Decibels),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.Decimal),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto OSP Delay Enabled",
                    (InstrAttributeTag.Advanced_AutoOSPDelayEnabled).ToString(),
                    new OSPDelayStateChecker(),
                    ospDelayEnabledId,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)ospDelayEnabledId,
                    InstrSelectorString,
                    true,
                    "OSP Delay Enabled",
                    (InstrAttributeTag.Advanced_OSPDelayEnabled).ToString(),
                    new OSPDelayStateChecker((InstrAttributeTag.Advanced_AutoOSPDelayEnabled).ToString()),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    1L,
                    false),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Phase Offset",
                    (InstrAttributeTag.Advanced_AutoPhaseOffset).ToString(),
                    new DefaultStateChecker(),
                    phaseoffsetId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)phaseoffsetId,
                    InstrSelectorString,
                    true,
                    "Phase Offset",
                    (InstrAttributeTag.Advanced_PhaseOffset).ToString(),
                    new AutoAttributeStateChecker((InstrAttributeTag.Advanced_AutoPhaseOffset).ToString(),false),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Degrees),
                    new DefaultDoubleRangeChecker(-180, 180),
                    2,
                    DoubleFormattingMode.Decimal),

                InstrAttributeFactory.CreateLOSourceSpecificationAttribute((IEnumAttribute<string>)loSourceProperty),

                loSourceProperty,
                
                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto FFT Width",
                    (InstrAttributeTag.Advanced_AutoFFTWidth).ToString(),
                    new FFTWidthStateChecker(),
                    fftWidthId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)fftWidthId,
                    InstrSelectorString,
                    true,
                    "FFT Width",
                    (InstrAttributeTag.Advanced_FFTWidth).ToString(),
                    new FFTWidthStateChecker((InstrAttributeTag.Advanced_AutoFFTWidth).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(0.0, double.PositiveInfinity),
                    new FrequencyFormatter()),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Cleaner Spectrum",
                    (InstrAttributeTag.Advanced_AutoCleanerSpectrum).ToString(),
                    new CleanerSpectrumStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqCleanerSpectrum,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqCleanerSpectrum,
                    InstrSelectorString,
                    true,
                    "Cleaner Spectrum",
                    (InstrAttributeTag.Advanced_CleanerSpectrum).ToString(),
                    new CleanerSpectrumStateChecker((InstrAttributeTag.Advanced_AutoCleanerSpectrum).ToString()),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    0L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto IF Output Power Level Offset",
                    (InstrAttributeTag.Advanced_AutoIFOutputPowerLevelOffset).ToString(),
                    new IFOutputPowerLevelOffsetStateChecker(),
                    ifoutputPowerLevelOffsetId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)ifoutputPowerLevelOffsetId,
                    InstrSelectorString,
                    true,
                    "IF Output Power Level Offset",
                    (InstrAttributeTag.Advanced_IFOutputPowerLevelOffset).ToString(),
                    new IFOutputPowerLevelOffsetStateChecker((InstrAttributeTag.Advanced_AutoIFOutputPowerLevelOffset).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Decibels),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.Decimal), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Digitizer Dither Enabled",
                    (InstrAttributeTag.Advanced_AutoDigitizerDitherEnabled).ToString(),
                    new DefaultStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqDigitizerDitherEnabled,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqDigitizerDitherEnabled,
                    InstrSelectorString,
                    true,
                    "Digitizer Dither Enabled",
                    (InstrAttributeTag.Advanced_DigitizerDitherEnabled).ToString(),
                    new AutoAttributeStateChecker((InstrAttributeTag.Advanced_AutoDigitizerDitherEnabled).ToString(), false),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    1L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto IF Filter Bandwidth",
                    (InstrAttributeTag.Advanced_AutoIFFilterBandwidth).ToString(),
                    new IFFilterBandwidthStateChecker(),
                    ifFilterBandwidthId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)ifFilterBandwidthId,
                    InstrSelectorString,
                    true,
                    "IF Filter Bandwidth",
                    (InstrAttributeTag.Advanced_IFFilterBandwidth).ToString(),
                    new IFFilterBandwidthStateChecker((InstrAttributeTag.Advanced_AutoIFFilterBandwidth).ToString()),
                    0.0,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(0.0, double.PositiveInfinity),
                    new FrequencyFormatter()),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO Injection Side",
                    (InstrAttributeTag.LO_AutoLOInjectionSide).ToString(),
                    new LOInjectionSideStateChecker(),
                    loinjectionSideId,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)loinjectionSideId,
                    InstrSelectorString,
                    true,
                    "LO Injection Side",
                    (InstrAttributeTag.LO_LOInjectionSide).ToString(),
                    new LOInjectionSideStateChecker((InstrAttributeTag.LO_AutoLOInjectionSide).ToString()),
                    new Dictionary<long, string> { { 0L, "High Side" }, { 1L, "Low Side" } },
                    0L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO Frequency Step Size",
                    (InstrAttributeTag.LO_AutoLOFrequencyStepSize).ToString(),
                    new LOFrequencyStepSizeStateChecker(),
                    RFmxInstrMXPropertyId.LOLOFrequencyStepSize,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LOLOFrequencyStepSize,
                    InstrSelectorString,
                    true,
                    "LO Frequency Step Size",
                    (InstrAttributeTag.LO_LOFrequencyStepSize).ToString(),
                    new LOFrequencyStepSizeStateChecker((InstrAttributeTag.LO_AutoLOFrequencyStepSize).ToString()),
                    0.0,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(0.0, double.PositiveInfinity),
                    new FrequencyFormatter()),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO VCO Frequency Step Size",
                    (InstrAttributeTag.LO_AutoLOVCOFrequencyStepSize).ToString(),
                    new LOVCOFrequencyStepSizeStateChecker(),
                    RFmxInstrMXPropertyId.LOLOVCOFrequencyStepSize,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LOLOVCOFrequencyStepSize,
                    InstrSelectorString,
                    true,
                    "LO VCO Frequency Step Size",
                    (InstrAttributeTag.LO_LOVCOFrequencyStepSize).ToString(),
                    new LOVCOFrequencyStepSizeStateChecker((InstrAttributeTag.LO_AutoLOVCOFrequencyStepSize).ToString()),
                    1000000.0,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(0.0, double.PositiveInfinity),
                    new FrequencyFormatter()),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LoAutomaticSGSASharedLOEnabled,
                    InstrSelectorString,
                    true,
                    "Automatic SG SA Shared LO",
                    (InstrAttributeTag.AutomaticSGSASharedLO).ToString(),
                    new AutomaticSGSASharedLOStateChecker(),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    0L,
                    false),

                new LOSourceAttribute(
                    InstrSelectorString,
                    (InstrAttributeTag.LO_LOSource).ToString(),
                    new LOSourceStateChecker()),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO Frequency",
                    (InstrAttributeTag.LO_AutoLOFrequency).ToString(),
                    new LOFrequencyStateChecker(),
                    loofsetId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)loofsetId,
                    InstrSelectorString,
                    true,
                    "LO Frequency",
                    (InstrAttributeTag.LO_LOFrequency).ToString(),
                    new LOFrequencyStateChecker((InstrAttributeTag.LO_AutoLOFrequency).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new FrequencyFormatter()),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Frequency Settling Units",
                    (InstrAttributeTag.Advanced_AutoFrequencySettlingUnits).ToString(),
                    new FrequencySettlingStateChecker(),
                    frequencySettlingUnitsId,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)frequencySettlingUnitsId,
                    InstrSelectorString,
                    true,
                    "Frequency Settling Units",
                    (InstrAttributeTag.Advanced_FrequencySettlingUnits).ToString(),
                    new FrequencySettlingStateChecker((InstrAttributeTag.Advanced_AutoFrequencySettlingUnits).ToString()),
                    new Dictionary<long, string> { { 0L, "PPM" }, { 1L, "Seconds After Lock" }, { 2L, "Seconds After I/O" } },
                    0L,
                    false),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Frequency Settling",
                    (InstrAttributeTag.Advanced_AutoFrequencySettling).ToString(),
                    new FrequencySettlingStateChecker(),
                    frequencySettlingId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)frequencySettlingId,
                    InstrSelectorString,
                    true,
                    "Frequency Settling",
                    (InstrAttributeTag.Advanced_FrequencySettling).ToString(),
                    new FrequencySettlingStateChecker((InstrAttributeTag.Advanced_AutoFrequencySettling).ToString()),
                    0.1,
                    new DefaultMetricUnitsChecker(Units.None),
                    new DefaultDoubleRangeChecker(double.MinValue, double.MaxValue),
                    2,
                    DoubleFormattingMode.Decimal), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Amplitude Settling",
                    (InstrAttributeTag.Advanced_AutoAmplitudeSettling).ToString(),
                    new AmplitudeSettlingStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqAmplitudeSettlingTime,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqAmplitudeSettlingTime,
                    InstrSelectorString,
                    true,
                    "Amplitude Settling",
                    (InstrAttributeTag.Advanced_AmplitudeSettling).ToString(),
                    new AmplitudeSettlingStateChecker((InstrAttributeTag.Advanced_AutoAmplitudeSettling).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Decibels),
                    new DefaultDoubleRangeChecker(double.MinValue, double.MaxValue),
                    2,
                    DoubleFormattingMode.Decimal), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Subspan Overlap",
                    (InstrAttributeTag.Advanced_AutoSubspanOverlap).ToString(),
                    new SubspanOverlapStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqSubspanOverlap,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqSubspanOverlap,
                    InstrSelectorString,
                    true,
                    "Subspan Overlap",
                    (InstrAttributeTag.Advanced_SubspanOverlap).ToString(),
                    new SubspanOverlapStateChecker((InstrAttributeTag.Advanced_AutoSubspanOverlap).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Linear),
                    new DefaultDoubleRangeChecker(double.MinValue, double.MaxValue),
                    new PercentageFormatter()), 

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.RequiresCommit,
                    (int)downconverterGainId,
                    InstrSelectorString, 
                    true,
                    "Downconverter Gain",
                    (InstrAttributeTag.Advanced_DownconverterGain).ToString(),
                    new ReadOnlyStateChecker(),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Decibels),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.Decimal),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Resource Name",
                    (InstrAttributeTag.Advanced_AutoSMUResourceName).ToString(),
                    new DefaultStateChecker(),
                    RFmxInstrMXPropertyId.LOSMUResourceName,
                    true),

                InstrAttributeFactory.CreateSMUResourceNameAttribute(),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Channel",
                    (InstrAttributeTag.Advanced_AutoSMUChannel).ToString(),
                    new DefaultStateChecker(),
                    RFmxInstrMXPropertyId.LOSMUChannel,
                    true),

                InstrAttributeFactory.CreateSMUChannelAttribute(),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Common Mode Level",
                    (InstrAttributeTag.Advanced_AutoCommonModeLevel).ToString(),
                    new CommonModeLevelStateChecker(),
                    RFmxInstrMXPropertyId.LOCommonModeLevel,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LOCommonModeLevel,
                    InstrSelectorString,
                    true,
                    "Common Mode Level",
                    (InstrAttributeTag.Advanced_CommonModeLevel).ToString(),
                    new CommonModeLevelStateChecker((InstrAttributeTag.Advanced_AutoCommonModeLevel).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Volts),
                    new DefaultDoubleRangeChecker(double.MinValue, double.MaxValue),
                    new SINotationWithFixedDigitsFormatter()),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqOptimizePathForSignalBandwidth,
                    InstrSelectorString,
                    true,
                    "Optimize Path For Signal Bandwidth",
                    (InstrAttributeTag.Advanced_OptimizePathForSignalBandwidth).ToString(),
                    new OptimizePathForSignalBandwidthStateChecker(),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" }, { 2L, "Automatic" } },
                    2L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Input Isolation Enabled",
                    (InstrAttributeTag.Advanced_AutoInputIsolationEnabled).ToString(),
                    new DefaultStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqInputIsolationEnabled,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqInputIsolationEnabled,
                    InstrSelectorString,
                    true,
                    "Input Isolation Enabled",
                    (InstrAttributeTag.Advanced_InputIsolationEnabled).ToString(),
                    new AutoAttributeStateChecker((InstrAttributeTag.Advanced_AutoInputIsolationEnabled).ToString(),false),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    0L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Thermal Correction Headroom Range",
                    (InstrAttributeTag.Advanced_AutoThermalCorrectionHeadroomRange).ToString(),
                    new ThermalCorrectionHeadroomRangeStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqThermalCorrectionHeadroomRange,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqThermalCorrectionHeadroomRange,
                    InstrSelectorString,
                    true,
                    "Thermal Correction Headroom Range",
                    (InstrAttributeTag.Advanced_ThermalCorrectionHeadroomRange).ToString(),
                    new ThermalCorrectionHeadroomRangeStateChecker((InstrAttributeTag.Advanced_AutoThermalCorrectionHeadroomRange).ToString()),
                    5.0,
                    new DefaultMetricUnitsChecker(Units.DegreeCelsius),
                    new DefaultDoubleRangeChecker(double.MinValue, double.MaxValue),
                    2,
                    DoubleFormattingMode.Decimal),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Validity Check",
                    (InstrAttributeTag.Advanced_SelfCalibration_AutoSelfCalValidityCheck).ToString(),
                    new DefaultStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqSelfCalValidityCheck,
                    true),

                InstrAttributeFactory.CreateSelfCalValidityCheckAttribute(),
                
                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Time Interval",
                    (InstrAttributeTag.Advanced_SelfCalibration_AutoSelfCalValidityCheckTimeInterval).ToString(),
                    new DefaultStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqSelfCalValidityCheckTimeInterval,
                    true),

                InstrAttributeFactory.CreateSelfCalValidityCheckTimeIntervalAttribute(),

                // Calibration Panel
                deembeddingCalibrationPlane,
                deembeddingEnabled,
                deembeddingActive,
                deembeddingStatus,
                deembeddingApplied,
                deembeddingAttenuationType,

                InstrAttributeFactory.CreateDeembeddingLoadS2PFileActionAttribute(),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO In Power",
                    (InstrAttributeTag.LO_AutoLOInPower).ToString(),
                    new LOInPowerStateChecker(),
                    RFmxInstrMXPropertyId.LOLOInPower,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LOLOInPower,
                    InstrSelectorString,
                    true,
                    "LO In Power",
                    (InstrAttributeTag.LO_LOInPower).ToString(),
                    new LOInPowerStateChecker((InstrAttributeTag.LO_AutoLOInPower).ToString()), 
                    default(double),
                    new DefaultMetricUnitsChecker(Units.DecibelMilliwatts),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new LogUnitsFormatter()), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO Out Power",
                    (InstrAttributeTag.LO_AutoLOOutPower).ToString(),
                    new LOOutPowerStateChecker(),
                    RFmxInstrMXPropertyId.LOLOOutPower,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.LOLOOutPower,
                    InstrSelectorString,
                    true,
                    "LO Out Power",
                    (InstrAttributeTag.LO_LOOutPower).ToString(),
                    new LOOutPowerStateChecker((InstrAttributeTag.LO_AutoLOOutPower).ToString()), 
                    default(double),
                    new DefaultMetricUnitsChecker(Units.DecibelMilliwatts),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new LogUnitsFormatter()),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto LO PLL Fractional Mode",
                    (InstrAttributeTag.LO_AutoLOPLLFractionalMode).ToString(),
                    new LOPLLFractionalModeStateChecker(),
                    loPLLFractionalModeId,
                    true),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)loPLLFractionalModeId,
                    InstrSelectorString,
                    true,
                    "LO PLL Fractional Mode",
                    (InstrAttributeTag.LO_LOPLLFractionalMode).ToString(),
                    new LOPLLFractionalModeStateChecker((InstrAttributeTag.LO_AutoLOPLLFractionalMode).ToString()),
                    new Dictionary<long, string> { { 0L, "Disabled" }, { 1L, "Enabled" } },
                    1L,
                    false), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto RF Highpass Filter Frequency",
                    (InstrAttributeTag.Advanced_AutoRFHighPassFilterFrequency).ToString(),
                    new RFHighPassFilterFrequencyStateChecker(),
                    rfhighPassFilterFrequencyId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)rfhighPassFilterFrequencyId,
                    InstrSelectorString,
                    true,
                    "RF Highpass Filter Frequency",
                    (InstrAttributeTag.Advanced_RFHighPassFilterFrequency).ToString(),
                    new RFHighPassFilterFrequencyStateChecker((InstrAttributeTag.Advanced_AutoRFHighPassFilterFrequency).ToString()),
                    default(double),
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.MinValue, double.MaxValue),
                    new FrequencyFormatter()),

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Temperature Read Interval",
                    (InstrAttributeTag.Advanced_AutoTemperatureReadInterval).ToString(),
                    new TemperatureReadIntervalStateChecker(),
                    temperatureReadingIntervalId,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)temperatureReadingIntervalId,
                    InstrSelectorString,
                    true,
                    "Temperature Read Interval",
                    (InstrAttributeTag.Advanced_TemperatureReadInterval).ToString(),
                    new TemperatureReadIntervalStateChecker((InstrAttributeTag.Advanced_AutoTemperatureReadInterval).ToString()),
                    30.0,
                    new DefaultMetricUnitsChecker(Units.Seconds),
                    new DefaultDoubleRangeChecker(0, double.MaxValue),
                    new SecondsFormatter()), 

                InstrAttributeFactory.CreateAutoInstrAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    InstrSelectorString,
                    "Auto Thermal Correction Temperature Resolution",
                    (InstrAttributeTag.Advanced_AutoThermalCorrectionTemperatureResolution).ToString(),
                    new ThermalCorrectionTemperatureResolutionStateChecker(),
                    RFmxInstrMXPropertyId.AdvAcqThermalCorrectionTemperatureResolution,
                    true),

                InstrAttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvAcqThermalCorrectionTemperatureResolution,
                    InstrSelectorString,
                    true,
                    "Thermal Correction Temperature Resolution",
                    (InstrAttributeTag.Advanced_ThermalCorrectionTemperatureResolution).ToString(),
                    new ThermalCorrectionTemperatureResolutionStateChecker((InstrAttributeTag.Advanced_AutoThermalCorrectionTemperatureResolution).ToString()),
                    5.0,
                    new DefaultMetricUnitsChecker(Units.DegreeCelsius),
                    new DefaultDoubleRangeChecker(double.MinValue, double.MaxValue),
                    2,
                    DoubleFormattingMode.Decimal), 

                new StartTriggerTypeAttribute(triggerSourceProperty),

                triggerSourceProperty,

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.TriggerDigEdgeEdge,
                    InstrSelectorString,
                    true,
                    "Edge",
                    (InstrAttributeTag.Start_Trigger_DigitalEdge_Edge).ToString(),
                    new TriggerTypeStateChecker((InstrAttributeTag.Start_TriggerType).ToString(), new[] { RFmxTriggerType.DigitalEdge }),
                    new Dictionary<long, string> { { (long)RFmxInstrMXDigitalEdgeTriggerEdge.Rising, "Rising Edge" }, { (long)RFmxInstrMXDigitalEdgeTriggerEdge.Falling, "Falling Edge" } },
                    (long) RFmxInstrMXDigitalEdgeTriggerEdge.Rising,
                    false), 

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.TriggerExportingOutputTerminal,
                    InstrSelectorString,
                    true,
                    "Export Output Terminal",
                    (InstrAttributeTag.Start_Trigger_ExportOutputTerminal).ToString(),
                    new DefaultStateChecker(),
                    new Dictionary<string, string>
                    {
                        { string.Empty, "Do not export signal" }, { "ClkOut", "ClkOut" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" },
                        { "PFI0", "PFI0" }, { "PFI1", "PFI1" }, { "PXI_Trig0", "PXI_Trig0" }, { "PXI_Trig1", "PXI_Trig1" },
                        { "PXI_Trig2", "PXI_Trig2" }, { "PXI_Trig3", "PXI_Trig3" }, { "PXI_Trig4", "PXI_Trig4" }, { "PXI_Trig5", "PXI_Trig5" },
                        { "PXI_Trig6", "PXI_Trig6" }, { "PXI_Trig7", "PXI_Trig7" }, { "PXI_STAR", "PXI_STAR" }, { "PXIe_DStarC", "PXIe_DStarC" }
                    },
                    string.Empty,
                    false),

                triggerForceProperty,
                
                InstrAttributeFactory.CreateActionAttribute(
                    AttributeAccess.ReadWrite,
                    ActionBehavior.Immediate,
                    "Force Start Trigger",
                    (InstrAttributeTag.Start_Trigger_ForceActionButton).ToString(),
                    new ForceTriggerStateChecker((InstrAttributeTag.Start_TriggerType).ToString()),
                    CreateForceStartTriggerAction(triggerForceProperty)),

                new AdvanceTriggerTypeAttribute(triggerSourceProperty1),

                triggerSourceProperty1,

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.AdvanceTriggerExportingOutputTerminal,
                    InstrSelectorString,
                    true,
                    "Export Output Terminal",
                    (InstrAttributeTag.Advance_Trigger_ExportOutputTerminal).ToString(),
                    new DefaultStateChecker(),
                    new Dictionary<string, string>
                    {
                        { string.Empty, "Do not export signal" }, { "ClkOut", "ClkOut" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" },
                        { "PFI0", "PFI0" }, { "PFI1", "PFI1" }, { "PXI_Trig0", "PXI_Trig0" }, { "PXI_Trig1", "PXI_Trig1" },
                        { "PXI_Trig2", "PXI_Trig2" }, { "PXI_Trig3", "PXI_Trig3" }, { "PXI_Trig4", "PXI_Trig4" }, { "PXI_Trig5", "PXI_Trig5" },
                        { "PXI_Trig6", "PXI_Trig6" }, { "PXI_Trig7", "PXI_Trig7" }, { "PXI_STAR", "PXI_STAR" }, { "PXIe_DStarC", "PXIe_DStarC" }
                    },
                    string.Empty,
                    false), 

                triggerForceProperty1,

                InstrAttributeFactory.CreateActionAttribute(
                    AttributeAccess.ReadWrite,
                    ActionBehavior.Immediate,
                    "Force Advance Trigger",
                    (InstrAttributeTag.Advance_Trigger_ForceActionButton).ToString(),
                    new ForceTriggerStateChecker((InstrAttributeTag.Advance_TriggerType).ToString()),
                    CreateForceAdvanceTriggerAction(triggerForceProperty1)),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.EventExportingReadyForStartExportedOutputTerminal,
                    InstrSelectorString,
                    true,
                    "Ready For Start",
                    (InstrAttributeTag.Event_ReadyForStart_OutputTerminal).ToString(),
                    new DefaultStateChecker(),
                    new Dictionary<string, string>
                    {
                        { string.Empty, "Do not export signal" }, { "ClkOut", "ClkOut" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" },
                        { "PFI0", "PFI0" }, { "PFI1", "PFI1" }, { "PXI_Trig0", "PXI_Trig0" }, { "PXI_Trig1", "PXI_Trig1" },
                        { "PXI_Trig2", "PXI_Trig2" }, { "PXI_Trig3", "PXI_Trig3" }, { "PXI_Trig4", "PXI_Trig4" }, { "PXI_Trig5", "PXI_Trig5" },
                        { "PXI_Trig6", "PXI_Trig6" }, { "PXI_Trig7", "PXI_Trig7" }, { "PXI_STAR", "PXI_STAR" }, { "PXIe_DStarC", "PXIe_DStarC" }
                    },
                    string.Empty,
                    false),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.EventExportingReadyForTriggerExportedOutputTerminal,
                    InstrSelectorString,
                    true,
                    "Ready For Advance",
                    (InstrAttributeTag.Event_ReadyForAdvance_OutputTerminal).ToString(),
                    new DefaultStateChecker(),
                    new Dictionary<string, string>
                    {
                        { string.Empty, "Do not export signal" }, { "ClkOut", "ClkOut" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" },
                        { "PFI0", "PFI0" }, { "PFI1", "PFI1" }, { "PXI_Trig0", "PXI_Trig0" }, { "PXI_Trig1", "PXI_Trig1" },
                        { "PXI_Trig2", "PXI_Trig2" }, { "PXI_Trig3", "PXI_Trig3" }, { "PXI_Trig4", "PXI_Trig4" }, { "PXI_Trig5", "PXI_Trig5" },
                        { "PXI_Trig6", "PXI_Trig6" }, { "PXI_Trig7", "PXI_Trig7" }, { "PXI_STAR", "PXI_STAR" }, { "PXIe_DStarC", "PXIe_DStarC" }
                    },
                    string.Empty,
                    false),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.EventExportingReadyForReferenceExportedOutputTerminal,
                    InstrSelectorString,
                    true,
                    "Ready For Reference",
                    (InstrAttributeTag.Event_ReadyForReference_OutputTerminal).ToString(),
                    new DefaultStateChecker(),
                    new Dictionary<string, string>
                    {
                        { string.Empty, "Do not export signal" }, { "ClkOut", "ClkOut" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" },
                        { "PFI0", "PFI0" }, { "PFI1", "PFI1" }, { "PXI_Trig0", "PXI_Trig0" }, { "PXI_Trig1", "PXI_Trig1" },
                        { "PXI_Trig2", "PXI_Trig2" }, { "PXI_Trig3", "PXI_Trig3" }, { "PXI_Trig4", "PXI_Trig4" }, { "PXI_Trig5", "PXI_Trig5" },
                        { "PXI_Trig6", "PXI_Trig6" }, { "PXI_Trig7", "PXI_Trig7" }, { "PXI_STAR", "PXI_STAR" }, { "PXIe_DStarC", "PXIe_DStarC" }
                    },
                    string.Empty,
                    false),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.EventExportingEndOfRecordExportedOutputTerminal,
                    InstrSelectorString,
                    true,
                    "End Of Record",
                    (InstrAttributeTag.Event_EndOfRecord_OutputTerminal).ToString(),
                    new DefaultStateChecker(),
                    new Dictionary<string, string>
                    {
                        { string.Empty, "Do not export signal" }, { "ClkOut", "ClkOut" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" },
                        { "PFI0", "PFI0" }, { "PFI1", "PFI1" }, { "PXI_Trig0", "PXI_Trig0" }, { "PXI_Trig1", "PXI_Trig1" },
                        { "PXI_Trig2", "PXI_Trig2" }, { "PXI_Trig3", "PXI_Trig3" }, { "PXI_Trig4", "PXI_Trig4" }, { "PXI_Trig5", "PXI_Trig5" },
                        { "PXI_Trig6", "PXI_Trig6" }, { "PXI_Trig7", "PXI_Trig7" }, { "PXI_STAR", "PXI_STAR" }, { "PXIe_DStarC", "PXIe_DStarC" }
                    },
                    string.Empty,
                    false),

                InstrAttributeFactory.CreateEnumAttribute(
                    AttributeAccess.ReadWrite, 
                    UpdateBehavior.RequiresCommit,
                    (int)RFmxInstrMXPropertyId.EventExportingDoneExportedOutputTerminal,
                    InstrSelectorString,
                    true,
                    "Done",
                    (InstrAttributeTag.Event_Done_OutputTerminal).ToString(),
                    new DefaultStateChecker(),
                    new Dictionary<string, string>
                    {
                        { string.Empty, "Do not export signal" }, { "ClkOut", "ClkOut" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" },
                        { "PFI0", "PFI0" }, { "PFI1", "PFI1" }, { "PXI_Trig0", "PXI_Trig0" }, { "PXI_Trig1", "PXI_Trig1" },
                        { "PXI_Trig2", "PXI_Trig2" }, { "PXI_Trig3", "PXI_Trig3" }, { "PXI_Trig4", "PXI_Trig4" }, { "PXI_Trig5", "PXI_Trig5" },
                        { "PXI_Trig6", "PXI_Trig6" }, { "PXI_Trig7", "PXI_Trig7" }, { "PXI_STAR", "PXI_STAR" }, { "PXIe_DStarC", "PXIe_DStarC" }
                    },
                    string.Empty,
                    false)
            };
        }

        /// <summary>
        /// Returns a closure over the given attribute; creating the closure does nothing to the
        /// attribute. Each time the closure runs it casts the attribute to IBooleanAttribute and
        /// calls MarkDirty. An attribute of another type therefore fails with InvalidCastException
        /// only when the action is invoked, not here. The result feeds the Force Start Trigger
        /// action attribute, which is created with ActionBehavior.Immediate and a
        /// ForceTriggerStateChecker keyed on Start_TriggerType.
        /// </summary>
        private static Action CreateForceStartTriggerAction(IDriverAttribute forceStartTriggerAttribute)
        {
            // The lambda captures the parameter, so every invocation targets the one force
            // attribute created in CreateInstrAttributes. Each invocation calls MarkDirty again on
            // that same instance.
            return () =>
            {
                ((IBooleanAttribute)forceStartTriggerAttribute).MarkDirty();
            };
        }
        /// <summary>
        /// Same construction as CreateForceStartTriggerAction, but for the advance trigger. It is
        /// handed triggerForceProperty1 and feeds the Force Advance Trigger action attribute, whose
        /// checker is keyed on Advance_TriggerType.
        /// </summary>
        private static Action CreateForceAdvanceTriggerAction(IDriverAttribute forceAdvanceTriggerAttribute)
        {
            // Captures forceAdvanceTriggerAttribute, and the IBooleanAttribute cast is checked
            // again on each invocation rather than once at creation.
            return () =>
            {
                ((IBooleanAttribute)forceAdvanceTriggerAttribute).MarkDirty();
            };
        }

        /// <summary>Gets a list of attribute tags that need to be set to their default values, overriding the driver-specified defaults.
        /// </summary>
        /// <param name="attributesByTag">A dictionary with all the attributes.</param>
        /// <returns>A list of instr attributes whose driver defaults should be overridden.
        /// </returns>
        public static IEnumerable<IDriverAttribute> GetAttributesThatOverrideDriverDefault(IDictionary<string, IDriverAttribute> attributesByTag)
        {
            // Filled eagerly, so every lookup happens during this call. The caller receives a
            // finished list whose membership does not follow later changes to attributesByTag.
            var result = new List<IDriverAttribute>();
            // Walks the fixed tag array in order. While the array is declared with no members, as
            // it is below, the loop body never runs and the method returns an empty list.
            foreach (var tag in _attributeTagsThatOverrideDriverDefault)
            {
                // Looks each tag up by its enum member name, the same ToString form used for tags
                // in CreateInstrAttributes. A tag missing from the dictionary makes the indexer
                // throw KeyNotFoundException, which aborts the whole call instead of skipping that
                // tag.
                result.Add(attributesByTag[tag.ToString()]);
            }

            // Returned as IEnumerable over the concrete List, with results in the array's order.
            return result;
        }

        /// <summary>
        /// Tags whose attributes GetAttributesThatOverrideDriverDefault returns. Any member added
        /// here must appear by name as a key in the caller's attributesByTag; otherwise the lookup
        /// loop throws.
        /// </summary>
        private static readonly InstrAttributeTag[] _attributeTagsThatOverrideDriverDefault = new InstrAttributeTag[] {};

        /// <summary>
        /// Returns attributes that need to be queried when in error state to update the UI.
        /// </summary>
        /// <param name="attributesByTag">Attributes collection.</param>
        /// <returns>List of attributes that need to be queried in error state.</returns>
        public static IEnumerable<IDriverAttribute> GetAttributesThatNeedTobeQueriedInErroredState(IDictionary<string, IDriverAttribute> attributesByTag)
        {
            // Unlike the method above, Select is deferred: nothing is looked up until the result
            // is enumerated. So a missing key throws KeyNotFoundException only at enumeration
            // time, and each enumeration repeats the lookups against the dictionary as it is at
            // that moment. A caller that needs a fixed snapshot has to materialize the result, for
            // example with ToList.
            return _attributeTagsThatNeedToBeQueriedInErroredState.Select(tag => attributesByTag[tag.ToString()]);
        }

        /// <summary>
        /// Five de-embedding tags, returned in this order: active table name, calibration plane,
        /// enabled, status, applied. The attenuation-type attribute and the load-S2P action are
        /// built alongside these but are not listed, so the error-state lookup never returns them.
        /// </summary>
        private static readonly InstrAttributeTag[] _attributeTagsThatNeedToBeQueriedInErroredState = {
                InstrAttributeTag.DeembeddingActiveTableName,
                InstrAttributeTag.DeembeddingCalibrationPlane,
                InstrAttributeTag.DeembeddingEnabled,
                InstrAttributeTag.DeembeddingStatus,
                InstrAttributeTag.DeembeddingApplied
            };
    }
}
