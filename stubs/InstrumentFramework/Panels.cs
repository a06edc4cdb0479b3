// Stand-in for the host framework's settings-panel contracts: the tier-1/tier-2 panel builder
// interfaces that a mode's settings panel is laid out through, and the view-model attributes
// they return (plain records of what they show).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    public interface IViewModelAttribute
    {
        string Label { get; }

        IEnumerable<IViewModelAttribute> Children { get; }
    }

    public interface IGroupViewModelAttribute : IViewModelAttribute
    {
    }

    public interface IAttributeUpdateStrategy
    {
    }

    /// <summary>A view-model attribute: an attribute, or a group with its children.</summary>
    public class ViewModelAttribute : IGroupViewModelAttribute
    {
        public ViewModelAttribute(IAttribute attribute, IViewModelAttribute parent)
        {
            Attribute = attribute;
            Label = attribute?.Label;
            Parent = parent;
        }

        public ViewModelAttribute(string label, IEnumerable<IViewModelAttribute> children)
        {
            Label = label;
            Children = children;
        }

        public IAttribute Attribute { get; }

        public IViewModelAttribute Parent { get; }

        public string Label { get; }

        public IEnumerable<IViewModelAttribute> Children { get; } = Array.Empty<IViewModelAttribute>();
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>An entry of the tier-2 list: its title and what it shows when opened.</summary>
    public interface IInstrumentPanelsTierTwoListItem
    {
        string Title { get; }

        ViewModelAttributeListCreatorDelegate CreateViewModelAttributes { get; }
    }

    public interface ISettingsPanelViewModelAttributeBuilder
    {
    }

    public static class ViewModelAttributeListCreators
    {
    }

    public delegate IEnumerable<IViewModelAttribute> ViewModelAttributeListCreatorDelegate();

    public interface ISettingsPanelBuilder
    {
        IAttributeUpdateStrategy UpdateStrategy { get; }

        void CreateDeembeddingPopup(EnumAttribute<RF.Port> selectedPortAttribute, EnumAttribute<string> activeTableNameAttribute, bool isInterpolationTypeSupported);
    }

    public interface ITierOneSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> tags, Dictionary<string, IDriverAttribute> attributeDictionary);

        IViewModelAttribute CreateHeaderViewModelAttributeFromTag(string tag, Dictionary<string, IDriverAttribute> attributeDictionary);
    }

    public interface ITierTwoSettingsPanelBuilder : ISettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<string> tags, Dictionary<string, IDriverAttribute> attributeDictionary);

        IEnumerable<IViewModelAttribute> CreateGroupWithAttributes(string groupName, IEnumerable<IViewModelAttribute> attributes);

        IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IList<string>> tagsByGroup);

        IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, IEnumerable<(string, string)> autoAndValueTags);

        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromCollection(string indexTag, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary, IEnumerable<string> tags);

        IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributesFromCollection(Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary, string indexTag, IEnumerable<(string, string)> autoAndValueTags);
    }

    /// <summary>A mode's settings panel, laid out through the host's panel builders.</summary>
    public interface IModeSettingsPanel
    {
        string ModeName { get; }

        IEnumerable<IViewModelAttribute> CreateInstrumentTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary);

        ViewModelAttributeListCreatorDelegate CreateInstrumentTier2ViewModelAttributeListCreatorDelegate(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);

        IEnumerable<IViewModelAttribute> CreateDeembeddingViewModelAttributeList(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary);

        (IViewModelAttribute tier1Header, IEnumerable<IViewModelAttribute> tier1Attributes) CreateSignalTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary);

        ViewModelAttributeListCreatorDelegate CreateTriggerTier2ViewModelAttributeListCreatorDelegate(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary);

        IEnumerable<IInstrumentPanelsTierTwoListItem> CreateAdditionalModeTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);

        IEnumerable<IViewModelAttribute> CreateLimitedConfigurationChangeViewModelAttribute(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary);
    }

    /// <summary>
    /// The host's panel builder, as a plain recorder: it makes a view-model attribute for each
    /// attribute it is given, and a group for each group, and keeps every group it made.
    /// </summary>
    public sealed class SettingsPanelBuilder : ITierOneSettingsPanelBuilder, ITierTwoSettingsPanelBuilder
    {
        public List<IViewModelAttribute> Groups { get; } = new List<IViewModelAttribute>();

        public List<string> Popups { get; } = new List<string>();

        public IAttributeUpdateStrategy UpdateStrategy => null;

        public void CreateDeembeddingPopup(EnumAttribute<RF.Port> selectedPortAttribute, EnumAttribute<string> activeTableNameAttribute, bool isInterpolationTypeSupported)
            => Popups.Add($"{selectedPortAttribute.CurrentValueAsString}:{activeTableNameAttribute.CurrentValueAsString}");

        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> tags, Dictionary<string, IDriverAttribute> attributeDictionary)
            => CreateViewModelAttributesFromTags(tags.SelectMany(row => row), attributeDictionary);

        public IViewModelAttribute CreateHeaderViewModelAttributeFromTag(string tag, Dictionary<string, IDriverAttribute> attributeDictionary)
            => CreateViewModelAttributesFromTags(new[] { tag }, attributeDictionary).FirstOrDefault();

        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<string> tags, Dictionary<string, IDriverAttribute> attributeDictionary)
            => tags.Where(attributeDictionary.ContainsKey).Select(tag => (IViewModelAttribute)new ViewModelAttribute(attributeDictionary[tag], null)).ToList();

        public IEnumerable<IViewModelAttribute> CreateGroupWithAttributes(string groupName, IEnumerable<IViewModelAttribute> attributes)
        {
            var group = new ViewModelAttribute(groupName, attributes.ToList());
            Groups.Add(group);
            return new[] { group };
        }

        public IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IList<string>> tagsByGroup)
            => tagsByGroup.SelectMany(group => CreateGroupWithAttributes(group.Key, CreateViewModelAttributesFromTags(group.Value, attributeDictionary))).ToList();

        public IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, IEnumerable<(string, string)> autoAndValueTags)
            => autoAndValueTags.SelectMany(pair => CreateViewModelAttributesFromTags(new[] { pair.Item1, pair.Item2 }, attributeDictionary)).ToList();

        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromCollection(string indexTag, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary, IEnumerable<string> tags)
            => CollectionAttributes(attributeCollectionDictionary[indexTag], tags.ToList());

        public IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributesFromCollection(Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary, string indexTag, IEnumerable<(string, string)> autoAndValueTags)
            => CollectionAttributes(attributeCollectionDictionary[indexTag], autoAndValueTags.SelectMany(pair => new[] { pair.Item1, pair.Item2 }).ToList());

        /// <summary>The attributes of every group of the collection whose tags are named, in the order of the tags.</summary>
        private static IEnumerable<IViewModelAttribute> CollectionAttributes(IRepeatedAttributesCollection collection, IList<string> tags)
            => collection.Groups.SelectMany(group => tags.SelectMany(tag => group.Attributes.Where(attribute => attribute.Tag == tag)))
                .Select(attribute => (IViewModelAttribute)new ViewModelAttribute(attribute, null)).ToList();
    }
}
