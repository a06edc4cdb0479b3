/*
 * Shared constants: the driver name reported in version exceptions, and a selector-string table
 * mapping "InstrSignal" to 0.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal;
using NationalInstruments.RFmx.InstrMX;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.Internal
{
    internal static class Constants
    {
        public const string DriverName = "RFmx";
        public static readonly Dictionary<string, int> InstrSelectorString = new Dictionary<string, int>
        {
            {"InstrSignal", 0}
        };
    }
}
