/*
 * Builder that ignores both of its arguments and always returns an empty string. Its base
 * dictionary is a new, empty one on every read.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class EmptySelectorStringBuilder : ISelectorStringBuilder
    {
        public IDictionary<string, int> BaseSelectorStringDictionary => new Dictionary<string, int>();

        public string GetSelectorString(IDriverOperations driverOperations, SelectorStringActionBuilder stringAppendActions)
        {
            return string.Empty;
        }
    }
}
