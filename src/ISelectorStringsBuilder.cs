/*
 * Takes the attributes it depends on, then returns selector strings for a driver session; its
 * members match ISelectorStringArrayBuilder.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The selector string list builder contract.
    /// </summary>
    public interface ISelectorStringsBuilder
    {
        void UpdateRequiredAttributes(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes);
        string[] GetSelectorStrings(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations);
    }
}
