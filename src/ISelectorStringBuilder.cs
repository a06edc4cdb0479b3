/*
 * Holds a base dictionary of selector names to ints and builds one selector string for a driver
 * session using append actions.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The selector string builder contract.
    /// </summary>
    public interface ISelectorStringBuilder
    {
        System.Collections.Generic.IDictionary<string, int> BaseSelectorStringDictionary { get; }
        string GetSelectorString(IDriverOperations driverOperations, SelectorStringActionBuilder stringAppendActions);
    }
}
