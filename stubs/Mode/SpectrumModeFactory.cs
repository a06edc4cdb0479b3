// Stand-in mode plug-in: the factory of one plain spectrum mode (its attributes, markers, measurement and settings panel).
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.RFmx.InstrMX;
using Host = NationalInstruments.InstrumentFramework.RFSigAn;

namespace StandInMode
{
    /// <summary>The mode's names, driver attribute ids, tags and default values.</summary>
    public static class SpectrumMode
    {
        public const string Name = "Spectrum";
        public const string PackageName = "StandInMode";
        public const string InstrumentName = "NationalInstruments.InstrumentFramework.RFSigAn";
        public const string VnaInstrumentName = "NationalInstruments.InstrumentFramework.Vna";
        public const RFmxInstrMXPersonalities Personality = (RFmxInstrMXPersonalities)1;

        /// <summary>Selector dictionary key of the mode's own attributes (the active signal) and of the marker index.</summary>
        public const string SignalKey = "signal";
        public const string MarkerKey = "markerMeas";

        public const int CenterFrequencyId = 0x00100001, SpanId = 0x00100002, ReferenceLevelId = 0x00100003, RbwId = 0x00100004,
            ToneFrequencyId = 0x00100005, ToneLevelId = 0x00100006, PeakThresholdId = 0x00100007, MeasurementEnabledId = 0x00100008,
            TracesEnabledId = 0x00100009, TriggerTypeId = 0x0010000A, DigitalEdgeSourceId = 0x0010000B, IQPowerEdgeSourceId = 0x0010000C,
            MarkerTypeId = 0x0010000D, MarkerXId = 0x0010000E, MarkerYId = 0x0010000F, ReferenceMarkerId = 0x00100010,
            SelectedPortsId = 0x00100011, LimitedConfigurationChangeId = 0x00100012;

        public const string CenterFrequencyTag = "Spectrum_CenterFrequency", SpanTag = "Spectrum_Span", ReferenceLevelTag = "Spectrum_ReferenceLevel",
            RbwTag = "Spectrum_RBW", ToneFrequencyTag = "Spectrum_ToneFrequency", ToneLevelTag = "Spectrum_ToneLevel",
            PeakThresholdTag = "Spectrum_PeakThreshold", MeasurementEnabledTag = "Spectrum_MeasurementEnabled", SpectrumTag = "Spectrum_Trace",
            TriggerTypeTag = "Spectrum_TriggerType", MeasurementIntervalTag = "Spectrum_AutoLevelMeasurementInterval", AutoLevelTag = "Spectrum_AutoLevel",
            NumberOfMarkersTag = "Spectrum_NumberOfMarkers", MarkerTraceTag = "Spectrum_MarkerTrace", MarkerTypeTag = "Spectrum_MarkerType",
            MarkerXTag = "Spectrum_MarkerX", MarkerYTag = "Spectrum_MarkerY", ReferenceMarkerTag = "Spectrum_ReferenceMarker",
            FixedReferenceDeltaTag = "Spectrum_FixedReferenceDelta", PeakSearchTag = "Spectrum_PeakSearch",
            SelectedPortsTag = "Spectrum_SelectedPorts", DeembeddingFilePathTag = "Spectrum_DeembeddingFilePath";

        /// <summary>The personality's values of its attributes that nobody has set (the attributes start with them too).</summary>
        public static readonly IReadOnlyDictionary<int, double> Defaults = new Dictionary<int, double>
        {
            { CenterFrequencyId, 1e9 }, { SpanId, 1e6 }, { ReferenceLevelId, 0 }, { RbwId, 10e3 }, { ToneFrequencyId, 1e9 + 100e3 },
            { ToneLevelId, -20 }, { PeakThresholdId, -200 }, { MeasurementEnabledId, 1 }, { TriggerTypeId, (int)RFmxInstrMXTriggerType.None },
        };

        public static Dictionary<string, int> SignalSelector => new Dictionary<string, int> { { SignalKey, 0 } };

        public static Dictionary<string, int> MarkerSelector => new Dictionary<string, int> { { SignalKey, 0 }, { MarkerKey, 0 } };
    }

