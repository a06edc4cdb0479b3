/*
 * Reads and writes whether the calibration plane chosen in a DeembeddingCalibrationPlaneAttribute
 * is enabled in the driver. Configure enables or disables that plane according to the current
 * boolean value. Query and QueryUnvalidated both read the plane's enabled state back, reporting
 * false when the driver lists no planes. Because the plane name is taken from the calibration
 * plane attribute at call time, the result reflects whatever plane that attribute holds when the
 * call is made.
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
    /// Defines an attribute that indicates whether deembedding is enabled.
    /// </summary>
    public class DeembeddingEnabledAttribute : BooleanEnumAttribute
    {
        /// <summary>
        /// Source of the plane name for both Configure and Query.
        /// </summary>
        private readonly DeembeddingCalibrationPlaneAttribute _calibrationPlaneAttribute;

        /// <summary>
        /// Initializes a new instance of the SAnAttribute class for the DeembeddingEnabledAttribute IBooleanEnum.
        /// </summary>
        public DeembeddingEnabledAttribute(DeembeddingCalibrationPlaneAttribute calibrationPlaneAttribute) : base(AttributeAccess.ReadWrite, UpdateBehavior.GetValueFromDriver, AttributeIdentifiers.None, new EmptySelectorStringBuilder(), false, false, "Enabled", InstrAttributeTag.DeembeddingEnabled.ToString(), "Instr Settings", new DeembeddingStateChecker(new DeembeddingEnabledStateChecker()), false, false)
        {
            _calibrationPlaneAttribute = calibrationPlaneAttribute;
            MarkClean();
        }

        #region Methods
        public override void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // Configure has no availability check and no error handling, unlike Query, so it calls
            // the driver with whatever plane name is current, including an empty one.
            if (CurrentValue.Equals(true))
            {
                ((IDriverOperationsInternal)driverOperations).EnableCalibrationPlane(_calibrationPlaneAttribute.CurrentValueAsString);
            }
            else
            {
                ((IDriverOperationsInternal)driverOperations).DisableCalibrationPlane(_calibrationPlaneAttribute.CurrentValueAsString);
            }
        }

        public override void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // Validated and unvalidated queries read the same driver state, so both delegate to
            // the private Query.
            Query(driverOperations);
        }

        public override void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            Query(driverOperations);
        }

        private void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // While unavailable, the last read value is kept.
            if (!Available)
                return;

            try
            {
                string[] calibrationPlaneNames = new string[0];
                ((IDriverOperationsInternal)driverOperations).GetCalibrationPlaneNames(ref calibrationPlaneNames);

                // With no planes there is nothing to look up, so the value is forced to false
                // without calling GetCalibrationPlaneEnabled.
                if (!calibrationPlaneNames.Any())
                {
                    CurrentValue = false;
                    return;
                }

                // The plane name comes from the calibration plane attribute as it stands; if that
                // attribute has not been refreshed, a stale or empty name is passed to the driver.
                if (((IDriverOperationsInternal)driverOperations).GetCalibrationPlaneEnabled(_calibrationPlaneAttribute.CurrentValueAsString))
                {
                    CurrentValue = true;
                }
                else
                {
                    CurrentValue = false;
                }
            }
            catch (Exception e)
            {
                // Only temporarily-unavailable errors propagate; others are swallowed and the
                // previous value is kept.
                if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(e).HasFlag(MonitorModeExceptionFlags.TemporarilyUnavailable))
                {
                    throw;
                }
            }
        }
        #endregion Methods
    }
}
