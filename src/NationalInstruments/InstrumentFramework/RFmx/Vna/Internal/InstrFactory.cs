/*
 * Adapts the static VNA InstrAttributes helpers to IInstrFactory, forwarding attribute creation
 * and the errored-state and driver-default selections unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Vna.Internal
{
    internal sealed class InstrFactory : IInstrFactory
    {
        /// <summary>
        /// A new set of attribute instances is built on each call, because the helper creates them
        /// afresh every time.
        /// </summary>
        public IEnumerable<IDriverAttribute> CreateInstrAttributes(AttributeCreationInfo attributeCreationInfo)
        {
            return InstrAttributes.CreateInstrAttributes(attributeCreationInfo);
        }

        public IEnumerable<IDriverAttribute> GetAttributesThatNeedTobeQueriedInErroredState(IDictionary<string, IDriverAttribute> attributesByTag)
        {
            return InstrAttributes.GetAttributesThatNeedTobeQueriedInErroredState(attributesByTag);
        }

        public IEnumerable<IDriverAttribute> GetAttributesThatOverrideDriverDefault(IDictionary<string, IDriverAttribute> attributesByTag)
        {
            return InstrAttributes.GetAttributesThatOverrideDriverDefault(attributesByTag);
        }

        /// <summary>
        /// VNA defines no repeated instrument attribute collections, so every call returns an empty
        /// sequence.
        /// </summary>
        public IEnumerable<IRepeatedAttributesCollection> CreateInstrRepeatedAttributesCollections()
        {
            return Enumerable.Empty<IRepeatedAttributesCollection>();
        }
    }
}