    [ExportModeFactory(SpectrumMode.Name, SpectrumMode.Personality, "Stand-in Spectrum", "Spectrum", SpectrumMode.PackageName, new[] { "StandInMode" },
        new[] { SpectrumMode.InstrumentName, SpectrumMode.VnaInstrumentName }, 1.0, true)]
    public sealed class SpectrumModeFactory : IModeFactory
    {
        private static readonly string[] _configurationTags =
        {
            SpectrumMode.CenterFrequencyTag, SpectrumMode.SpanTag, SpectrumMode.ReferenceLevelTag, SpectrumMode.RbwTag,
        };

        public IDictionary<string, int> MeasurementEnabledAttributeIdentifiersByName { get; } =
            new Dictionary<string, int> { { SpectrumMode.Name, SpectrumMode.MeasurementEnabledId } };

        public bool IsCaptureRawIQDataSupported => false;

        public bool IsImportGenerationConfigurationFileSupported => false;

        public bool IsForceAllTracesEnabledSupported => false;

        public RFmxAttributeInfo SelectedPortAttributeInfo { get; } =
            new RFmxAttributeInfo(SpectrumMode.SelectedPortsId, SpectrumMode.SignalKey, SpectrumMode.SelectedPortsTag);

        public RFmxAttributeInfo DeembeddingFilePathAttributeInfo { get; } =
            new RFmxAttributeInfo(SpectrumMode.SignalKey, SpectrumMode.DeembeddingFilePathTag);

        public RFmxEnumAttributeInfo LimitedConfigurationChangeAttributeInfo { get; } = new RFmxEnumAttributeInfo(
            SpectrumMode.LimitedConfigurationChangeId, SpectrumMode.SignalKey, LimitedConfigurationChangeAttribute.LimitedConfigurationChangeAttributeTag,
            new Dictionary<long, string> { { 0, "Disabled" }, { 1, "No Change" } });

        public IModeOperations CreateModeOperations() => new SpectrumModeOperations(LimitedConfigurationChangeAttributeInfo);

        /// <summary>The mode's own attributes; the selected port, de-embedding file path and LCC attributes come from ModeManager through the infos above.</summary>
        public IEnumerable<Host.IDriverAttribute> CreateModeAttributes(Host.AttributeCreationInfo attributeCreationInfo)
        {
            var signal = SpectrumMode.SignalSelector;
            var interval = AttributeFactory.CreateAutoLevelMeasurementIntervalAttribute(signal, SpectrumMode.MeasurementIntervalTag, 10e-3, new DefaultDoubleRangeChecker(1e-6, 10));
            var attributes = new List<Host.IDriverAttribute>
            {
                Double(SpectrumMode.CenterFrequencyId, "Center Frequency", SpectrumMode.CenterFrequencyTag, "Frequency", Units.Hertz, 0, 26.5e9),
                Double(SpectrumMode.SpanId, "Span", SpectrumMode.SpanTag, "Frequency", Units.Hertz, 0, 1e9),
                Double(SpectrumMode.RbwId, "RBW", SpectrumMode.RbwTag, "Frequency", Units.Hertz, 1, 10e6),
                Double(SpectrumMode.ReferenceLevelId, "Reference Level", SpectrumMode.ReferenceLevelTag, "Amplitude", Units.Dbm, SpectrumModeOperations.MinimumReferenceLevel, SpectrumModeOperations.MaximumReferenceLevel),
                Double(SpectrumMode.ToneFrequencyId, "Tone Frequency", SpectrumMode.ToneFrequencyTag, "Signal", Units.Hertz, 0, 26.5e9),
                Double(SpectrumMode.ToneLevelId, "Tone Level", SpectrumMode.ToneLevelTag, "Signal", Units.Dbm, -200, 30),
                Double(SpectrumMode.PeakThresholdId, "Peak Threshold", SpectrumMode.PeakThresholdTag, "Marker", Units.Dbm, -200, 30),
                AttributeFactory.CreateMeasurementEnabledAttribute(AttributeAccess.ReadWrite, UpdateBehavior.RequiresCommit, SpectrumMode.MeasurementEnabledId,
                    SpectrumMode.TracesEnabledId, signal, true, false, "Spectrum Enabled", SpectrumMode.MeasurementEnabledTag, "Measurement", new DefaultStateChecker(), true),
                AttributeFactory.CreateFloatSpectrumAttribute(AttributeAccess.ReadOnly, UpdateBehavior.Manual, 0, signal, true, "Spectrum", SpectrumMode.SpectrumTag,
                    "Results", new MeasurementResultStateChecker(SpectrumMode.MeasurementEnabledTag), FetchSpectrum, new DefaultMetricUnitsChecker(Units.Dbm)),
                AttributeFactory.CreateTriggerTypeAttribute(SpectrumMode.TriggerTypeId, signal, SpectrumMode.TriggerTypeTag, "Trigger",
                    (int)RFmxInstrMXTriggerType.None, SpectrumMode.DigitalEdgeSourceId, SpectrumMode.IQPowerEdgeSourceId),
                // The project's force-trigger button (no AttributeFactory call makes it); it is what reaches IModeOperations.SendSoftwareEdgeTrigger.
                new ForceTriggerAttribute(SpectrumMode.TriggerTypeTag),
                interval,
                AttributeFactory.CreateAutoLevelAttribute(SpectrumMode.AutoLevelTag, new DefaultStateChecker(), interval),
            };
            attributes.AddRange(CreateMarkerAttributes());
            return attributes;
        }

