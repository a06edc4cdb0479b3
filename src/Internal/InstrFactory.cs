/*
 * Implements IInstrFactory by forwarding each call to the static helpers InstrAttributes and
 * InstrRepeatedAttributesCollections. The factory itself holds no state, so separate instances
 * return the same results.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class InstrFactory : RFmx.RFSigAn.IInstrFactory
    {
        public InstrFactory() { }

        public System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> CreateInstrAttributes(NationalInstruments.InstrumentFramework.RFSigAn.AttributeCreationInfo attributeCreationInfo)
        {
            // The attributeCreationInfo argument is ignored, so every call builds the same
            // attribute set.
            return InstrAttributes.CreateInstrAttributes();
        }

        public System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesThatNeedTobeQueriedInErroredState(System.Collections.Generic.IDictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributesByTag)
        {
            return InstrAttributes.GetAttributesThatNeedTobeQueriedInErroredState(attributesByTag);
        }

        public System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesThatOverrideDriverDefault(System.Collections.Generic.IDictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributesByTag)
        {
            return InstrAttributes.GetAttributesThatOverrideDriverDefault(attributesByTag);
        }

        public System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection> CreateInstrRepeatedAttributesCollections()
        {
            // The result holds only the LO settings collection built in
            // InstrRepeatedAttributesCollections.
            return InstrRepeatedAttributesCollections.CreateInstrRepeatedAttributesCollections();
        }
    }
}
