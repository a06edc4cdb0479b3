/*
 * Supplies the shared parts of a mode's settings panel and leaves the mode-specific sections (mode
 * name, tier-two instrument and trigger delegates, trigger section, de-embedding list, extra
 * tier-two items) abstract. Each concrete method passes one of the static tag tables below,
 * together with the caller's attribute dictionary, to a tier-one or tier-two builder, which turns
 * the tags into view-model attributes. The dictionaries are keyed by tag strings, such as
 * InstrAttributeTag names turned into text with ToString, so the tables must use that same form.
 * The tag tables are static and read-only, so every panel instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Debug;
using static NationalInstruments.InstrumentFramework.RFSigAn.ViewModelAttributeListCreators;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Provides a base implementation for <see cref="NationalInstruments.InstrumentFramework.RFSigAn.IModeSettingsPanel">IModeSettingsPanel</see>.
    /// </summary>
    public abstract class BaseModeSettingsPanel : NationalInstruments.InstrumentFramework.RFSigAn.IModeSettingsPanel
    {
        /// <summary>
        /// A jagged table read as rows of columns, as the projection in
        /// CreateInstrumentTier1ViewModelAttributes shows. It holds one row with one tag, so the
        /// instrument tier-one section gets only the frequency reference source.
        /// </summary>
        private static readonly string[][] _instrumentTier1Tags = new[]
        {
            new[]
            {
                InstrAttributeTag.FrequencyReference_Source.ToString(),
            },
        };

        /// <summary>
        /// One row with only the result-names tag. The signal-name tag is not listed here because
        /// CreateSignalTier1ViewModelAttributes builds it separately as the header.
        /// </summary>
        private static readonly string[][] _signalTier1AttributeTags = new[]
        {
            new[]
            {
                ResultNameEnumAttribute.ResultNamesAttributeTag,
            },
        };

        /// <summary>
        /// One row with only the limited-configuration-change tag, shared by every call to
        /// CreateLimitedConfigurationChangeViewModelAttribute.
        /// </summary>
        private static readonly string[][] _limitedConfigurationChangeAttributeTags = new[]
        {
            new[]
            {
                LimitedConfigurationChangeAttribute.LimitedConfigurationChangeAttributeTag,
            },
        };

        /// <summary>
        /// A flat array, not a jagged one, because it goes to the tier-two builder. It lists the
        /// source, frequency and exported terminal of the frequency reference, and they are handed
        /// to the builder in this order.
        /// </summary>
        private static readonly string[] _frequencyReferenceTier2Tags = new[]
        {
            InstrAttributeTag.FrequencyReference_Source.ToString(),
            InstrAttributeTag.FrequencyReference_Frequency.ToString(),
            InstrAttributeTag.ExportingSignals_FrequencyReferenceExportedTerminal.ToString(),
        };

        /// <summary>
        /// Group title passed to CreateGroupWithAttributes, so the three frequency reference
        /// settings appear under one block.
        /// </summary>
        private const string FrequencyReferenceBlock = "Frequency Reference";

        /// <inheritdoc />
        public abstract string ModeName { get; }

        /// <inheritdoc/>
        public IEnumerable<IViewModelAttribute> CreateInstrumentTier1ViewModelAttributes(
            NationalInstruments.InstrumentFramework.RFSigAn.ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, 
            Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary)
        {
            // The result is copied into a new list, so callers get a filled list and not the
            // builder's own sequence.
            var attributes = new List<IViewModelAttribute>();
            // The Select projection only reshapes the jagged array into nested sequences. Calling
            // ToString on a string gives back the same text, so the tags reach the builder
            // unchanged.
            attributes.AddRange(tierOneSettingsPanelBuilder.CreateViewModelAttributesFromTags(_instrumentTier1Tags.Select(row => row.Select(column => column.ToString()))
                                                                                                                   ,attributeDictionary));
            return attributes;
        }

        /// <inheritdoc/>
        public abstract ViewModelAttributeListCreatorDelegate CreateInstrumentTier2ViewModelAttributeListCreatorDelegate(
            NationalInstruments.InstrumentFramework.RFSigAn.ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, 
            Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary,
            Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection> attributeCollectionDictionary);

        /// <inheritdoc/>
        public abstract IEnumerable<IViewModelAttribute> CreateDeembeddingViewModelAttributeList(
            NationalInstruments.InstrumentFramework.RFSigAn.ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, 
            Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary);

        /// <inheritdoc/>
        public (IViewModelAttribute tier1Header, IEnumerable<IViewModelAttribute> tier1Attributes) CreateSignalTier1ViewModelAttributes(NationalInstruments.InstrumentFramework.RFSigAn.ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary)
        {
            // Header
            var header = tierOneSettingsPanelBuilder.CreateHeaderViewModelAttributeFromTag(SignalNameEnumAttribute.SignalNamesAttributeTag, attributeDictionary);

            // Attributes
            var attributes = tierOneSettingsPanelBuilder.CreateViewModelAttributesFromTags(_signalTier1AttributeTags, attributeDictionary);
            // The caller gets the header built from the signal-name tag and the body built from
            // the result-names table as one tuple.
            return (header, attributes);
        }

        /// <inheritdoc />
        public abstract void CreateTriggerSection(
            ISettingsPanelViewModelAttributeBuilder builder,
            NationalInstruments.InstrumentFramework.RFSigAn.ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder,
            Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary,
            Func<NationalInstruments.InstrumentFramework.RFSigAn.IEnumAttribute<long>, NationalInstruments.InstrumentFramework.RFSigAn.IBooleanAttribute, IDisposable> createTriggerHeaderSectionAction);

        /// <inheritdoc />
        public abstract ViewModelAttributeListCreatorDelegate CreateTriggerTier2ViewModelAttributeListCreatorDelegate(
            NationalInstruments.InstrumentFramework.RFSigAn.ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary);

        /// <inheritdoc/>
        public abstract IEnumerable<IInstrumentPanelsTierTwoListItem> CreateAdditionalModeTierTwoListItems(
            NationalInstruments.InstrumentFramework.RFSigAn.ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary,
            Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection> attributeCollectionDictionary);


        /// <inheritdoc/>
        public IEnumerable<IViewModelAttribute> CreateLimitedConfigurationChangeViewModelAttribute(NationalInstruments.InstrumentFramework.RFSigAn.ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary)
        {
            // Returns the builder's sequence as it is, with no copy, unlike the instrument
            // tier-one method.
            return tierOneSettingsPanelBuilder.CreateViewModelAttributesFromTags(_limitedConfigurationChangeAttributeTags
                , attributeDictionary);
        }

        /// <inheritdoc/>
        public NationalInstruments.InstrumentFramework.RFSigAn.BooleanAttribute GetDeembeddingAppliedAttribute(IDictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary)
        {
            // The indexer throws when the de-embedding-applied tag is missing from the dictionary.
            // The as-cast returns null when the entry exists but is not a BooleanAttribute.
            return attributeDictionary[InstrAttributeTag.DeembeddingApplied.ToString()] as NationalInstruments.InstrumentFramework.RFSigAn.BooleanAttribute;
        }

        /// <summary>
        /// Helper for subclasses that build their tier-two instrument list. It turns the frequency
        /// reference tags into attributes and wraps them in a group titled by
        /// FrequencyReferenceBlock. It returns whatever CreateGroupWithAttributes returns for that
        /// group.
        /// </summary>
        protected static IEnumerable<IViewModelAttribute> CreateInstrumentTier2FrequencyReferenceGroup(NationalInstruments.InstrumentFramework.RFSigAn.ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary)
        {
            var attributes = new List<IViewModelAttribute>();
            attributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(_frequencyReferenceTier2Tags, attributeDictionary));
            return tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(FrequencyReferenceBlock, attributes);
        }

        /// <summary>
        /// Initializes the LoadS2PFileAt tier 2 UI action button actuator with LoadS2PFileActionControlActuator object.
        /// </summary>
        /// <param name="selectedPortAttribute">The selected port on which the selected deembedding table is loaded.</param>
        /// <param name="activeTableNameAttribute">Name of the deembedding table to be loaded.</param>
        /// <param name="tierTwoSettingsPanelBuilder">Build Tier2 instrument panel.</param>
        /// <param name="attributeDictionary">Dictionary of all the attributes.</param>
        /// <param name="isInterpolationTypeSupported">True if mode supports interpolation type, false otherwise.</param>
        protected void InitializeLoadS2PFileActionButton(
            NationalInstruments.InstrumentFramework.RFSigAn.EnumAttribute<NationalInstruments.InstrumentFramework.RF.Port> selectedPortAttribute,
            NationalInstruments.InstrumentFramework.RFSigAn.EnumAttribute<string> activeTableNameAttribute,
            NationalInstruments.InstrumentFramework.RFSigAn.ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeDictionary,
            bool isInterpolationTypeSupported)
        {
            // Retrieve 'LoadS2PFileAt' tier2 action button attribute
            var loadS2PFileActionButtonAttribute = attributeDictionary[InstrAttributeTag.DeembeddingLoadS2PFileActionButton.ToString()] as NationalInstruments.InstrumentFramework.RFSigAn.ActionAttribute;

            // Get the IDriverActuator object associated with 'LoadS2PFileAt' action button.
            var loadS2PFileCustomVisualStrategy = loadS2PFileActionButtonAttribute?.CustomVisualStrategy as LoadS2PFileCustomVisualStrategy;

            // A missing dictionary entry still throws at the indexer above. The null-conditional
            // chain skips initialization without error only when the entry is not an
            // ActionAttribute or its visual strategy is not a LoadS2PFileCustomVisualStrategy.
            loadS2PFileCustomVisualStrategy?.Initialize(selectedPortAttribute, activeTableNameAttribute, tierTwoSettingsPanelBuilder, isInterpolationTypeSupported);
        }
    }
}