        public IEnumerable<Host.IRepeatedAttributesCollection> CreateModeRepeatedAttributesCollections(IEnumerable<Host.IDriverAttribute> modeAttributes)
            => Enumerable.Empty<Host.IRepeatedAttributesCollection>();

        public Host.IMarkerCollection CreateModeMarkerCollection() => new SpectrumMarkerCollection();

        public IEnumerable<Host.IMeasurement> CreateMeasurements(IEnumerable<Host.IDriverAttribute> modeAttributes, Host.IMarkerCollection modeMarkerCollection, Host.AttributeCreationInfo attributeCreationInfo)
            => new[] { new SpectrumMeasurement(SpectrumMode.Name, modeAttributes.Where(attribute => attribute.Grouping == "Results").ToList()) };

        public Host.IModeSettingsPanel CreateSettingsPanel() => new SpectrumSettingsPanel(SelectedPortAttributeInfo, DeembeddingFilePathAttributeInfo);

        /// <summary>The settings the driver does not know defaults for: written with the attributes' values when a session starts.</summary>
        public IEnumerable<Host.IDriverAttribute> GetAttributesThatOverrideDriverDefault(IDictionary<string, Host.IDriverAttribute> modeAttributesByTag, IDictionary<string, Host.IRepeatedAttributesCollection> modeRepeatedAttributesCollectionsByIndexTag)
            => _configurationTags.Concat(new[] { SpectrumMode.ToneFrequencyTag, SpectrumMode.ToneLevelTag, SpectrumMode.PeakThresholdTag, SpectrumMode.MeasurementEnabledTag }).Select(tag => modeAttributesByTag[tag]);

        /// <summary>Auto level changes the reference level on the driver, so it is read back after an error too.</summary>
        public IEnumerable<Host.IDriverAttribute> GetAttributesThatNeedToBeQueriedInErroredState(IDictionary<string, Host.IDriverAttribute> modeAttributesByTag, IEnumerable<Host.IDriverAttribute> attributes)
            => new[] { modeAttributesByTag[SpectrumMode.ReferenceLevelTag] };

        public IEnumerable<string> GetDataCaptureConfigurationAttributesTag() => _configurationTags;

        public IEnumerable<string> GetSupportedMeasurements() => new[] { SpectrumMode.Name };

        private static int FetchSpectrum(NationalInstruments.InstrumentFramework.RFmx.RFSigAn.IDriverOperations driverOperations, string selectorString, double timeout, ref NationalInstruments.Spectrum<float> spectrum)
        {
            spectrum = ((SpectrumModeOperations)driverOperations.ModeOperations).FetchSpectrum(timeout);
            return 0;
        }

