using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Contains utility methods for the attributes
    /// </summary>
    public static class AttributeUtility
    {
        /// <summary>
        /// Returns attribute with the given tag
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute GetAttributeFromTag(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, string tagName)
        {
            // First throws InvalidOperationException when no tag matches. Use the OrDefault
            // variant below when a missing attribute is possible.
            return attributes.First(attribute => attribute.Tag.Equals(tagName));
        }

        /// <summary>
        /// Returns IRepeatedAttributesCollection with the given indexAttribute tag
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection GetRepeatedAttributesCollectionFromIndexTag(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection> repeatedAttributesCollections, string indexTagName)
        {
            return repeatedAttributesCollections.First(repeatedAttributeCollection => repeatedAttributeCollection.IndexAttribute.Tag.Equals(indexTagName));
        }

        /// <summary>
        /// Returns attribute with the given tag and selector string
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute GetAttributeFromTagAndSelectorString(this IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, string tagName, IDictionary<string, int> selectorStringDictionary)
        {
            // Every attribute in the collection must implement IRFmxAttribute, or the cast throws.
            // The dictionary match is a subset match, as CompareRfmxSelectorString describes.
            return attributes.First(attribute => attribute.Tag.Equals(tagName) && ((IRFmxAttribute)attribute).CompareRfmxSelectorString(selectorStringDictionary));
        }

        /// <summary>
        /// Returns attribute with the given tag and selector string or null
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute GetAttributeOrDefaultFromTagAndSelectorString(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, string tagName, IDictionary<string, int> selectorStringDictionary)
        {
            return attributes.FirstOrDefault(attribute => attribute.Tag.Equals(tagName) && ((IRFmxAttribute)attribute).CompareRfmxSelectorString(selectorStringDictionary));
        }

        /// <summary>
        /// Create child selector by appending first child attribute name and index to the parent attribute's selector string dictionary
        /// </summary>
        public static IDictionary<string, int> AppendSelectorString(NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute indexAttribute, string childSelectorString, int childIndex)
        {
            // This makes a copy, so the parent attribute's dictionary is not changed. The Add in
            // the initializer throws if the parent dictionary already has childSelectorString as a
            // key.
            return new Dictionary<string, int>(((IRFmxAttribute)indexAttribute).SelectorStringDictionary) { { childSelectorString, childIndex } };
        }

        /// <summary>
        /// Get the access behavior of an attribute based on the AttributeAccess for monitor mode and controller mode
        /// </summary>
        public static AttributeAccessBehavior GetAttributeAccessBehavior(AttributeAccess monitorModeAccess, AttributeAccess controllerModeAccess)
        {
            // A Settable monitor mode with a NotSettable controller mode matches no branch and
            // stays AlwaysReadOnly.
            var attributeAccessBehavior = AttributeAccessBehavior.AlwaysReadOnly;
            if (monitorModeAccess == AttributeAccess.NotSettable && controllerModeAccess == AttributeAccess.NotSettable)
            {
                attributeAccessBehavior = AttributeAccessBehavior.AlwaysReadOnly;
            }
            if (monitorModeAccess == AttributeAccess.NotSettable && controllerModeAccess == AttributeAccess.Settable)
            {
                attributeAccessBehavior = AttributeAccessBehavior.MonitorModeOrInactiveInControllerModeReadOnly;
            }
            if (monitorModeAccess == AttributeAccess.Settable && controllerModeAccess == AttributeAccess.Settable)
            {
                attributeAccessBehavior = AttributeAccessBehavior.AlwaysReadWrite;
            }

            return attributeAccessBehavior;
        }

        /// <summary>
        /// Coerce a double value from a range.
        /// </summary>
        public static void CoerceValueFromRange(double value, double minimum, double maximum, out double coercedValue, out bool coerced)
        {
            var correctedValue = Math.Max(minimum, value);
            coercedValue = Math.Min(correctedValue, maximum);
            // The epsilon test only reports whether clamping changed the value. For example, 5
            // clamped to [0, 3] gives 3 with coerced set to true. A NaN input comes back unchanged
            // as NaN and is reported as not coerced.
            coerced = Math.Abs(value - coercedValue) > double.Epsilon;
        }

        /// <summary>
        /// Coerce an integer value from a range.
        /// </summary>
        public static void CoerceValueFromRange(long value, long minimum, long maximum, out long coercedValue, out bool coerced)
        {
            var correctedValue = Math.Max(minimum, value);
            coercedValue = Math.Min(correctedValue, maximum);
            // Uses the same clamp. Math.Abs of the difference can overflow only when the gap
            // exceeds long.MaxValue.
            coerced = Math.Abs(value - coercedValue) > 0;
        }

        /// <summary>
        /// Coerce an double array from a range.
        /// </summary>
        public static void CoerceValueFromRange(double[] value, double minimum, double maximum, out double[] coercedValue, out bool coerced)
        {
            var coercedValueElement = 0.0;
            var individualElementCoerced = false;
            var valueCoerced = false;
            // Builds a new array, so the caller's array is never changed. An empty input gives an
            // empty result with coerced set to false.
            var newValue = new double[value.Length];
            for (int n = 0; n < value.Length; n++)
            {
                CoerceValueFromRange(
                    value[n],
                    minimum,
                    maximum,
                    out coercedValueElement,
                    out individualElementCoerced);
                newValue[n] = coercedValueElement;
                // The result is true if any single element had to be clamped.
                valueCoerced = valueCoerced || individualElementCoerced;
            }

            coercedValue = newValue;
            coerced = valueCoerced;
        }

        /// <summary>
        /// Compares dictionary from selector string with an RFmx Attribute dictionary
        /// </summary>
        public static bool CompareRfmxSelectorString(this IRFmxAttribute attribute, IDictionary<string, int> selectorStringDictionary)
        {
            // This is one-way: every key in the attribute's dictionary must be present with an
            // equal value, but extra keys in the query are ignored. An attribute with an empty
            // dictionary therefore matches any query.
            foreach (var element in attribute.SelectorStringDictionary)
            {
                if (!selectorStringDictionary.TryGetValue(element.Key, out var value) || value != element.Value)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
