/*
 * Internal contract pairing an int-returning Commit with a void Close, both given driver
 * operations.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal interface IDebugModeStrategy
    {
        int Commit(IDriverOperationsInternal driverOperations);

        void Close(IDriverOperationsInternal driverOperations);
    }
}