        private static IRFmxAttribute Double(int identifier, string label, string tag, string grouping, Units units, double minimum, double maximum)
            => AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadWrite, UpdateBehavior.RequiresCommit, identifier, SpectrumMode.SignalSelector, true, false,
                label, tag, grouping, new DefaultStateChecker(), SpectrumMode.Defaults[identifier], new DefaultMetricUnitsChecker(units),
                new DefaultDoubleRangeChecker(minimum, maximum), units == Units.Hertz ? new FrequencyFormatter() : new LogUnitsFormatter());

        /// <summary>One marker (index 0) on the spectrum trace, with the companions that MarkerTypeAttribute looks up by tag.</summary>
        private static IEnumerable<Host.IDriverAttribute> CreateMarkerAttributes()
        {
            var marker = SpectrumMode.MarkerSelector;
            var traceTags = new Dictionary<long, string> { { 0, SpectrumMode.SpectrumTag } };
            var markerTypes = new Dictionary<long, Host.MarkerType> { { 0, Host.MarkerType.Off }, { 1, Host.MarkerType.Normal }, { 2, Host.MarkerType.Delta }, { 3, Host.MarkerType.Fixed } };
            var markerX = AttributeFactory.CreateMarkerXLocationAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, SpectrumMode.MarkerXId, marker, true,
                "X Location", SpectrumMode.MarkerXTag, "Marker", 0, new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                SpectrumMode.MarkerTypeTag, 0, SpectrumMode.MarkerTraceTag, traceTags);
            return new Host.IDriverAttribute[]
            {
                AttributeFactory.CreateIntegerCoercibleAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, 0, SpectrumMode.SignalSelector, false, false,
                    "Number of Markers", SpectrumMode.NumberOfMarkersTag, "Marker", new DefaultStateChecker(), 1, new DefaultMetricUnitsChecker(Units.None), new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Range(1, 1)),
                AttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadWrite, UpdateBehavior.Configure, 0, marker, false, false, "Trace",
                    SpectrumMode.MarkerTraceTag, "Marker", new DefaultStateChecker(), new Dictionary<long, string> { { 0, "Spectrum" } }, 0L),
                AttributeFactory.CreateMarkerTypeAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, SpectrumMode.MarkerTypeId, marker, true, "Marker Type",
                    SpectrumMode.MarkerTypeTag, "Marker", new MarkerTypeStateChecker(SpectrumMode.MarkerTraceTag, marker, traceTags),
                    markerTypes.ToDictionary(pair => pair.Key, pair => pair.Value.ToString()), 0L, SpectrumMode.NumberOfMarkersTag, SpectrumMode.MarkerXTag,
                    SpectrumMode.MarkerYTag, SpectrumMode.MarkerTraceTag, SpectrumMode.MarkerTypeTag, SpectrumMode.ReferenceMarkerTag,
                    SpectrumMode.FixedReferenceDeltaTag, traceTags, markerTypes),
                AttributeFactory.CreateReferenceMarkerAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, SpectrumMode.ReferenceMarkerId, marker,
                    "Reference Marker", SpectrumMode.ReferenceMarkerTag, "Marker", new Dictionary<long, string> { { -1, "None" } }, -1L, 0,
                    SpectrumMode.MarkerTypeTag, SpectrumMode.NumberOfMarkersTag),
                AttributeFactory.CreateBooleanAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, 0, marker, false, false, "Fixed Reference",
                    SpectrumMode.FixedReferenceDeltaTag, "Marker", new DefaultStateChecker(), false),
                markerX,
                AttributeFactory.CreateMarkerYLocationAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, SpectrumMode.MarkerYId, marker, true,
                    "Y Location", SpectrumMode.MarkerYTag, "Marker", 0, new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    SpectrumMode.MarkerTypeTag, 0, SpectrumMode.MarkerTraceTag, traceTags, SpectrumMode.MarkerXId),
                AttributeFactory.CreateMarkerPeakSearchAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, 0, marker, true, "Peak Search",
                    SpectrumMode.PeakSearchTag, "Marker", new DefaultStateChecker(),
                    Enum.GetValues<Host.MarkerPeakSearch>().ToDictionary(value => value, value => value.ToString()), Host.MarkerPeakSearch.None, markerX),
            };
        }
    }

    /// <summary>The mode's markers: one marker on the spectrum trace, known by its attribute tags.</summary>
    public sealed class SpectrumMarkerCollection : Host.IMarkerCollection
    {
        public IReadOnlyList<string> MarkerTypeTags { get; } = new[] { SpectrumMode.MarkerTypeTag };
    }

    /// <summary>The mode's one measurement and its result attributes.</summary>
    public sealed class SpectrumMeasurement : Host.IMeasurement
    {
        public SpectrumMeasurement(string name, IReadOnlyList<Host.IDriverAttribute> resultAttributes)
        {
            Name = name;
            ResultAttributes = resultAttributes;
        }

        public string Name { get; }

        public IReadOnlyList<Host.IDriverAttribute> ResultAttributes { get; }
    }

    /// <summary>The mode's panel: the base class lays out the instrument tier 2; this adds the trigger and the mode's own groups.</summary>
    public sealed class SpectrumSettingsPanel : BaseRFSigAnModeSettingsPanel
    {
        private static readonly Dictionary<string, IList<string>> _modeGroups = new Dictionary<string, IList<string>>
        {
            { "Frequency", new[] { SpectrumMode.CenterFrequencyTag, SpectrumMode.SpanTag, SpectrumMode.RbwTag } },
            { "Amplitude", new[] { SpectrumMode.ReferenceLevelTag, SpectrumMode.MeasurementIntervalTag, SpectrumMode.AutoLevelTag } },
            { "Signal", new[] { SpectrumMode.ToneFrequencyTag, SpectrumMode.ToneLevelTag } },
            { "Marker", new[] { SpectrumMode.MarkerTypeTag, SpectrumMode.MarkerXTag, SpectrumMode.MarkerYTag, SpectrumMode.PeakSearchTag, SpectrumMode.PeakThresholdTag } },
        };

        public SpectrumSettingsPanel(RFmxAttributeInfo selectedPortAttributeInfo, RFmxAttributeInfo deembeddingFilePathAttributeInfo)
            : base(selectedPortAttributeInfo, deembeddingFilePathAttributeInfo)
        {
        }

        public override string ModeName => SpectrumMode.Name;

        public override void CreateTriggerSection(Host.ISettingsPanelViewModelAttributeBuilder builder, Host.ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder,
            Dictionary<string, Host.IDriverAttribute> attributeDictionary, Func<Host.IEnumAttribute<long>, Host.IBooleanAttribute, IDisposable> createTriggerHeaderSectionAction)
        {
            using (createTriggerHeaderSectionAction((Host.IEnumAttribute<long>)attributeDictionary[SpectrumMode.TriggerTypeTag],
                (Host.IBooleanAttribute)attributeDictionary[ForceTriggerAttribute.ForceTriggerAttributeTag]))
            {
            }
        }

        public override Host.ViewModelAttributeListCreatorDelegate CreateTriggerTier2ViewModelAttributeListCreatorDelegate(
            Host.ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, Host.IDriverAttribute> attributeDictionary)
            => () => tierTwoSettingsPanelBuilder.CreateGroupWithAttributes("Trigger", tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(
                new[] { SpectrumMode.TriggerTypeTag, ForceTriggerAttribute.ForceTriggerAttributeTag }, attributeDictionary));

        public override IEnumerable<Host.IInstrumentPanelsTierTwoListItem> CreateAdditionalModeTierTwoListItems(Host.ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, Host.IDriverAttribute> attributeDictionary, Dictionary<string, Host.IRepeatedAttributesCollection> attributeCollectionDictionary)
            => new[] { new TierTwoListItem(SpectrumMode.Name, () => tierTwoSettingsPanelBuilder.CreateGroupViewModelAttributes(attributeDictionary, _modeGroups)) };

        /// <summary>One entry of the tier-2 list: its title and what it shows when opened.</summary>
        public sealed class TierTwoListItem : Host.IInstrumentPanelsTierTwoListItem
        {
            public TierTwoListItem(string title, Host.ViewModelAttributeListCreatorDelegate createViewModelAttributes)
            {
                Title = title;
                CreateViewModelAttributes = createViewModelAttributes;
            }

            public string Title { get; }

            public Host.ViewModelAttributeListCreatorDelegate CreateViewModelAttributes { get; }
        }
    }
}
