/*
 * Builds the tier-2 settings panel for the signal analyzer mode as an ordered list of view-model
 * attributes, arranged in captioned groups. Static tables name the attributes for each group. Some
 * hold single tags; others hold pairs of an Auto* tag and the tag of the value it governs. Each
 * Create* method hands one or more tables to the ITierTwoSettingsPanelBuilder and wraps the result
 * in a group under one of the caption constants.
 * CreateInstrumentTier2ViewModelAttributeListCreatorDelegate returns a delegate that calls these
 * methods in a fixed order, so the order of its calls is the order of the groups. The de-embedding
 * section is the only part that reads attribute state: the port and file path attributes named by
 * the two instance fields decide between one combined group and separate shared and per-port
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The Base Settings Panel (Tier-2) for the Standard RFSigAn (Signal Analyzer) Plugin.
    /// </summary>
    public abstract class BaseRFSigAnModeSettingsPanel : BaseModeSettingsPanel
    {
        #region Private Constant TagName Variables

        /// <summary>
        /// Captions passed to CreateGroupWithAttributes as group labels. Each Create* method below
        /// uses one of them, and DeembeddingBlock is used twice: alone, and as the prefix of the
        /// per-port caption.
        /// </summary>
        private const string FrequencySettlingBlock = "Frequency Settling";
        private const string AmplitudeBlock = "Amplitude";
        private const string BandwidthBlock = "Bandwidth";
        private const string LOSettingsBlock = "Per LO";
        private const string LOBlock = "LO";
        private const string EventOutputTerminalsBlock = "Event Output Terminals";
        private const string AdvancedInstrBlock = "Advanced";
        private const string SelfCalValidityCheckBlock = "Self-Calibration Validity Check";
        private const string StartTriggerBlock = "Start Trigger";
        private const string AdvanceTriggerBlock = "Advance Trigger";
        private const string DeembeddingBlock = "De-embedding";

        #endregion

        #region Common Tier2 AttributeTag List

        /// <summary>
        /// In each tuple the Auto* tag comes first and the tag of the value it governs second, the
        /// shape CreateAutoCompositeViewModelAttributes takes. Tags are enum member names produced
        /// by ToString, so they must match the keys of the attribute dictionary given to the
        /// builder.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _bandwidthTier2TagsWithAutoSwitch = new List<(string, string)>
        {
            (InstrAttributeTag.Advanced_AutoFFTWidth.ToString(), InstrAttributeTag.Advanced_FFTWidth.ToString()),
            (InstrAttributeTag.Advanced_AutoIFFilterBandwidth.ToString(), InstrAttributeTag.Advanced_IFFilterBandwidth.ToString())
        };

        /// <summary>
        /// Plain tags for the Start Trigger group, with no auto switch, listed in the order they
        /// are handed to the builder.
        /// </summary>
        private static readonly string[] _startTriggerTier2Tags = new[]
        {
            InstrAttributeTag.Start_TriggerType.ToString(),
            InstrAttributeTag.Start_Trigger_DigitalEdge_Source.ToString(),
            InstrAttributeTag.Start_Trigger_DigitalEdge_Edge.ToString(),
            InstrAttributeTag.Start_Trigger_ForceActionButton.ToString(),
            InstrAttributeTag.Start_Trigger_ExportOutputTerminal.ToString()
        };

        /// <summary>
        /// Advance Trigger tags. Unlike the start trigger list this one has no digital edge entry,
        /// so four tags are handed to the builder instead of five.
        /// </summary>
        private static readonly string[] _advanceTriggerTier2Tags = new[]
        {
            InstrAttributeTag.Advance_TriggerType.ToString(),
            InstrAttributeTag.Advance_Trigger_DigitalEdge_Source.ToString(),
            InstrAttributeTag.Advance_Trigger_ForceActionButton.ToString(),
            InstrAttributeTag.Advance_Trigger_ExportOutputTerminal.ToString()
        };

        #endregion

        #region Instrument Tier2 Advanced List

        /// <summary>
        /// Advanced-group pairs that go before OptimizePathForSignalBandwidth.
        /// CreateInstrumentTier2AdvancedGroup puts that single plain tag between this list of eight
        /// pairs and the next list of four, which is why the set is split in two.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _instrumentTier2AdvancedTagsWithAutoSwitchBeforeSignalBW = new List<ValueTuple<string, string>>
        {
            (InstrAttributeTag.Advanced_AutoChannelCoupling.ToString(), InstrAttributeTag.Advanced_ChannelCoupling.ToString()),
            (InstrAttributeTag.Advanced_AutoDownconverterPreselectorEnabled.ToString(), InstrAttributeTag.Advanced_DownconverterPreselectorEnabled.ToString()),
            (InstrAttributeTag.Advanced_AutoOSPDelayEnabled.ToString(), InstrAttributeTag.Advanced_OSPDelayEnabled.ToString()),
            (InstrAttributeTag.Advanced_AutoPhaseOffset.ToString(), InstrAttributeTag.Advanced_PhaseOffset.ToString()),
            (InstrAttributeTag.Advanced_AutoCleanerSpectrum.ToString(), InstrAttributeTag.Advanced_CleanerSpectrum.ToString()),
            (InstrAttributeTag.Advanced_AutoDigitizerDitherEnabled.ToString(), InstrAttributeTag.Advanced_DigitizerDitherEnabled.ToString()),
            (InstrAttributeTag.Advanced_AutoRFHighPassFilterFrequency.ToString(), InstrAttributeTag.Advanced_RFHighPassFilterFrequency.ToString()),
            (InstrAttributeTag.Advanced_AutoSubspanOverlap.ToString(), InstrAttributeTag.Advanced_SubspanOverlap.ToString())                
        }; 

        /// <summary>
        /// Advanced-group pairs added after the OptimizePathForSignalBandwidth tag, closing the
        /// Advanced group.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _instrumentTier2AdvancedTagsWithAutoSwitchAfterSignalBW = new List<ValueTuple<string, string>>
        { 
            (InstrAttributeTag.Advanced_AutoInputIsolationEnabled.ToString(), InstrAttributeTag.Advanced_InputIsolationEnabled.ToString()),
            (InstrAttributeTag.Advanced_AutoThermalCorrectionHeadroomRange.ToString(), InstrAttributeTag.Advanced_ThermalCorrectionHeadroomRange.ToString()),
            (InstrAttributeTag.Advanced_AutoThermalCorrectionTemperatureResolution.ToString(), InstrAttributeTag.Advanced_ThermalCorrectionTemperatureResolution.ToString()),
            (InstrAttributeTag.Advanced_AutoTemperatureReadInterval.ToString(), InstrAttributeTag.Advanced_TemperatureReadInterval.ToString())
        };

        /// <summary>
        /// Always true and never reassigned. It is passed as the last argument to
        /// InitializeLoadS2PFileActionButton on every de-embedding build.
        /// </summary>
        private static readonly bool _isInterpolationTypeSupported = true;
        #endregion

        #region Common Tier2 AttributeTag Creators

        /// <summary>
        /// Frequency Settling pairs; the units pair is listed before the settling value pair and is
        /// handed to the builder in that order.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _frequencySettlingTier2TagsWithAutoSwitch = new List<ValueTuple<string, string>>
        {
            (InstrAttributeTag.Advanced_AutoFrequencySettlingUnits.ToString(), InstrAttributeTag.Advanced_FrequencySettlingUnits.ToString()),
            (InstrAttributeTag.Advanced_AutoFrequencySettling.ToString(), InstrAttributeTag.Advanced_FrequencySettling.ToString())
        };

        #endregion

        #region Amplitude Group Tier2 List and Creators

        /// <summary>
        /// Amplitude pairs placed ahead of Advanced_PreampEnabled. The amplitude set is split into
        /// three pair lists so that the two plain tags, PreampEnabled and DownconverterGain, land
        /// between them in GetAmplitudeTier2Attributes.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _amplitudeTier2TagsWithAutoSwitchBeforePreampEnabled = new List<ValueTuple<string, string>>
        {
            (InstrAttributeTag.RFAttenuation_Auto.ToString(), InstrAttributeTag.RFAttenuation_Value.ToString()),
            (InstrAttributeTag.MechanicalAttenuation_Auto.ToString(), InstrAttributeTag.MechanicalAttenuation_Value.ToString())
        };

        /// <summary>
        /// Four pairs placed between PreampEnabled and DownconverterGain in the Amplitude group.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _amplitudeTier2TagsWithAutoSwitchAfterPreampEnabled = new List<ValueTuple<string, string>>
        {
            (InstrAttributeTag.Advanced_AutoMixerLevel.ToString(), InstrAttributeTag.Advanced_MixerLevel.ToString()),
            (InstrAttributeTag.Advanced_AutoMixerLevelOffset.ToString(), InstrAttributeTag.Advanced_MixerLevelOffset.ToString()),
            (InstrAttributeTag.Advanced_AutoRFAttenuationStepSize.ToString(), InstrAttributeTag.Advanced_RFAttenuationStepSize.ToString()),
            (InstrAttributeTag.Advanced_AutoIFOutputPowerLevelOffset.ToString(), InstrAttributeTag.Advanced_IFOutputPowerLevelOffset.ToString())
        };

        /// <summary>
        /// Pairs placed last in the Amplitude group, after DownconverterGain.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _amplitudeTier2TagsWithAutoSwitchAfterDownconverterGain = new List<ValueTuple<string, string>>
        {
            (InstrAttributeTag.Advanced_AutoAmplitudeSettling.ToString(), InstrAttributeTag.Advanced_AmplitudeSettling.ToString()),
            (InstrAttributeTag.Advanced_AutoCommonModeLevel.ToString(), InstrAttributeTag.Advanced_CommonModeLevel.ToString())
        };

        #endregion

        #region LO Group Tier2 List and Creators

        /// <summary>
        /// Plain LO tags, added to the LO group ahead of the auto pairs.
        /// </summary>
        private static readonly string[] _instrumentTier2LOAttributeTags = new[]
        {
            InstrAttributeTag.LO_LOSourceSpecification.ToString(),
            InstrAttributeTag.LO_CommonLOSource.ToString(),
            InstrAttributeTag.LO_LOSource.ToString()
        };

        /// <summary>
        /// Thirteen LO pairs, added after the plain LO tags, each with its Auto* tag first.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _instrumentTier2LOAttributeTagsWithAutoSwitch = new List<ValueTuple<string, string>>
        {
            (InstrAttributeTag.LO_AutoLOLeakageAvoidanceEnabled.ToString(), InstrAttributeTag.LO_LOLeakageAvoidanceEnabled.ToString()),
            (InstrAttributeTag.LO_AutoLOFrequency.ToString(), InstrAttributeTag.LO_LOFrequency.ToString()),
            (InstrAttributeTag.LO_AutoLOExportEnabled.ToString(), InstrAttributeTag.LO_LOExportEnabled.ToString()),
            (InstrAttributeTag.LO_AutoLO2ExportEnabled.ToString(), InstrAttributeTag.LO_LO2ExportEnabled.ToString()),
            (InstrAttributeTag.LO_AutoLOInPower.ToString(), InstrAttributeTag.LO_LOInPower.ToString()),
            (InstrAttributeTag.LO_AutoLOOutPower.ToString(), InstrAttributeTag.LO_LOOutPower.ToString()),
            (InstrAttributeTag.LO_AutoLOPLLFractionalMode.ToString(), InstrAttributeTag.LO_LOPLLFractionalMode.ToString()),
            (InstrAttributeTag.LO_AutoTuningSpeed.ToString(), InstrAttributeTag.LO_TuningSpeed.ToString()),
            (InstrAttributeTag.LO_AutoDownconverterFrequencyOffset.ToString(), InstrAttributeTag.LO_DownconverterFrequencyOffset.ToString()),
            (InstrAttributeTag.LO_AutoDownconverterCenterFrequency.ToString(), InstrAttributeTag.LO_DownconverterCenterFrequency.ToString()),
            (InstrAttributeTag.LO_AutoLOInjectionSide.ToString(), InstrAttributeTag.LO_LOInjectionSide.ToString()),
            (InstrAttributeTag.LO_AutoLOFrequencyStepSize.ToString(), InstrAttributeTag.LO_LOFrequencyStepSize.ToString()),
            (InstrAttributeTag.LO_AutoLOVCOFrequencyStepSize.ToString(), InstrAttributeTag.LO_LOVCOFrequencyStepSize.ToString())
        };

        #endregion

        #region RepeatedLO Group Tier2 List and Creators

        /// <summary>
        /// Pairs for the repeated per-LO settings. They are read from attributeCollectionDictionary
        /// through the LOSettings_Index collection rather than from the flat attribute dictionary.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _instrumentTier2RepeatedLOAttributeTagsWithAutoSwitch = new List<ValueTuple<string, string>>
        {
            (InstrAttributeTag.LOSettings_AutoLOFrequency.ToString(), InstrAttributeTag.LOSettings_LOFrequency.ToString()),
            (InstrAttributeTag.LOSettings_AutoLOExportEnabled.ToString(), InstrAttributeTag.LOSettings_LOExportEnabled.ToString()),
            (InstrAttributeTag.LOSettings_AutoLOInPower.ToString(), InstrAttributeTag.LOSettings_LOInPower.ToString()),
            (InstrAttributeTag.LOSettings_AutoLOOutPower.ToString(), InstrAttributeTag.LOSettings_LOOutPower.ToString()),
            (InstrAttributeTag.LOSettings_AutoLOPLLFractionalMode.ToString(), InstrAttributeTag.LOSettings_LOPLLFractionalMode.ToString()),
            (InstrAttributeTag.LOSettings_AutoTuningSpeed.ToString(), InstrAttributeTag.LOSettings_TuningSpeed.ToString())
        };

        #endregion

        #region Self Cal Validity Check Group Tier2 List and Creators

        /// <summary>
        /// Two pairs for the Self-Calibration Validity Check group, which is the last group the
        /// delegate appends.
        /// </summary>
        private static readonly List<ValueTuple<string, string>> _selfCalValidityCheckTier2TagsWithAutoSwitch = new List<ValueTuple<string, string>>
        {
            (InstrAttributeTag.Advanced_SelfCalibration_AutoSelfCalValidityCheck.ToString(), InstrAttributeTag.Advanced_SelfCalibration_SelfCalValidityCheck.ToString()),
            (InstrAttributeTag.Advanced_SelfCalibration_AutoSelfCalValidityCheckTimeInterval.ToString(), InstrAttributeTag.Advanced_SelfCalibration_SelfCalValidityCheckTimeInterval.ToString())
        };

        #endregion

        #region Event OutputTerminals Tier2 List and Creators

        /// <summary>
        /// Five event output terminal tags, passed as plain tags with no auto switch.
        /// </summary>
        private static readonly string[] _instrumentTier2EventOutputTerminalTags = new[]
        {
            InstrAttributeTag.Event_ReadyForStart_OutputTerminal.ToString(),
            InstrAttributeTag.Event_ReadyForAdvance_OutputTerminal.ToString(),
            InstrAttributeTag.Event_ReadyForReference_OutputTerminal.ToString(),
            InstrAttributeTag.Event_EndOfRecord_OutputTerminal.ToString(),
            InstrAttributeTag.Event_Done_OutputTerminal.ToString()
        };
        #endregion

        #region Deembedding Tier2 List and Creators
        /// <summary>
        /// Held as enum values rather than strings and converted with ToString at each use. These
        /// two are the de-embedding tags shown independently of which port is selected.
        /// </summary>
        private static readonly InstrAttributeTag[] _deembeddingTier2Tags = new[]
        {
         InstrAttributeTag.DeembeddingCalibrationPlane,
         InstrAttributeTag.DeembeddingEnabled
         };
        /// <summary>
        /// Tags that belong to the selected port. With several supported ports they go under a
        /// per-port caption; with one port they join the two tags above in a single group.
        /// </summary>
        private static readonly InstrAttributeTag[] _deembeddingTier2PortSpecificTags = new[]
        {
            InstrAttributeTag.DeembeddingAttenuationType,
            InstrAttributeTag.DeembeddingActiveTableName,
            InstrAttributeTag.DeembeddingStatus,
            InstrAttributeTag.DeembeddingLoadS2PFileActionButton
        };
        /// <summary>
        /// Set once by the constructor with a value the subclass supplies. Its AttributeTag is the
        /// dictionary key for the file path attribute, so every attribute dictionary passed in
        /// later must contain that key.
        /// </summary>
        private readonly RFmxAttributeInfo _deembeddingFilePathAttributeInfo;
        /// <summary>
        /// Names the port selector attribute. Its count of supported values decides the
        /// de-embedding layout, and its current value names the per-port group.
        /// </summary>
        private readonly RFmxAttributeInfo _selectedPortAttributeInfo;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRFSigAnModeSettingsPanel"/> class.
        /// </summary>
        protected BaseRFSigAnModeSettingsPanel(RFmxAttributeInfo selectedPortAttributeInfo, RFmxAttributeInfo deembeddingFilePathAttributeInfo)
        {
            // Stored as given with no check. CreateDeembeddingViewModelAttributeList dereferences
            // both on every call, so both must be non-null.
            _deembeddingFilePathAttributeInfo = deembeddingFilePathAttributeInfo;
            _selectedPortAttributeInfo = selectedPortAttributeInfo;
        }
        #endregion

        #region Public IModeSettingsPanel Implementation

        /// <inheritdoc />
        public override IEnumerable<IViewModelAttribute> CreateDeembeddingViewModelAttributeList(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            List<IViewModelAttribute> viewModelAttributes = new List<IViewModelAttribute>();

            // All three lookups use the Dictionary indexer, which throws KeyNotFoundException for
            // an absent key, so the dictionary must hold the port, file path and active table name
            // attributes. An as cast yields null on a type mismatch, and portEnumAtt and
            // deembeddingFilePathAtt are dereferenced below, so those two must have exactly these
            // types.
            var portEnumAtt = attributeDictionary[_selectedPortAttributeInfo.AttributeTag] as InstrumentFramework.RFSigAn.EnumAttribute<Port>;
            var deembeddingFilePathAtt = attributeDictionary[_deembeddingFilePathAttributeInfo.AttributeTag] as InstrumentFramework.RFSigAn.StringAttribute;
            var deembeddingTableNameAtt = attributeDictionary[InstrAttributeTag.DeembeddingActiveTableName.ToString()] as InstrumentFramework.RFSigAn.EnumAttribute<string>;

            // Runs on every call and before either layout is chosen, so it takes effect whether
            // one or several ports are supported.
            InitializeLoadS2PFileActionButton(portEnumAtt, deembeddingTableNameAtt, tierTwoSettingsPanelBuilder, attributeDictionary,_isInterpolationTypeSupported);
            // With more than one supported port, the shared tags go in a De-embedding group and
            // the port-specific ones in a second group named after the current port. With one
            // port, or none, the else branch puts all six tags in a single De-embedding group.
            if (portEnumAtt.SupportedEnumValueInformationPairs.Count > 1)
            {
                // The builder receives a map from caption to tag list. Here the map has a single
                // entry: De-embedding, with the calibration plane and enabled tags.
                viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder
                    .CreateGroupViewModelAttributes(attributeDictionary, new Dictionary<string, IList<string>>
                    {
                       {DeembeddingBlock, _deembeddingTier2Tags.Select(x => x.ToString()).ToList()}
                    }));

                var viewModelAttributeForPortSpecificGroup = new List<IViewModelAttribute>();

                // The file path attribute is added only when it is viewable and the current port's
                // connection type is not Terminated. For a Terminated port the group therefore
                // holds just the four port-specific tags. When added, the file path comes before
                // those tags.
                if (deembeddingFilePathAtt.Viewable)
                {
                    if (portEnumAtt.CurrentValue.PortConnectionType != RF.PortConnectionType.Terminated)
                    {
                        viewModelAttributeForPortSpecificGroup.Add(deembeddingFilePathAtt
                            .CreateViewModelAttribute(tierTwoSettingsPanelBuilder.UpdateStrategy, null));
                    }
                }

                // The four port-specific tags follow the optional file path in the same list,
                // keeping the order of _deembeddingTier2PortSpecificTags.
                viewModelAttributeForPortSpecificGroup.AddRange(tierTwoSettingsPanelBuilder
                    .CreateViewModelAttributesFromTags(_deembeddingTier2PortSpecificTags.Select(x => x.ToString()),
                    attributeDictionary));
                // The caption is built by concatenation: a port whose CurrentValueAsString is X
                // yields "De-embedding For X". The caption therefore follows whichever port is
                // current when the list is built.
                viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder
               .CreateGroupWithAttributes(DeembeddingBlock + " For "+ portEnumAtt.CurrentValueAsString
               , viewModelAttributeForPortSpecificGroup));
            }
            else
            {
                // Single-port layout. Concat keeps the shared pair first and then the four
                // port-specific tags, and the file path attribute is not added in this branch.
                viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder
                    .CreateGroupViewModelAttributes(attributeDictionary,
                        new Dictionary<string, IList<string>>
                        {
                      {DeembeddingBlock, _deembeddingTier2Tags.Concat(_deembeddingTier2PortSpecificTags).Select(x => x.ToString()).ToList()}
                        }));
            }

            return viewModelAttributes;
        }

        /// <inheritdoc />
        public override ViewModelAttributeListCreatorDelegate CreateInstrumentTier2ViewModelAttributeListCreatorDelegate(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary,
            Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            // Nothing is built here. The lambda captures the builder and both dictionaries and
            // rebuilds the whole list each time it is invoked, so each call reflects their
            // contents at that moment.
            return () =>
            {
                // Groups are appended in display order. The order is the captionless group,
                // frequency reference, Amplitude, de-embedding, Bandwidth, LO, Per LO, Frequency
                // Settling, the two trigger groups, Event Output Terminals, Advanced, and finally
                // Self-Calibration Validity Check.
                var viewModelAttributes = new List<IViewModelAttribute>();

                viewModelAttributes.AddRange(CreateInstrumentTier2GroupWithNoHeader(tierTwoSettingsPanelBuilder, attributeDictionary));
                viewModelAttributes.AddRange(CreateInstrumentTier2FrequencyReferenceGroup(tierTwoSettingsPanelBuilder, attributeDictionary));
                viewModelAttributes.AddRange(CreateInstrumentTier2AmplitudeGroup(tierTwoSettingsPanelBuilder, attributeDictionary));
                // Called as a virtual method, so a subclass override of the de-embedding layout is
                // what lands at this position in the list.
                viewModelAttributes.AddRange(CreateDeembeddingViewModelAttributeList(tierTwoSettingsPanelBuilder, attributeDictionary));
                // The base panel passes the Bandwidth caption. The label parameter lets other
                // callers reuse the same pairs under another caption.
                viewModelAttributes.AddRange(CreateInstrumentTier2BandwidthGroup(tierTwoSettingsPanelBuilder, attributeDictionary, BandwidthBlock));
                viewModelAttributes.AddRange(CreateInstrumentTier2LOGroup(tierTwoSettingsPanelBuilder, attributeDictionary));
                // Only this group reads from attributeCollectionDictionary; every other group here
                // uses the flat attributeDictionary.
                viewModelAttributes.AddRange(CreateInstrumentTier2RepeatedLOGroup(tierTwoSettingsPanelBuilder, attributeCollectionDictionary));
                viewModelAttributes.AddRange(CreateInstrumentTier2FrequencySettlingGroup(tierTwoSettingsPanelBuilder, attributeDictionary));
                viewModelAttributes.AddRange(CreateInstrumentTier2StartTriggerGroup(tierTwoSettingsPanelBuilder, attributeDictionary));
                viewModelAttributes.AddRange(CreateInstrumentTier2AdvanceTriggerGroup(tierTwoSettingsPanelBuilder, attributeDictionary));
                viewModelAttributes.AddRange(CreateInstrumentTier2EventOutputTerminalsGroup(tierTwoSettingsPanelBuilder, attributeDictionary));
                viewModelAttributes.AddRange(CreateInstrumentTier2AdvancedGroup(tierTwoSettingsPanelBuilder, attributeDictionary));
                viewModelAttributes.AddRange(CreateSelfCalValidityCheckGroup(tierTwoSettingsPanelBuilder, attributeDictionary));

                return viewModelAttributes;
            };
        }
        #endregion

        #region Common Creator Methods

        /// <summary>
        /// Creates the groups with no tag header to display the required tags with common dependency behavior.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        /// <returns>Colleciton of viewModelAttributes for group with no header.</returns>
        protected static IEnumerable<IViewModelAttribute> CreateInstrumentTier2GroupWithNoHeader(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            // A group with an empty caption holding only the AutomaticSGSASharedLO attribute. The
            // delegate adds it first, so it precedes every titled group.
            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(string.Empty, tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(new[] { InstrAttributeTag.AutomaticSGSASharedLO.ToString() }, attributeDictionary));
        }

        /// <summary>
        /// Creates the LO group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        protected static IEnumerable<IViewModelAttribute> CreateInstrumentTier2LOGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            var sharedSharedLOSettingsAttribute = new List<IViewModelAttribute>();

            // Plain LO tags first, then the thirteen auto pairs, all under the LO caption.
            sharedSharedLOSettingsAttribute.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(_instrumentTier2LOAttributeTags, attributeDictionary));
            sharedSharedLOSettingsAttribute.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _instrumentTier2LOAttributeTagsWithAutoSwitch));

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(LOBlock, sharedSharedLOSettingsAttribute);
        }

        /// <summary>
        /// Creates the Repeated LO group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeCollectionDictionary">The reference of the attributeInfo to create Repeated viewModelAttribute.</param>
        protected static IEnumerable<IViewModelAttribute> CreateInstrumentTier2RepeatedLOGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            // NumberOfLOs and Index are read from the collection keyed by the LOSettings_Index
            // tag; every lookup in this method uses that same collection tag.
            var lOSettingsAttributeTags = new List<string>
            {
                InstrAttributeTag.LOSettings_NumberOfLOs.ToString(),
                InstrAttributeTag.LOSettings_Index.ToString()
            };

            IEnumerable<IViewModelAttribute> indexAndLOSourceAttributes =
                tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromCollection(InstrAttributeTag.LOSettings_Index.ToString(), attributeCollectionDictionary, lOSettingsAttributeTags);

            var pllSourceDependentAttributes = new List<IViewModelAttribute>();

            // LOSource is appended after NumberOfLOs and Index. Concat chains the sequences
            // lazily, but both builder calls have already run at this point.
            indexAndLOSourceAttributes = indexAndLOSourceAttributes.Concat(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromCollection(InstrAttributeTag.LOSettings_Index.ToString(), attributeCollectionDictionary,
             new string[]
             {
                InstrAttributeTag.LOSettings_LOSource.ToString()
             }));

            // The six per-LO auto pairs follow LOSource. The Per LO group therefore lists the
            // count, the index, the source, and then the pairs.
            pllSourceDependentAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributesFromCollection(attributeCollectionDictionary, InstrAttributeTag.LOSettings_Index.ToString(), _instrumentTier2RepeatedLOAttributeTagsWithAutoSwitch));

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(LOSettingsBlock, indexAndLOSourceAttributes.Concat(pllSourceDependentAttributes));
        }

        /// <summary>
        /// Creates the FrequencySettling group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        protected static IEnumerable<IViewModelAttribute> CreateInstrumentTier2FrequencySettlingGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            // The group holds only the two auto pairs, with no plain tags.
            IEnumerable<IViewModelAttribute> frequencyAttributes =
                tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _frequencySettlingTier2TagsWithAutoSwitch);

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(FrequencySettlingBlock, frequencyAttributes);
        }

        #endregion

        #region Amplitude Group Tier2 Creation Methods and Dependencies

        /// <summary>
        /// Gets the amplitude tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        protected static IEnumerable<IViewModelAttribute> GetAmplitudeTier2Attributes(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            // Returns the amplitude attributes without a group, so a subclass can reuse them or
            // wrap them under another caption. The order is the two attenuation pairs,
            // PreampEnabled, the four mixer and offset pairs, DownconverterGain, and then the
            // amplitude settling and common mode pairs.
            var viewModelAttributes = new List<IViewModelAttribute>();

            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _amplitudeTier2TagsWithAutoSwitchBeforePreampEnabled));

            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(new[] { InstrAttributeTag.Advanced_PreampEnabled.ToString() }, attributeDictionary));

            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _amplitudeTier2TagsWithAutoSwitchAfterPreampEnabled));

            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(new[] { InstrAttributeTag.Advanced_DownconverterGain.ToString() }, attributeDictionary));

            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _amplitudeTier2TagsWithAutoSwitchAfterDownconverterGain));

            return viewModelAttributes;
        }

        /// <summary>
        /// Creates the Amplitude group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        static IEnumerable<IViewModelAttribute> CreateInstrumentTier2AmplitudeGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            // Private wrapper that puts the ungrouped amplitude list under the Amplitude caption.
            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(AmplitudeBlock, GetAmplitudeTier2Attributes(tierTwoSettingsPanelBuilder, attributeDictionary));
        }
        #endregion

        #region Bandwidth Group Tier2 Creation Methods and Dependencies

        /// <summary>
        /// Creates the bandwidth group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        /// <param name="labelText">The Bandwidth group name to be set.</param>
        protected static IEnumerable<IViewModelAttribute> CreateInstrumentTier2BandwidthGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary,
            string labelText)
        {
            // Holds only the FFT width and IF filter bandwidth auto pairs; the caption comes from
            // labelText rather than a fixed constant.
            var viewModelAttributes = new List<IViewModelAttribute>();
            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _bandwidthTier2TagsWithAutoSwitch));

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(labelText, viewModelAttributes);
        }

        #endregion

        #region StartTrigger Group Tier2 Creation Methods and Dependencies

        /// <summary>
        /// Creates the Start Trigger group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        protected static IEnumerable<IViewModelAttribute> CreateInstrumentTier2StartTriggerGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            var viewModelAttributes = new List<IViewModelAttribute>();
            // Start trigger tags are plain tags, handed over in one batch.
            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(_startTriggerTier2Tags, attributeDictionary));

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(StartTriggerBlock, viewModelAttributes);
        }

        #endregion

        #region AdvanceTrigger Group Tier2 Creation Methods and Dependencies

        /// <summary>
        /// Creates the Advance Trigger group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        protected static IEnumerable<IViewModelAttribute> CreateInstrumentTier2AdvanceTriggerGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            var viewModelAttributes = new List<IViewModelAttribute>();
            // Same shape as the start trigger group, using the four advance trigger tags.
            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(_advanceTriggerTier2Tags, attributeDictionary));

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(AdvanceTriggerBlock, viewModelAttributes);
        }

        #endregion

        #region Advanced Group Tier2 Creation Methods and Dependencies

        /// <summary>
        /// Creates the advanced group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        static IEnumerable<IViewModelAttribute> CreateInstrumentTier2AdvancedGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            var viewModelAttributes = new List<IViewModelAttribute>();

            // Eight pairs, then the single OptimizePathForSignalBandwidth tag, then four pairs;
            // the split lists exist to put that tag in the middle.
            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _instrumentTier2AdvancedTagsWithAutoSwitchBeforeSignalBW));

            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(new[] { InstrAttributeTag.Advanced_OptimizePathForSignalBandwidth.ToString() }, attributeDictionary));

            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _instrumentTier2AdvancedTagsWithAutoSwitchAfterSignalBW));

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(AdvancedInstrBlock, viewModelAttributes);
        }

        #endregion

        #region Self Cal Validity Check Group Tier2 Creation Methods and Dependencies

        /// <summary>
        /// Creates the self cal validity check group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        static IEnumerable<IViewModelAttribute> CreateSelfCalValidityCheckGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            var viewModelAttributes = new List<IViewModelAttribute>();

            // Two auto pairs; this group comes last in the list the delegate builds.
            viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, _selfCalValidityCheckTier2TagsWithAutoSwitch));

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(SelfCalValidityCheckBlock, viewModelAttributes);
        }

        #endregion

        #region Event Output Terminals Tier2 Creation Methods and Dependencies

        /// <summary>
        /// Creates the event output terminals group Tier2 features to display the required accessible things.
        /// </summary>
        /// <param name="tierTwoSettingsPanelBuilder">The tier2 builder object.</param>
        /// <param name="attributeDictionary">The reference of the attributeInfo to create viewModelAttribute.</param>
        static IEnumerable<IViewModelAttribute> CreateInstrumentTier2EventOutputTerminalsGroup(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            // Five plain terminal tags placed under the Event Output Terminals caption.
            IEnumerable<IViewModelAttribute> eventOutputTerminalsAttributes =
                tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(_instrumentTier2EventOutputTerminalTags, attributeDictionary);

            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(EventOutputTerminalsBlock, eventOutputTerminalsAttributes);
        }

        #endregion
    }
}
