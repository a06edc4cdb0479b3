using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// This class implements the strategy for monitoring settings changes for
    /// push model drivers.
    /// </summary>
    internal sealed class ActiveMonitorStrategy : BaseMonitorStrategy
    {
        public ActiveMonitorStrategy() :
            base()
        {
        }

        /// <summary>
        /// Monitoring is stopped when the session closes so that no updates come in after it ends.
        /// </summary>
        public override void Close(IDriverOperationsInternal driverOperations)
        {
            driverOperations.StopMonitoring();
        }
    }
}
