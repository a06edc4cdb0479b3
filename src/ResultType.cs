/*
 * Three result kinds, with ActiveResult at 0 as the default value.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public enum ResultType
    {
        ActiveResult = 0,

        DebugForNamedResultSnapshot = 1,

        MonitoringSnapshot = 2,
    }
}
