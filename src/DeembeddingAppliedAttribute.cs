/*
 * Reports, as a read-only boolean, whether any enabled calibration plane has external attenuation
 * tables for the driver's selected ports. Query and QueryUnvalidated both call the private Query,
 * which reads the selected ports and plane names, checks each enabled plane for table names, and
 * stops at the first plane that has some. Configure does nothing. Any driver error sets the value
 * to false before it is either rethrown or swallowed.
 */
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Debug;
using System;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines an attribute that indicates whether deembedding is applied.
    /// </summary>
    public class DeembeddingAppliedAttribute : BooleanAttribute
    {
        /// <summary>
        /// Initializes a new instance of the SAnAttribute class for the DeembeddingAppliedAttribute IBooleanEnum.
        /// </summary>
        public DeembeddingAppliedAttribute() : base(AttributeAccess.ReadOnly, UpdateBehavior.GetValueFromDriver, AttributeIdentifiers.None, new EmptySelectorStringBuilder(), false, false, "Deembedding Applied", InstrAttributeTag.DeembeddingApplied.ToString(), "Instr Settings", new DeembeddingStateChecker(), false, false)
        {
            MarkClean();
        }

        #region Methods
        public override void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // This is a read-only attribute.
        }

        /// <summary>
        /// Both query paths share one implementation because the flag is computed straight from
        /// driver state.
        /// </summary>
        public override void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            Query(driverOperations);
        }

        public override void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            Query(driverOperations);
        }

        private void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // While unavailable, the last computed flag is kept.
            if (!Available)
                return;

            try
            {
                // The ports come directly from the driver's selected ports here, not from a port
                // query strategy as in DeembeddingActiveTableNameAttribute.
                string selectedPorts;
                ((IDriverOperationsInternal)driverOperations).GetSelectedPorts(out selectedPorts);
                string[] calibrationPlaneNames = new string[0];
                ((IDriverOperationsInternal)driverOperations).GetCalibrationPlaneNames(ref calibrationPlaneNames);
                bool anyCalibrationPlanesIncludeExternalAttenuationData = false;
                foreach (string calibrationPlaneName in calibrationPlaneNames)
                {
                    // Disabled planes are skipped even if they hold tables, so deembedding counts
                    // as applied only when an enabled plane has data.
                    if (((IDriverOperationsInternal)driverOperations).GetCalibrationPlaneEnabled(calibrationPlaneName))
                    {
                        string[] externalAttenuationTableNames = new string[0];
                        ((IDriverOperationsInternal)driverOperations).GetExternalAttenuationTableNames(calibrationPlaneName, selectedPorts, ref externalAttenuationTableNames);

                        if (externalAttenuationTableNames.Any())
                        {
                            anyCalibrationPlanesIncludeExternalAttenuationData = true;
                            // One plane with tables is enough. Example: plane A (disabled, with
                            // tables) and plane B (enabled, no tables) give false; adding enabled
                            // plane C with one table gives true.
                            break;
                        }
                    }
                }

                // An empty plane list leaves the flag false.
                CurrentValue = anyCalibrationPlanesIncludeExternalAttenuationData;
            }
            catch (Exception e)
            {
                // Reset before deciding whether to rethrow, so a failed read never leaves an
                // earlier true in place; only temporarily-unavailable errors propagate.
                CurrentValue = false;
                if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(e).HasFlag(MonitorModeExceptionFlags.TemporarilyUnavailable))
                {
                    throw;
                }
            }
        }
        #endregion Methods
    }
}
