/*
 * Instrument-level factory: it creates the instrument's driver attributes and its repeated
 * attribute collections, and it selects subsets of an existing tag-to-attribute dictionary for
 * errored-state queries and for overriding driver defaults.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Instrument specific factory
    /// </summary>
    public interface IInstrFactory
    {
        System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> CreateInstrAttributes(NationalInstruments.InstrumentFramework.RFSigAn.AttributeCreationInfo attributeCreationInfo);

        System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesThatNeedTobeQueriedInErroredState(System.Collections.Generic.IDictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributesByTag);

        /// <summary>
        /// Like the errored-state query, it selects from attributes already keyed by tag rather
        /// than creating new ones.
        /// </summary>
        System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesThatOverrideDriverDefault(System.Collections.Generic.IDictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributesByTag);

        System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection> CreateInstrRepeatedAttributesCollections();
    }
}
