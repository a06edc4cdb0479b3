/*
 * Reports the analyzer's reference level converted to dBm, as a read-only result attribute built
 * with configureToRFmx set to false. CheckState looks up the instrument power unit that the
 * device's current reference-level unit maps to, and stores it in a field. Query reads the applied
 * reference level, and QueryUnvalidated reads the desired one. Both pass the raw value and that
 * stored unit to one helper, which converts it to dBm and sets CurrentValue. CheckState must run
 * before a query for the conversion to use the current unit, because until then the field holds
 * its default of zero.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Driver attribute to manage the Amplitude.ReferenceLevel driver attribute when expressed in dBm units.
    /// </summary>
    public class ReferenceLevelInDbmUnitAttribute : DoubleAttribute
	{
		/// <summary>
		/// RFmx identifier of the underlying reference-level attribute, read by both query paths.
		/// </summary>
		private readonly int _referenceLevelAttributeID;

        /// <summary>
        /// Instrument power unit of the raw reference level, cast to RFmxInstrMXPowerUnits when
        /// converting; it is assigned only in CheckState.
        /// </summary>
        private long _referenceLevelInstrMXPowerUnits;

        /// <summary>
        /// Initializes a new instance of the ReferenceLevelInDbmUnitAttribute class.
        /// </summary>
        public ReferenceLevelInDbmUnitAttribute(ISelectorStringBuilder selectorStringBuilder, string tag, string grouping, int referenceLevelAttributeID)
			: base(
				  AttributeAccess.ReadOnly,
				  UpdateBehavior.OnlyWhenChanged,
				  AttributeIdentifiers.None,
				  selectorStringBuilder,
				  configureToRFmx: false,
				  resultOnlyUsage: true,
				  label: "Reference Level in dBm Units",
				  tag,
				  grouping,
				  stateChecker: new DefaultStateChecker(),
				  value: 0.0,
				  unitsChecker: new DefaultMetricUnitsChecker(NationalInstruments.InstrumentFramework.Units.Dbm),
				  rangeChecker: new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
				  numberOfDigits: 2,
				  digitsMode: DoubleFormattingMode.UseDecimalPlaces,
				  availableInMonitorMode: true)
		{
			_referenceLevelAttributeID = referenceLevelAttributeID;
			MarkClean();
		}

        /// <inheritdoc/>
		public override void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
		{
			// The cast requires the caller to pass an internal driver operations object; any other
			// type throws InvalidCastException.
			IDriverOperationsInternal driverOperationsInternal = (IDriverOperationsInternal)driverOperations;
			double referenceLevel;

			try
			{
				// QueryActions selects the applied value, whereas QueryUnvalidated uses
				// QueryDesiredActions to read the desired one.
				string selectorString = SelectorStringBuilder.GetSelectorString(driverOperationsInternal, SelectorStringUtility.QueryActions);
				driverOperationsInternal.GetDoubleAttribute(selectorString, _referenceLevelAttributeID, out referenceLevel);
			}
			catch (Exception exception)
			{
				// A failed read is rethrown only when the monitor-mode flags include Dump;
				// otherwise the method returns and CurrentValue keeps its previous value.
				if (driverOperationsInternal.GetFlagsForMonitorModeException(exception).HasFlag(Debug.MonitorModeExceptionFlags.Dump))
				{
					throw;
				}

				return;
			}

			// Converts using the unit cached by the most recent CheckState, not a unit read during
			// this query.
			UpdateValueToDbmUnits(driverOperationsInternal, referenceLevel, _referenceLevelInstrMXPowerUnits);
		}

		/// <inheritdoc/>
		public override void CheckState(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
		{		
            // Update the mapping first as it is used in the base.CheckState for unit conversion.
            string currentReferenceLevelUnit = ((InstrumentFramework.RFSigAn.IDeviceCapabilities)deviceCapabilities).AmplitudeCapabilities.ReferenceLevelUnits;
            // The indexer throws KeyNotFoundException if the device reports a unit absent from the
            // mapping, and base.CheckState is then never reached.
            _referenceLevelInstrMXPowerUnits = Constants.ReferenceLevelUnitToInstrMXPowerUnitMapping[currentReferenceLevelUnit];

            base.CheckState(attributes, deviceCapabilities);
		}

        /// <inheritdoc/>
        public override void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
            IDriverOperationsInternal internalDriverOperations = (IDriverOperationsInternal)driverOperations;
            string selectorString = SelectorStringBuilder.GetSelectorString(internalDriverOperations, SelectorStringUtility.QueryDesiredActions);

            // Unlike Query, this read is not wrapped in a try block, so any failure propagates to
            // the caller.
            internalDriverOperations.GetDesiredDoubleAttribute(selectorString, _referenceLevelAttributeID, out double referenceLevel);

            UpdateValueToDbmUnits(internalDriverOperations, referenceLevel, _referenceLevelInstrMXPowerUnits);
        }

        private void UpdateValueToDbmUnits(IDriverOperations rfmxDriverOperations, double referenceLevel, long referenceLevelUnit)
        {
            // The target unit is fixed at dBm whatever the source unit is, so a source already in
            // dBm converts to itself.
            rfmxDriverOperations.ConvertValueToNewUnits(
                referenceLevel,
                (RFmxInstrMXPowerUnits)referenceLevelUnit,
                RFmxInstrMXPowerUnits.DBm,
                out double convertedReferenceLevel);

            CurrentValue = convertedReferenceLevel;
        }
    }
}
