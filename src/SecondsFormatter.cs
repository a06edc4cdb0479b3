/*
 * Reuses SINotationWithFixedDigitsFormatter's exponent-based digit logic without any change.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class SecondsFormatter : SINotationWithFixedDigitsFormatter
    {
    }
}
