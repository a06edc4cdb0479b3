/*
 * Reports, as a read-only display string, whether any calibration plane has an external
 * attenuation table for the currently selected port. On each query the injected strategy gives the
 * port, the driver lists the calibration plane names, and the code then asks for each plane's
 * table names for that port, stopping at the first plane that has any. CurrentValue becomes one of
 * two resource strings, and the "no table" string is also the starting value. Configure writes
 * nothing to the driver, so the value only ever comes from Query. A failed query leaves the
 * previous value in place unless the driver's monitor-mode flags ask for the exception to be
 * rethrown.
 */
using System;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary> Provides a StringAttribute to determine whether a port with a loaded S-parameters table exists. </summary>
    // It's implemented as a StringAttribute because that's the easiest way to create the attribute without any extra detours when creating the composite control.
    public class DeembeddingStatusAttribute : StringAttribute
    {
        /// <summary>
        /// Supplies the port that Query passes to every per-plane table lookup, so each query
        /// checks only that one port.
        /// </summary>
        private readonly ISelectedPortQueryStrategy _selectedPortQueryStrategy;
        /// <summary>
        /// The initial value passed to the base is the "no table loaded" string, so the display
        /// shows that state until a query succeeds.
        /// </summary>
        public DeembeddingStatusAttribute(ISelectedPortQueryStrategy selectedPortQueryStrategy)
            : base(AttributeAccess.ReadWrite,
                   UpdateBehavior.Custom,
                   AttributeIdentifiers.None,
                   new EmptySelectorStringBuilder(),
                   false,
                   false,
                   "Status",
                   InstrAttributeTag.DeembeddingStatus.ToString(),
                   "Instr Settings",
                   new DeembeddingStateChecker(),
                   Strings.DeembeddingNoTableLoaded)
        {
            // MarkClean is called before the strategy field is assigned; only the base arguments
            // above have been set at that point.
            MarkClean();
            _selectedPortQueryStrategy = selectedPortQueryStrategy;
        }

        public override IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            // The view model is always read-only, even though the base was given ReadWrite access.
            return CreateReadOnlyStringViewModelAttribute(attributeUpdateStrategy, parent, Label);
        }

        /// <summary>
        /// Intentionally empty: there is no driver setting to write, because the value is derived
        /// entirely from the table query.
        /// </summary>
        public override void Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters? channelParameter = null)
        {
        }

        public override void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters? channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            Query(driverOperations);
        }

        /// <summary>
        /// The unvalidated path runs exactly the same lookup as the validated one, because no
        /// separate desired value exists for this status.
        /// </summary>
        public override void QueryUnvalidated(InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            Query(driverOperations);
        }

        private void Query(InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // When the attribute is unavailable, CurrentValue keeps whatever it held before and no
            // driver call is made.
            if (!Available)
            {
                return;
            }

            try
            {
                var selectedPort = _selectedPortQueryStrategy.GetSelectedPort(driverOperations);
                // The empty array is replaced by the driver call through ref. If the driver
                // returns no planes, the loop body never runs and the status becomes "no table
                // loaded".
                var calPlaneNames = new string[0];
                ((IDriverOperationsInternal)driverOperations).GetCalibrationPlaneNames(ref calPlaneNames);

                var tableLoaded = false;
                foreach (var name in calPlaneNames)
                {
                    var tableNames = new string[0];
                    ((IDriverOperationsInternal)driverOperations).GetExternalAttenuationTableNames(name, selectedPort, ref tableNames);
                    // Example: with planes A and B, where A has no tables for the port and B has
                    // one, the loop stops at B and the status becomes "table loaded".
                    if (tableNames.Any())
                    {
                        tableLoaded = true;
                        break;
                    }
                }

                CurrentValue = tableLoaded ? Strings.DeembeddingTableLoaded : Strings.DeembeddingNoTableLoaded;
            }
            catch (Exception exception)
            {
                // On failure CurrentValue is not touched, and the exception is swallowed unless
                // the flags include RethrowException.
                var exceptionFlags = driverOperations.GetFlagsForMonitorModeException(exception);
                if (exceptionFlags.HasFlag(Debug.MonitorModeExceptionFlags.RethrowException))
                {
                    throw;
                }
            }
        }
    }
}
