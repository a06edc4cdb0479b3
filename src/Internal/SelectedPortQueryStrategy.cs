/*
 * Reads the selected ports by casting the driver operations to IDriverOperationsInternal. An
 * object that does not implement that interface causes an InvalidCastException.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class SelectedPortQueryStrategy : ISelectedPortQueryStrategy
    {
        public SelectedPortQueryStrategy()
        {
        }

        #region ISelectedPortQueryStrategy Members

        public string GetSelectedPort(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            string selectedPorts;
            ((IDriverOperationsInternal)driverOperations).GetSelectedPorts(out selectedPorts);
            return selectedPorts;
        }

        #endregion
    }
}
