using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Authoring;
using System;
using NationalInstruments.InstrumentFramework.RFSigAn.Debug;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines an limit checked measurement attribute for an RFSigAn plugin measurements
    /// that have multiple instances of an attribute that may be cumuliatively summed
    /// in order to limit check.
    /// .
    /// </summary>
    public class CumulativeIntegerAttribute : IntegerCoercibleAttribute, IRFmxAttribute

    {
        #region Fields
        /// <summary>
        /// Every identifier's integer value is read and summed into this attribute's single value.
        /// </summary>
        private readonly int[] _identifiersDeterminingValue;
        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the CumulativeIntegerAttribute class.
        /// </summary>
        /// <param name="controllerModeAccess">Specifies the how a SweptAnalyzer controller should be able to access the attribute.</param>
        /// <param name="updateBehavior">Specifies what steps need be done to re-obtain the attribute's value.</param>
        /// <param name="identifiersDeterminingValue">Specifies the Semiconductor.RFmx.RFmxInstrMXMXTDFSpecAn.RFmxInstrMXMXTDFSpecAnAttributes values that contribute to the sum that determine the value of this limit that should be queried to calculate the edge value for limit testing during an acquisition.</param>
        /// <param name="selectorStringBuilder">Builds the selector string.</param>
        /// <param name="resultOnlyUsage">Specifies if the attribute represents a result in RFmx that does not need to be configured.</param>
        /// <param name="label">The label that the UI can use to display this attribute's name.</param>
        /// <param name="tag">The tag that uniquely identifies this attribute.</param>
        /// <param name="grouping">The grouping into which this attribute falls. Used within the driver UI to display by controller mode where attributes should be displayed within the UI.</param>
        /// <param name="stateChecker">Handles checking the state for the attribute.</param>
        /// <param name="value">The initial value for this attribute.</param>
        public CumulativeIntegerAttribute(AttributeAccess controllerModeAccess,
                                            UpdateBehavior updateBehavior,
                                            int[] identifiersDeterminingValue,
                                            ISelectorStringBuilder selectorStringBuilder,
                                            bool resultOnlyUsage,
                                            string label,
                                            string tag,
                                            string grouping,
                                            IStateChecker stateChecker,
                                            long value)
            : base(controllerModeAccess,
                    updateBehavior,
                    AttributeIdentifiers.None,
                    selectorStringBuilder,
                    false,
                    resultOnlyUsage,
                    label,
                    tag,
                    grouping,
                    stateChecker,
                    value,
                    new DefaultMetricUnitsChecker(NationalInstruments.InstrumentFramework.Units.Unitless),
                    new Range(long.MinValue, long.MaxValue),
                    new IntegerValueFormatter(),
                    true)
        {
            _identifiersDeterminingValue = identifiersDeterminingValue;
            MarkClean();
        }

        #region Methods
        /// <summary>
        /// The loop reads every identifier in order and assigns CurrentValue only after all of them
        /// succeed. A failure part-way leaves the previous value in place.
        /// </summary>
        protected override void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, bool isValidated)
        {
            if (!Available)
                return;

            // Starts at zero, so an empty identifier array gives a value of 0.
            long retrievedValue = default;  // The retrieved value will be the sum of all values from each each identifier that contributes to the limit.

            try
            {
                foreach (int identifierDeterminingValue in _identifiersDeterminingValue)
                {
                    long identifierValue; // The desired value of this attribute for the particular identifier.
                    string selectorString;
                    // Validated queries read the applied driver value; unvalidated ones read the
                    // desired, not yet committed value.
                    if (isValidated)
                    {
                        selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperationsInternal)driverOperations,
                            SelectorStringUtility.QueryActions
                            );
                        ((IDriverOperationsInternal)driverOperations).GetIntegerAttribute(selectorString, identifierDeterminingValue, out identifierValue);
                    }
                    else
                    {
                        selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperationsInternal)driverOperations,
                            SelectorStringUtility.QueryDesiredActions
                            );
                        ((IDriverOperationsInternal)driverOperations).GetDesiredIntegerAttribute(selectorString, identifierDeterminingValue, out identifierValue);
                    }

                    // Plain long addition is unchecked, so a sum past long.MaxValue wraps around
                    // instead of throwing.
                    retrievedValue += identifierValue;
                }
                CurrentValue = retrievedValue;
            }
            catch (Exception e)
            {
                // A result-only attribute has no configured value to fall back on, so every
                // failure is passed on to the caller.
                if (ResultOnlyUsage)
                {
                    throw;
                }
                else
                {
                    // For configurable attributes, only a temporarily-unavailable error is passed
                    // on. Other errors are swallowed and the old value is kept.
                    if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(e).HasFlag(MonitorModeExceptionFlags.TemporarilyUnavailable))
                    {
                        throw;
                    }
                }
            }
        }
        #endregion Methods
    }
}
