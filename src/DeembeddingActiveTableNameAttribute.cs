/*
 * Builds a read-write enum attribute whose choices are the active external attenuation tables
 * across all calibration planes for one port, each choice written as "plane/table". Query and
 * QueryUnvalidated both go to the private Query, which gets the port from the selected-port
 * strategy and lists the driver's calibration planes. For each plane with at least one external
 * attenuation table on that port, it reads the active table name. The collected pairs replace the
 * supported choices, keeping the previous selection if it is still offered and otherwise picking
 * the first pair. With no pairs the list collapses to a single empty choice, and Configure writes
 * nothing to the driver.
 */
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Debug;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines an enum attribute for the deembedding active table name.
    /// </summary>
    public class DeembeddingActiveTableNameAttribute : EnumAttribute<string>
    {
        /// <summary>
        /// Supplies the port string used for every per-plane table lookup in Query; assigned once
        /// in the constructor.
        /// </summary>
        private readonly ISelectedPortQueryStrategy _selectedPortQueryStrategy;

        /// <summary>
        /// Initializes a new instance of the SAnAttribute class for the DeembeddingActiveTableNameAttribute enum.
        /// </summary>
        /// <param name="selectedPortQueryStrategy">Interface that queries the selected port.</param>
        public DeembeddingActiveTableNameAttribute(ISelectedPortQueryStrategy selectedPortQueryStrategy) : base(AttributeAccess.ReadWrite, UpdateBehavior.GetValueFromDriver, AttributeIdentifiers.None, new EmptySelectorStringBuilder(), false, false, "Table Name Index", InstrAttributeTag.DeembeddingActiveTableName.ToString(), "Instr Settings", new DeembeddingStateChecker(new SingleValueEnumStateChecker(InstrAttributeTag.DeembeddingActiveTableName.ToString())), ConvertEnumStringPairsToInformationPairs(new Dictionary<string, string>() { { "", "" } }), "", false, false)
        {
            // The base starts the attribute with a single empty-string choice selected, which is
            // the same state Query falls back to when no plane has tables.
            MarkClean();
            _selectedPortQueryStrategy = selectedPortQueryStrategy;
        }

        #region Methods
        public override void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // This is a read-only attribute.
        }

        /// <summary>
        /// Validated and unvalidated queries read the same driver state, so both delegate to the
        /// private Query.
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
            // While unavailable, the previous choices and value stay untouched.
            if (!Available)
                return;

            try
            {
                string[] calibrationPlaneNames = new string[0];
                var allActiveTableNamesEnumValuePairs = new Dictionary<string, IEnumValueInformation>();
                // The port is resolved once and reused for every plane in the loop.
                string selectedPort = _selectedPortQueryStrategy.GetSelectedPort(driverOperations);

                ((IDriverOperationsInternal)driverOperations).GetCalibrationPlaneNames(ref calibrationPlaneNames);
                foreach (string calibrationPlaneName in calibrationPlaneNames)
                {
                    string[] externalAttenuationTableNames = new string[0];
                    ((IDriverOperationsInternal)driverOperations).GetExternalAttenuationTableNames(calibrationPlaneName, selectedPort, ref externalAttenuationTableNames);
                    // Planes without any external attenuation table on this port contribute no
                    // choice, and no active-table lookup is made for them.
                    if (externalAttenuationTableNames.Any())
                    {
                        string activeTableName;
                        ((IDriverOperationsInternal)driverOperations).GetActiveTableName(calibrationPlaneName, selectedPort, out activeTableName);

                        // Each qualifying plane yields one pair keyed "plane/table"; for example,
                        // plane "P1" with active table "T2" gives "P1/T2", so equal table names on
                        // different planes produce different keys.
                        IDictionary<string, IEnumValueInformation> allActiveTableNamesEnumValuePairForCalibrationPlane = GetAllActiveTableNamesEnumValuePairs(activeTableName, calibrationPlaneName);

                        allActiveTableNamesEnumValuePairs.AddRange(allActiveTableNamesEnumValuePairForCalibrationPlane);
                    }
                }

                if (allActiveTableNamesEnumValuePairs.Any())
                {
                    // If the current value is in the new list, use it.  Otherwise, just choose the first valid pair.
                    string newValue = !string.IsNullOrEmpty(CurrentValueAsString) && allActiveTableNamesEnumValuePairs.Values.Select(x => x.ValueAsString).Contains(CurrentValueAsString) ? CurrentValueAsString : allActiveTableNamesEnumValuePairs.First().Value.ValueAsString;
                    // Example: with current value "P1/T2" and new pairs "P0/T0" and "P1/T2", the
                    // value stays "P1/T2"; had it been "P9/T9", the first pair enumerated,
                    // "P0/T0", would be chosen.
                    UpdateSupportedEnumValueInformationPairsAndValue(allActiveTableNamesEnumValuePairs, newValue);
                }
                else
                {
                    // When no plane carries tables, the choices reset to one empty entry and the
                    // value to the empty string, matching the constructor state.
                    IDictionary<string, IEnumValueInformation> enumValuePairs = ConvertEnumStringPairsToInformationPairs(new Dictionary<string, string>() { { "", "" } });
                    UpdateSupportedEnumValueInformationPairsAndValue(enumValuePairs, "");
                }
            }
            catch (Exception e)
            {
                // Only errors flagged as temporarily unavailable reach the caller; others are
                // swallowed, and because the choices are replaced only after all lookups finish, a
                // failing lookup leaves the previous choices and value in place.
                if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(e).HasFlag(MonitorModeExceptionFlags.TemporarilyUnavailable))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps the single plane/table pair into the enum information form that
        /// UpdateSupportedEnumValueInformationPairsAndValue expects.
        /// </summary>
        private IDictionary<string, IEnumValueInformation> GetAllActiveTableNamesEnumValuePairs(string activeTableName, string calibrationPlaneName)
        {
            Dictionary<string, string> allActiveTableNamesEnumValuePairs = new Dictionary<string, string>();
            allActiveTableNamesEnumValuePairs.AddRangeIfNew(GetEnumValuePair(activeTableName, calibrationPlaneName));
            return ConvertEnumStringPairsToInformationPairs(allActiveTableNamesEnumValuePairs);
        }

        private IDictionary<string, string> GetEnumValuePair(string activeTableName, string calibrationPlaneName)
        {
            // Display text and value are the same combined "plane/table" string, so
            // CurrentValueAsString compares directly against it.
            return new Dictionary<string, string>() { { calibrationPlaneName + "/" + activeTableName, calibrationPlaneName + "/" + activeTableName } };
        }
        #endregion Methods
    }
}
