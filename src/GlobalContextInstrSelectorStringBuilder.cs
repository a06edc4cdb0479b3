/*
 * Returns the selector string that the internal BuildInstrSelectorString produces from the stored
 * base dictionary and the caller's append actions.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class GlobalContextInstrSelectorStringBuilder : ISelectorStringBuilder
    {
        public GlobalContextInstrSelectorStringBuilder(IDictionary<string, int> baseSelectorStringDictionary)
        {
            BaseSelectorStringDictionary = baseSelectorStringDictionary;
        }

        public IDictionary<string, int> BaseSelectorStringDictionary { get; }

        /// <summary>
        /// Throws InvalidCastException if driverOperations does not implement
        /// IDriverOperationsInternal.
        /// </summary>
        public string GetSelectorString(IDriverOperations driverOperations, SelectorStringActionBuilder stringAppendActions)
        {
            return ((IDriverOperationsInternal)driverOperations).BuildInstrSelectorString(BaseSelectorStringDictionary, stringAppendActions);
        }
    }
}
