/*
 * Three signal states, with Uncommitted at 0 as the enum's default.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public enum SignalState
    {
        Uncommitted = 0,

        Committed = 1,

        Initiated = 2,
    }
}
