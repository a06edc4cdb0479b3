using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// Helper class to build ACP Measurement selector strings.
    /// </summary>
    public sealed class AcpTraceSelectorStringsBuilder : ISelectorStringsBuilder
    {
        /// <summary>
        /// Never mutated; each carrier or offset gets a copy with its own index, so this base stays
        /// reusable across calls.
        /// </summary>
        private readonly Dictionary<string, int> _baseSelectorString;
        private readonly string _numberOfCarriersTag;
        private readonly string _numberOfOffsetsTag;
        private readonly string _carrierSpecifier;
        private readonly string _offsetSpecifier;
        private IDriverAttribute _numberOfOffsetsAttribute;
        private IDriverAttribute _numberOfCarriersAttribute;

        /// <summary>
        /// Initializes an instance of <see cref="AcpTraceSelectorStringsBuilder"/>.
        /// </summary>
        /// <param name="numberOfCarriersTag">Number of Carriers tag.</param>
        /// <param name="numberOfOffsetsTag">Number of Offsets tag.</param>
        /// <param name="baseSelectorString">Base selector string.</param>
        /// <param name="carrierSpecifier">Carrier Specifier string.</param>
        /// <param name="offsetSpecifier">Offset Specifier string.</param>
        public AcpTraceSelectorStringsBuilder(string numberOfCarriersTag, string numberOfOffsetsTag, Dictionary<string, int> baseSelectorString, string carrierSpecifier, string offsetSpecifier)
        {
            _baseSelectorString = baseSelectorString;
            _numberOfCarriersTag = numberOfCarriersTag;
            _numberOfOffsetsTag = numberOfOffsetsTag;
            _carrierSpecifier = carrierSpecifier;
            _offsetSpecifier = offsetSpecifier;
        }

        /// <summary>
        /// Updates the internal references to attributes that this builder depends on.
        /// There will only be an update if this builder depends on an attribute that has been passed into the method.
        /// </summary>
        /// <param name="attributes">Enumeration of attributes with a new state for which this builder should update its internal state.</param>
        public void UpdateRequiredAttributes(IEnumerable<IDriverAttribute> attributes)
        {
            // Must run before GetSelectorStrings, otherwise the cached attributes are null and the
            // casts there throw.
            _numberOfCarriersAttribute = AttributeUtility.GetAttributeFromTag(attributes, _numberOfCarriersTag);
            _numberOfOffsetsAttribute = AttributeUtility.GetAttributeFromTag(attributes, _numberOfOffsetsTag);
        }

        /// <summary>
        /// Builds the ACP selector strings for all result items based on the currently configured number of carriers and number of offsets.
        /// </summary>
        /// <param name="driverOperations">Driver Operations object.</param>
        /// <returns>Array of ACP selector strings.</returns>
        public string[] GetSelectorStrings(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // Throws InvalidCastException if the tagged attribute is not an
            // IntegerCoercibleAttribute.
            long numberOfCarriers = ((IntegerCoercibleAttribute)_numberOfCarriersAttribute).CurrentValue;
            long numberOfOffsets = ((IntegerCoercibleAttribute)_numberOfOffsetsAttribute).CurrentValue;
            var selectorStrings = new List<string>();

            // Carriers come first in the result array, so a consumer can index offset results
            // starting at numberOfCarriers.
            for (int i = 0; i < numberOfCarriers; i++)
            {
                string selectorString;
                var carrierDictionary = GetCarrierOffsetDictionary(_baseSelectorString, i, _carrierSpecifier);
                ((IDriverOperations)driverOperations).ModeOperations.GetSelectorString(carrierDictionary, out selectorString);
                selectorStrings.Add(selectorString);
            }

            // Two entries per configured offset, indexed 0 to 2N-1; with 2 carriers and 3 offsets
            // the array holds 2 + 6 = 8 strings.
            for (int j = 0; j < 2 * numberOfOffsets; j++)
            {
                string selectorString;
                var offsetDictionary = GetCarrierOffsetDictionary(_baseSelectorString, j, _offsetSpecifier);
                ((IDriverOperationsInternal)driverOperations).ModeOperations.GetSelectorString(offsetDictionary, out selectorString);
                selectorStrings.Add(selectorString);
            }

            return selectorStrings.ToArray();
        }

        /// <summary>
        /// Copies before writing the index so that the shared base dictionary is never modified
        /// between iterations.
        /// </summary>
        private static IDictionary<string, int> GetCarrierOffsetDictionary(Dictionary<string, int> carrierOffsetBaseSelectorString, int carrierOffsetIndex, string carrierOffsetSpecifier)
        {
            var modifiedDictionary = new Dictionary<string, int>(carrierOffsetBaseSelectorString);
            modifiedDictionary[carrierOffsetSpecifier] = carrierOffsetIndex;
            return modifiedDictionary;
        }
    }
}
