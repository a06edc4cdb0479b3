/*
 * Four trigger kinds, and default(RFmxTriggerType) is None because it holds 0.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public enum RFmxTriggerType
    {
        None = 0,

        DigitalEdge = 1,

        IQPowerEdge = 2,

        Software = 3,
    }
}
