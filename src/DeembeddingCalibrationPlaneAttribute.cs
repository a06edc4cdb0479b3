/*
 * Offers the driver's calibration plane names as the choices of a string enum attribute, each name
 * serving as both its display text and its value. Query and QueryUnvalidated both refresh the
 * choices from the driver. The current selection survives a refresh when its name is still
 * present; otherwise the first listed name is picked, and an empty plane list resets to a single
 * empty choice. Configure writes nothing, so the selection lives only in this object, where the
 * attenuation type and enabled attributes read it through CurrentValueAsString to decide which
 * plane to work on.
 */
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Authoring;
using NationalInstruments.InstrumentFramework.RFSigAn.Debug;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines an enum attribute for the deembedding calibration plane.
    /// </summary>
    public class DeembeddingCalibrationPlaneAttribute : EnumAttribute<string>
    {
        /// <summary>
        /// Initializes a new instance of the SAnAttribute class for the DeembeddingCalibrationPlaneAttribute enum.
        /// </summary>
        public DeembeddingCalibrationPlaneAttribute() : base(AttributeAccess.ReadWrite, UpdateBehavior.GetValueFromDriver, AttributeIdentifiers.None, new EmptySelectorStringBuilder(), false, false, "Calibration Plane Index", InstrAttributeTag.DeembeddingCalibrationPlane.ToString(), "Instr Settings", new DeembeddingStateChecker(new SingleValueEnumStateChecker(InstrAttributeTag.DeembeddingCalibrationPlane.ToString())), ConvertEnumStringPairsToInformationPairs(new Dictionary<string, string>() { { "", "" } }), "", false, false)
        {
            // The initial single empty choice is also what Query restores when the driver reports
            // no planes, and DeembeddingAttenuationTypeAttribute treats that empty name as no
            // plane and skips its query.
            MarkClean();
        }

        #region Methods
        /// <summary>
        /// Validated and unvalidated queries read the same plane list, so both delegate to the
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

        public override void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // This is a read-only attribute.
        }

        private void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // While unavailable, the previous choices and selection stay as they are.
            if (!Available)
                return;

            try
            {
                string[] calibrationPlaneNames = new string[0];
                ((IDriverOperationsInternal)driverOperations).GetCalibrationPlaneNames(ref calibrationPlaneNames);
                // Builds one choice per driver plane name.
                IDictionary<string, IEnumValueInformation> enumValuePairs = GetCalibrationPlaneNamesEnumValuePairs(calibrationPlaneNames);
                if (enumValuePairs.Any())
                {
                    // If the current value is in the new list, use it.  Otherwise, just choose the first valid pair.
                    string newValue = !string.IsNullOrEmpty(CurrentValueAsString) && enumValuePairs.Values.Select(x => x.ValueAsString).Contains(CurrentValueAsString) ? CurrentValueAsString : enumValuePairs.First().Value.ValueAsString;
                    // Example: with current value "B" and driver names "A" and "B", the value
                    // stays "B"; if the driver later returns only "A" and "C", the value becomes
                    // the first pair enumerated, "A".
                    UpdateSupportedEnumValueInformationPairsAndValue(enumValuePairs, newValue);
                }
                else
                {
                    // With no planes, the choices shrink to one empty entry and the value to the
                    // empty string.
                    IDictionary<string, IEnumValueInformation> enumValuePairsAsEmpty = ConvertEnumStringPairsToInformationPairs(new Dictionary<string, string>() { { "", "" } });
                    UpdateSupportedEnumValueInformationPairsAndValue(enumValuePairsAsEmpty, "");
                }
            }
            catch (Exception e)
            {
                // Only temporarily-unavailable errors propagate; others are swallowed, leaving the
                // previous choices in place because they are replaced only after the whole list is
                // built.
                if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(e).HasFlag(MonitorModeExceptionFlags.TemporarilyUnavailable))
                {
                    throw;
                }
            }
        }

        private IDictionary<string, IEnumValueInformation> GetCalibrationPlaneNamesEnumValuePairs(string[] calibrationPlaneNames)
        {
            var allCalibrationPlaneNamesEnumValuePairs = new Dictionary<string, string>();
            foreach (string calibrationPlaneName in calibrationPlaneNames)
            {
                // Each name is added as its own single pair.
                allCalibrationPlaneNamesEnumValuePairs.AddRangeIfNew(GetEnumValuePair(calibrationPlaneName));
            }

            return ConvertEnumStringPairsToInformationPairs(allCalibrationPlaneNamesEnumValuePairs);
        }

        private IDictionary<string, string> GetEnumValuePair(string value)
        {
            // Key and value are the same text, so the display name and the stored value never
            // differ.
            return new Dictionary<string, string>() { { value, value } };
        }
        #endregion Methods
    }
}
