/*
 * Public two-member enum, and OR is 0, so it is the default.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public enum LogicalOperation
    {
        OR = 0,

        AND = 1,
    }
}
