/*
 * Builds predicate delegates over a tag-to-attribute dictionary, of the kind GeneralStateChecker
 * evaluates to decide visibility.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public static class GeneralCheckStatePredicateUtility
    {
        public static CheckStatePredicateDelegate CreateAttributeContainsValuePredicate<TData>(IEnumerable<TData> valuesDeterminingVisibility, string attributeTag)
        {
            // The indexer throws KeyNotFoundException if the tag is not in the dictionary, and the
            // cast requires an Attribute<TData>. Example: values {1, 2} and a current value of 2
            // give true.
            return attributeTagDictionary => valuesDeterminingVisibility.Contains(((Attribute<TData>)attributeTagDictionary[attributeTag]).CurrentValue);
        }

        public static CheckStatePredicateDelegate CreateArrayNotEmptyPredicate<TArrayDataType>()
        {
            // Only attributes typed as arrays of TArrayDataType are tested, and every one of them
            // must be non-empty. If there are none, All returns true.
            return attributeTagDictionary => attributeTagDictionary.Values.OfType<Attribute<TArrayDataType[]>>().All(attribute => attribute.CurrentValue.Length != 0);
        }
    }
}
