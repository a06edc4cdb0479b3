using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// Helper class to build Spur Measurement selector strings.
    /// </summary>
    public sealed class SpurTraceSelectorStringsBuilder : ISelectorStringsBuilder
    {
        /// <summary>
        /// Key written into the base dictionary to select the spur range index.
        /// </summary>
        private const string SpurRangeSpecifier = "spurRange";
        private readonly string _traceRangeIndexTag;
        private readonly string _rangeEnabledTag;
        private readonly string _numberOfRangesTag;
        /// <summary>
        /// Unlike the ACP builder, this dictionary is written in place, so the caller's dictionary
        /// keeps the last range index written.
        /// </summary>
        private readonly Dictionary<string, int> _baseSelectorString;
        private IDriverAttribute _traceRangeIndexAttribute;
        private IDriverAttribute _numberOfRangesAttribute;
        private IEnumerable<IDriverAttribute> _rangeEnabledAttributes;

        /// <summary>
        /// Initializes an instance of <see cref="SpurTraceSelectorStringsBuilder"/>.
        /// </summary>
        /// <param name="traceRangeIndexTag">Trace Range Index tag.</param>
        /// <param name="rangeEnabledTag">Range Enabled tag.</param>
        /// <param name="numberOfRangesTag">Number of Ranges tag.</param>
        /// <param name="baseSelectorString">Base selector string.</param>
        public SpurTraceSelectorStringsBuilder(string traceRangeIndexTag, string rangeEnabledTag, string numberOfRangesTag, Dictionary<string, int> baseSelectorString)
        {
            _traceRangeIndexTag = traceRangeIndexTag;
            _rangeEnabledTag = rangeEnabledTag;
            _numberOfRangesTag = numberOfRangesTag;
            _baseSelectorString = baseSelectorString;
        }

        /// <summary>
        /// Updates the internal references to attributes that this builder depends on.
        /// There will only be an update if this builder depends on an attribute that has been passed into the method.
        /// </summary>
        /// <param name="attributes">Enumeration of attributes with a new state for which this builder should update its internal state.</param>
        public void UpdateRequiredAttributes(IEnumerable<IDriverAttribute> attributes)
        {
            _traceRangeIndexAttribute = AttributeUtility.GetAttributeFromTag(attributes, _traceRangeIndexTag);
            _numberOfRangesAttribute = AttributeUtility.GetAttributeFromTag(attributes, _numberOfRangesTag);
            // Lazy query over the caller's enumerable; it is never enumerated in this class.
            _rangeEnabledAttributes = attributes.Where(attribute => attribute.Tag.Equals(_rangeEnabledTag));
        }

        /// <summary>
        /// Returns the spur selector strings for all result items based on the currently configured trace range index and number of ranges.
        /// </summary>
        /// <param name="driverOperations">Driver Operations object.</param>
        /// <returns>Array of spur selector strings.</returns>
        public string[] GetSelectorStrings(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            int enabledRangeIndex = (int)((IntegerAttribute)_traceRangeIndexAttribute).CurrentValue;
            int numberOfRanges = (int)((IntegerCoercibleAttribute)_numberOfRangesAttribute).CurrentValue;
            // -1 means no single range is chosen, so every range gets a string; any other value
            // yields only that range.
            if (enabledRangeIndex != -1)
            {
                // Overwrites the shared dictionary in place; concurrent calls on one builder would
                // interfere.
                _baseSelectorString[SpurRangeSpecifier] = enabledRangeIndex;
                ((IDriverOperationsInternal)driverOperations).GetSelectorString(_baseSelectorString, out string singleSelectorString);
                return new string[] { singleSelectorString };
            }
            else
            {
                var spurSelectorStrings = new List<string>();
                // With zero or negative ranges the loop never runs and an empty array is returned.
                for (int i = 0; i < numberOfRanges; i++)
                {
                    _baseSelectorString[SpurRangeSpecifier] = i;
                    ((IDriverOperationsInternal)driverOperations).GetSelectorString(_baseSelectorString, out string selectorString);
                    spurSelectorStrings.Add(selectorString);
                }

                return spurSelectorStrings.ToArray();
            }
        }
    }
}
