/*
 * Takes the attributes it depends on, then produces an array of selector strings for a driver
 * session; it has the same members as ISelectorStringsBuilder.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The selector string array builder contract.
    /// </summary>
    public interface ISelectorStringArrayBuilder
    {
        void UpdateRequiredAttributes(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes);
        string[] GetSelectorStrings(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations);
    }
}
