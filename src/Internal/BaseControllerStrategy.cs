/*
 * Commit logic shared by controller-mode strategies, while subclasses supply Close. Pending
 * configuration is committed through the active mode only when the result is not a snapshot, the
 * session is live and the active signal is uncommitted.
 */
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal abstract class BaseControllerStrategy : IDebugModeStrategy
    {
        public abstract void Close(IDriverOperationsInternal driverOperations);

        public int Commit(IDriverOperationsInternal driverOperations)
        {
            // With no mode operations there is nothing to commit against, so a plain Exception is
            // thrown.
            if (((IDriverOperations)driverOperations).ModeOperations == null)
            {
                throw new Exception();
            }

            // Snapshot results are never committed; 0 is returned.
            if (((IDriverOperations)driverOperations).ModeOperations.CurrentResult.IsSnapshot())
            {
                return 0;
            }

            if (!driverOperations.IsSessionValid())
            {
                // Hardware has been reset since the last commit. Don't bother committing.
                return 0;
            }

            ulong timeStamp;
            IModeOperations modeOperations = ((IDriverOperations)driverOperations).ModeOperations;
            if (driverOperations.GetSignalState(modeOperations.PersonalityID, modeOperations.ActiveSignalName, out timeStamp)
                .Equals(SignalState.Uncommitted))
            {
                // Under limited configuration change, an uncommitted signal raises
                // InvalidateConfigurationOnNoErrorException instead of being committed.
                if (driverOperations.IsLimitedConfigurationChangeEnabled())
                {
                    throw new InvalidateConfigurationOnNoErrorException();
                }

                // Returns the mode's commit result; a signal already committed falls through to 0.
                return modeOperations.Commit(string.Empty);
            }

            return 0;
        }
    }
}
