/*
 * A frequency formatter under its own type name that adds nothing to FrequencyFormatter.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class SampleRateFormatter : FrequencyFormatter
    {
    }
}
