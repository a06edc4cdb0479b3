namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Predicate that evaluates a state from the attributes keyed by their tags.
    /// </summary>
    /// <param name="attributeTagDictionary">The attributes keyed by tag.</param>
    public delegate bool CheckStatePredicateDelegate(System.Collections.Generic.IDictionary<string, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributeTagDictionary);
}
