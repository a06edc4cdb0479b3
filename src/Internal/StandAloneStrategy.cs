/*
 * Controller strategy whose Close does nothing with the driver operations it receives.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class StandAloneStrategy : BaseControllerStrategy
    {
        public StandAloneStrategy()
        {
        }

        public override void Close(IDriverOperationsInternal driverOperations)
        {
            // Do nothing
        }
    }
}
