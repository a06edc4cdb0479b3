/*
 * Base for monitor-mode strategies, whose Commit never commits and always returns 0; subclasses
 * supply Close.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal abstract class BaseMonitorStrategy : IDebugModeStrategy
    {
        public abstract void Close(IDriverOperationsInternal driverOperations);

        public int Commit(IDriverOperationsInternal driverOperations)
        {
            return 0;
        }
    }
}
