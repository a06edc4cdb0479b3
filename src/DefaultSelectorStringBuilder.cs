/*
 * Builds a selector string by passing the stored base dictionary and the caller's append actions
 * to the internal GetSelectorString of the driver operations object.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class DefaultSelectorStringBuilder : ISelectorStringBuilder
    {
        public DefaultSelectorStringBuilder(IDictionary<string, int> baseSelectorStringDictionary)
        {
            BaseSelectorStringDictionary = baseSelectorStringDictionary;
        }

        public IDictionary<string, int> BaseSelectorStringDictionary { get; }

        /// <summary>
        /// Throws InvalidCastException if driverOperations does not implement
        /// IDriverOperationsInternal. The string is returned through the out parameter.
        /// </summary>
        public string GetSelectorString(IDriverOperations driverOperations, SelectorStringActionBuilder stringAppendActions)
        {
            ((IDriverOperationsInternal)driverOperations).GetSelectorString(BaseSelectorStringDictionary, out string expectedSelectorString, stringAppendActions);
            return expectedSelectorString;
        }
    }
}
