/*
 * Extends the base driver attribute with an integer RFmx identifier, a dictionary of selector
 * names to ints, and a configure-to-RFmx flag.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The RFmx attribute contract.
    /// </summary>
    public interface IRFmxAttribute : NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute
    {
        System.Collections.Generic.IDictionary<string, int> SelectorStringDictionary { get; }

        int Identifier { get; }

        bool ConfigureToRFmx { get; }
    }
}
