/*
 * Concrete checker that keeps all base behaviour unchanged.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class DefaultStateChecker : BaseEnabledStateChecker
    {
    }
}
