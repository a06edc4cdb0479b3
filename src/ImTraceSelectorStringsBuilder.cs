using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// Helper class to build IM Measurement selector strings.
    /// </summary>
    public sealed class IMTraceSelectorStringsBuilder : ISelectorStringsBuilder
    {
        private readonly string _measurementMethodTag;
        private readonly string _numberOfIntermodsTag;
        /// <summary>
        /// Reused as-is for every element; this builder never writes an index into it.
        /// </summary>
        private readonly Dictionary<string, int> _baseSelectorString;
        private IDriverAttribute _measurementMethodAttribute;
        private IDriverAttribute _numberOfIntermodsAttribute;

        /// <summary>
        /// Initializes an instance of <see cref="IMTraceSelectorStringsBuilder"/>.
        /// </summary>
        /// <param name="measurementMethodTag">Measurement Method tag.</param>
        /// <param name="numberOfIntermodsTag">Number of Intermods tag.</param>
        /// <param name="baseSelectorString">Base selector string.</param>
        public IMTraceSelectorStringsBuilder(string measurementMethodTag, string numberOfIntermodsTag, Dictionary<string, int> baseSelectorString)
        {
            _measurementMethodTag = measurementMethodTag;
            _numberOfIntermodsTag = numberOfIntermodsTag;
            _baseSelectorString = baseSelectorString;
        }

        /// <summary>
        /// Updates the internal references to attributes that this builder depends on.
        /// There will only be an update if this builder depends on an attribute that has been passed into the method.
        /// </summary>
        /// <param name="attributes">Enumeration of attributes with a new state for which this builder should update its internal state.</param>
        public void UpdateRequiredAttributes(IEnumerable<IDriverAttribute> attributes)
        {
            // Must run before GetSelectorStrings so the cached attributes are not null.
            _measurementMethodAttribute = AttributeUtility.GetAttributeFromTag(attributes, _measurementMethodTag);
            _numberOfIntermodsAttribute = AttributeUtility.GetAttributeFromTag(attributes, _numberOfIntermodsTag);
        }

        /// <summary>
        /// Builds the IM selector strings for all result items based on the currently configured number of intermods and measurement method.
        /// </summary>
        /// <param name="driverOperations">Driver Operations object.</param>
        /// <returns>Array of IM selector strings.</returns>
        public string[] GetSelectorStrings(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // Throws InvalidCastException if the method attribute is not an EnumAttribute of long.
            long measurementMethod = ((EnumAttribute<long>)_measurementMethodAttribute).CurrentValue;
            long numberOfIntermods = ((IntegerCoercibleAttribute)_numberOfIntermodsAttribute).CurrentValue;

            int intermodsSize = 0;
            // Method value 0 yields exactly one result item regardless of the intermod count.
            if (measurementMethod == 0)
            {
                intermodsSize = 1;
            }
            else
            {
                // Any other method yields 2N + 2 items; with 3 intermods that is 8. A negative
                // count large enough makes this negative and the array allocation throws.
                intermodsSize = (2 * (int)numberOfIntermods) + 2;
            }

            var selectorStrings = new string[intermodsSize];
            // Every element is built from the same dictionary, so all entries are the same string;
            // only the array length varies.
            for (int i = 0; i < intermodsSize; i++)
            {
                string selectorString;
                ((IDriverOperationsInternal)driverOperations).GetSelectorString(_baseSelectorString, out selectorString);
                selectorStrings[i] = selectorString;
            }

            return selectorStrings;
        }
    }
}
