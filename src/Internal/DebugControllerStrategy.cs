/*
 * Debug-mode controller strategy: it inherits the shared commit logic, and on close it turns off
 * forcing all traces on.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class DebugControllerStrategy : BaseControllerStrategy
    {
        public override void Close(IDriverOperationsInternal driverOperations)
        {
            driverOperations.ConfigureForceAllTracesEnabled(false);
        }
    }
}
