/*
 * Builds the instrument attribute list and the LO repeated-attribute collection from InstrFactory,
 * then checks their tags and selector dictionaries. The first test adds the result name and
 * limited configuration change attributes that the state checkers look up. It then runs CheckState
 * on each instrument attribute against the capabilities of model 31121.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal;
using NationalInstruments.InstrumentFramework.RFSigAn;
using Xunit;

namespace Tests
{
    public class InstrAttributesTests
    {
        [Fact]
        public void InstrumentListHasEachTagOnceAndEveryAttributeAnswers()
        {
            var instrAttributes = new InstrFactory().CreateInstrAttributes(new AttributeCreationInfo(null)).ToList();
            var tags = instrAttributes.Select(attribute => attribute.Tag).ToList();
            // The full count equals the distinct count only when no tag appears twice.
            Assert.Equal(tags.Count, tags.Distinct().Count());
            Assert.Contains(InstrAttributeTag.FrequencyReference_Source.ToString(), tags);

            var selector = new Dictionary<string, int> { { "signal", 0 } };
            // State checkers read the result name and limited configuration change attributes from
            // the list they receive, so these two are added here. Only the instrument attributes
            // are checked.
            var attributes = instrAttributes.Concat(new[]
            {
                AttributeFactory.CreateResultNameEnumAttribute(),
                AttributeFactory.CreateLimitedConfigurationChangeAttribute(0, selector, Constants.DefaultLimitedConfigurationChangeAttributeSupportedEnumValuePairs),
            }).ToList();
            var capabilities = TestCapabilities.Create(31121);
            foreach (var attribute in instrAttributes)
            {
                // There is no assertion on the outcome. This part passes as long as every
                // CheckState call returns without throwing.
                attribute.CheckState(attributes, capabilities);
                if (attribute is IRFmxAttribute rfmxAttribute)
                {
                    Assert.NotNull(rfmxAttribute.SelectorStringDictionary);
                }
            }
        }

        [Fact]
        public void LOCollectionHasTwoLOsWithTheirSettings()
        {
            // Single() also asserts that the factory makes exactly one repeated collection.
            var collection = new InstrFactory().CreateInstrRepeatedAttributesCollections().Single();
            Assert.Equal(InstrAttributeTag.LOSettings_Index.ToString(), collection.IndexAttribute.Tag);
            Assert.Equal(2, collection.Groups.Count);
            var loTags = collection.Groups[1].Attributes.Select(attribute => attribute.Tag).ToList();
            Assert.Contains(InstrAttributeTag.LOSettings_LOSource.ToString(), loTags);
            Assert.Contains(InstrAttributeTag.LOSettings_LOFrequency.ToString(), loTags);
            var frequency = (IRFmxAttribute)collection.Groups[1].Attributes.First(attribute => attribute.Tag == InstrAttributeTag.LOSettings_LOFrequency.ToString());
            // The second group's LO frequency attribute is expected to select LO 2 through its
            // selector dictionary.
            Assert.Equal(2, frequency.SelectorStringDictionary["LO"]);
        }
    }
}
