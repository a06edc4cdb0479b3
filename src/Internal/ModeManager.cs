/*
 * Builds the per-mode configuration for the signal analyzer by combining a shared instrument
 * factory with the mode factory it looks up by mode name. Most public methods fetch the mode
 * factory from _modeFactories on each call. They then either delegate to it or join the instrument
 * factory's output with the mode factory's, always putting the instrument part first.
 * CreateModeAttributes produces the attribute set. Later methods index into tag-keyed dictionaries
 * that must hold the tags of those attributes. The only state is the two factories plus the mode
 * list and default mode read in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class ModeManager : IModeManager
    {
        private readonly IModeFactories _modeFactories;
        private readonly IInstrFactory _instrFactory;
        /// <summary>
        /// Tags of the signal-name and result-name enum attributes that CreateModeAttributes adds
        /// for every mode; GetAttributesInvalidatingConfiguration returns the attributes stored
        /// under these two tags.
        /// </summary>
        private static readonly string[] _attributeTagsCausingConfigurationChange = new[]
        {
            SignalNameEnumAttribute.SignalNamesAttributeTag,
            ResultNameEnumAttribute.ResultNamesAttributeTag
        };

        /// <summary>
        /// Data-capture tag shared by all modes, placed ahead of the mode's own tags in
        /// GetDataCaptureConfigurationAttributesTag.
        /// </summary>
        private static readonly string[] _attributesForDataCaptureConfiguration = new[]
        {
            InstrAttributeTag.FrequencyReference_Source.ToString()
        };

        public ModeManager(IModeFactories modeFactories, IInstrFactory instrFactory)
        {
            _modeFactories = modeFactories;
            _instrFactory = instrFactory;

            // DefaultMode is the first entry the factories report; First() throws
            // InvalidOperationException when that list is empty, so a manager cannot be built
            // without at least one mode.
            SupportedModes = _modeFactories.GetAvailableModes();
            DefaultMode = SupportedModes.First();
        }

        public IEnumerable<string> SupportedModes { get; }

        public string DefaultMode { get; }

        /// <summary>
        /// Assembles a mode's attributes in a fixed order: three common attributes, then the
        /// instrument attributes, then the selected-port, de-embedding and
        /// limited-configuration-change attributes built from the mode factory's info, and last the
        /// mode's own attributes. For each of those three, the factory's IsSupported flag picks
        /// either a working attribute or a no-op one, so every mode gets an entry for each.
        /// </summary>
        public IEnumerable<IDriverAttribute> CreateModeAttributes(string mode, AttributeCreationInfo attributeCreationInfo)
        {
            List<IDriverAttribute> driverAttributes = new List<IDriverAttribute>();
            IModeFactory modeFactory = _modeFactories.GetModeFactory(mode);

            driverAttributes.Add(new ForceAllTracesEnabledAttribute());
            driverAttributes.Add(AttributeFactory.CreateSignalNameEnumAttribute());
            driverAttributes.Add(AttributeFactory.CreateResultNameEnumAttribute());
            driverAttributes.AddRange(_instrFactory.CreateInstrAttributes(attributeCreationInfo));
            // The selected-port attribute is built first and kept in a local because the
            // de-embedding file path attribute is created with a reference to this same instance,
            // whether or not either is supported.
            SelectedPortAttribute selectedPortAttribute = CreateSelectedPortAttribute(modeFactory, attributeCreationInfo);
            driverAttributes.Add(selectedPortAttribute);
            driverAttributes.Add(CreateDeembedingFilePathAttribute(modeFactory, selectedPortAttribute));
            driverAttributes.Add(CreateLimitedConfigurationChangeAttribute(modeFactory));
            driverAttributes.AddRange(modeFactory.CreateModeAttributes(attributeCreationInfo));
            return driverAttributes;
        }

        /// <summary>
        /// Returns the shared frequency-reference-source tag followed by the mode factory's tags;
        /// duplicates between the two lists are not removed.
        /// </summary>
        public IEnumerable<string> GetDataCaptureConfigurationAttributesTag(string mode)
        {
            List<string> dataCaptureConfigurationAttributesTag = new List<string>();
            IModeFactory modeFactory = _modeFactories.GetModeFactory(mode);

            dataCaptureConfigurationAttributesTag.AddRange(_attributesForDataCaptureConfiguration);
            dataCaptureConfigurationAttributesTag.AddRange(modeFactory.GetDataCaptureConfigurationAttributesTag());
            return dataCaptureConfigurationAttributesTag;
        }

        /// <summary>
        /// Instrument-level repeated collections come first, then the mode's, which the mode
        /// factory builds from the modeAttributes passed in.
        /// </summary>
        public IEnumerable<IRepeatedAttributesCollection> CreateModeRepeatedAttributesCollections(string mode,
            IEnumerable<IDriverAttribute> modeAttributes)
        {
            IModeFactory modeFactory = _modeFactories.GetModeFactory(mode);
            List<IRepeatedAttributesCollection> modeRepeatedAttributesCollections = new List<IRepeatedAttributesCollection>();
            modeRepeatedAttributesCollections.AddRange(_instrFactory.CreateInstrRepeatedAttributesCollections());

            modeRepeatedAttributesCollections.AddRange(modeFactory.CreateModeRepeatedAttributesCollections(modeAttributes));
            return modeRepeatedAttributesCollections;
        }

        public IMarkerCollection CreateModeMarkerCollection(string mode)
        {
            return _modeFactories.GetModeFactory(mode).CreateModeMarkerCollection();
        }

        public IModeSettingsPanel CreateModeSettingsPanel(string mode)
        {
            return _modeFactories.GetModeFactory(mode).CreateSettingsPanel();
        }

        public IEnumerable<IMeasurement> CreateMeasurements(string mode,
            IEnumerable<IDriverAttribute> modeAttributes,
            IMarkerCollection modeMarkerCollection,
            AttributeCreationInfo attributeCreationInfo)
        {
            // Measurements are sorted by Name with the default string comparison; OrderBy is
            // deferred, so the sort runs again each time the returned sequence is enumerated.
            return _modeFactories.GetModeFactory(mode)
                .CreateMeasurements(modeAttributes, modeMarkerCollection, attributeCreationInfo)
                .OrderBy(m => m.Name);
        }

        /// <summary>
        /// Concatenates instrument-level overrides, chosen from the attribute dictionary alone,
        /// with mode-level overrides, which also receive the repeated collections keyed by index
        /// tag.
        /// </summary>
        public IEnumerable<IDriverAttribute> GetAttributesThatOverrideDriverDefault(string mode,
            IDictionary<string, IDriverAttribute> modeAttributesByTag,
            IDictionary<string, IRepeatedAttributesCollection> modeRepeatedAttributesCollectionsByIndexTag)
        {
            List<IDriverAttribute> driverDefaultOverridingAttributes = new List<IDriverAttribute>();
            driverDefaultOverridingAttributes.AddRange(_instrFactory.GetAttributesThatOverrideDriverDefault(modeAttributesByTag));
            IModeFactory modeFactory = _modeFactories.GetModeFactory(mode);
            driverDefaultOverridingAttributes.AddRange(
                modeFactory.GetAttributesThatOverrideDriverDefault(
                    modeAttributesByTag,
                    modeRepeatedAttributesCollectionsByIndexTag));

            return driverDefaultOverridingAttributes;
        }

        /// <summary>
        /// Instrument-level attributes come first and are picked from the dictionary alone; the
        /// mode factory also receives the caller's attributes sequence to choose from.
        /// </summary>
        public IEnumerable<IDriverAttribute> GetAttributesThatNeedToBeQueriedInErroredState(
            string mode,
            IDictionary<string, IDriverAttribute> modeAttributesByTag,
            IEnumerable<IDriverAttribute> attributes)
        {
            List<IDriverAttribute> attributesThatNeedToBeQueriedInErroredState = new List<IDriverAttribute>();
            attributesThatNeedToBeQueriedInErroredState.AddRange(_instrFactory.GetAttributesThatNeedTobeQueriedInErroredState(modeAttributesByTag));
            IModeFactory modeFactory = _modeFactories.GetModeFactory(mode);
            attributesThatNeedToBeQueriedInErroredState.AddRange(
                modeFactory.GetAttributesThatNeedToBeQueriedInErroredState(modeAttributesByTag, attributes));
            return attributesThatNeedToBeQueriedInErroredState;
        }

        public IEnumerable<IDriverAttribute> GetSFPOnlyAttributesThatParticipateInExchangeConfiguration(
            string mode,
            IDictionary<string, IDriverAttribute> modeAttributesByTag)
        {
            // Maps each tag the mode factory names to its attribute. The lookup runs lazily during
            // enumeration. The dictionary indexer throws KeyNotFoundException for any tag the
            // dictionary lacks, so it must contain every tag the factory lists.
            return _modeFactories.GetModeFactory(mode)
                .GetSFPOnlyAttributeTagsThatParticipateInExchangeConfiguration()
                .Select(tag => modeAttributesByTag[tag]);
        }

        public void ResetUIOnlyAttributes(
            string mode,
            IDictionary<string, IDriverAttribute> modeAttributesByTag,
            AttributeResetReason attributeResetReason)
        {
            _modeFactories.GetModeFactory(mode).ResetUIOnlyAttributes(modeAttributesByTag, attributeResetReason);
        }

        /// <summary>
        /// Returns the signal-name and result-name attributes, in that order, looked up by tag; a
        /// dictionary missing either tag makes the indexer throw KeyNotFoundException.
        /// </summary>
        public IEnumerable<IAttribute> GetAttributesInvalidatingConfiguration(
            string mode,
            IDictionary<string, IDriverAttribute> modeAttributesByTag)
        {
            List<IAttribute> configurationInvalidatingAttributes = new List<IAttribute>();
            foreach (string attributeTag in _attributeTagsCausingConfigurationChange)
            {
                configurationInvalidatingAttributes.Add(modeAttributesByTag[attributeTag]);
            }
            return configurationInvalidatingAttributes;
        }

        public string GetModeDisplayName(string mode)
        {
            return _modeFactories.GetModeFactoryDisplayName(mode);
        }

        public string GetModeShortDisplayName(string mode)
        {
            return _modeFactories.GetModeFactoryShortDisplayName(mode);
        }

        public IEnumerable<string> GetSupportedMeasurements(string mode)
        {
            return _modeFactories.GetModeFactory(mode).GetSupportedMeasurements();
        }

        public bool IsCaptureRawIQDataSupported(string mode)
        {
            return _modeFactories.GetModeFactory(mode).IsCaptureRawIQDataSupported;
        }

        public bool IsImportGenerationConfigurationFileSupported(string mode)
        {
            return _modeFactories.GetModeFactory(mode).IsImportGenerationConfigurationFileSupported;
        }

        public string GetSelectedPortAttributeTag(string mode)
        {
            return _modeFactories.GetModeFactory(mode).SelectedPortAttributeInfo.AttributeTag;
        }

        public bool IsSelectedPortSupported(string mode)
        {
            return _modeFactories.GetModeFactory(mode).SelectedPortAttributeInfo.IsSupported;
        }

        public bool IsForceAllTracesEnabledSupported(string mode)
        {
            return _modeFactories.GetModeFactory(mode).IsForceAllTracesEnabledSupported;
        }

        /// <summary>
        /// An unsupported port yields a no-op attribute that still carries the tag and pin map
        /// service; a supported one additionally gets the identifier and selector string from the
        /// factory's info.
        /// </summary>
        private SelectedPortAttribute CreateSelectedPortAttribute(IModeFactory modeFactory, AttributeCreationInfo attributeCreationInfo)
        {
            RFmxAttributeInfo selectedPortAttributeInfo = modeFactory.SelectedPortAttributeInfo;
            if (!selectedPortAttributeInfo.IsSupported)
            {
                return AttributeFactory.CreateNoOpSelectedPortAttribute(
                    selectedPortAttributeInfo.AttributeTag,
                    attributeCreationInfo.PinMapService);
            }
            return AttributeFactory.CreateSelectedPortAttribute(
                selectedPortAttributeInfo.Identifier,
                selectedPortAttributeInfo.SelectorString,
                selectedPortAttributeInfo.AttributeTag,
                attributeCreationInfo.PinMapService);
        }

        /// <summary>
        /// Both variants receive the selected-port attribute; the no-op variant is chosen when the
        /// mode factory reports de-embedding as unsupported.
        /// </summary>
        private IDriverAttribute CreateDeembedingFilePathAttribute(IModeFactory modeFactory, SelectedPortAttribute selectedPortAttribute)
        {
            RFmxAttributeInfo deembeddingFilePathAttributeInfo = modeFactory.DeembeddingFilePathAttributeInfo;
            if (!deembeddingFilePathAttributeInfo.IsSupported)
            {
                return AttributeFactory.CreateNoOpDeembeddingFilePathAttribute(
                    deembeddingFilePathAttributeInfo.AttributeTag,
                    selectedPortAttribute);
            }
            return AttributeFactory.CreateDeembeddingFilePathAttribute(
                deembeddingFilePathAttributeInfo.AttributeTag,
                selectedPortAttribute);
        }

        /// <summary>
        /// Unlike the other two helpers, the no-op variant here takes no tag, only the supported
        /// enum value pairs, which both variants receive.
        /// </summary>
        private IDriverAttribute CreateLimitedConfigurationChangeAttribute(IModeFactory modeFactory)
        {
            RFmxEnumAttributeInfo limitedConfigurationChangeAttributeInfo = modeFactory.LimitedConfigurationChangeAttributeInfo;
            if (!limitedConfigurationChangeAttributeInfo.IsSupported)
            {
                return AttributeFactory.CreateNoOpLimitedConfigurationChangeAttribute(
                    limitedConfigurationChangeAttributeInfo.SupportedEnumValuePairs);
            }
            return AttributeFactory.CreateLimitedConfigurationChangeAttribute(
                limitedConfigurationChangeAttributeInfo.Identifier,
                limitedConfigurationChangeAttributeInfo.SelectorString,
                limitedConfigurationChangeAttributeInfo.SupportedEnumValuePairs);
        }
    }
}
