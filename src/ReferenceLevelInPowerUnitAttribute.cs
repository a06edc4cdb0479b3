using System;
using System.Collections.Generic;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
	/// <summary>
	/// Driver attribute to manage the Amplitude.ReferenceLevel driver attribute when expressed in units specified by Amplitude.PowerUnits driver attribute.
	/// </summary>
	/// <remarks>
	/// Exposes the RFmx Amplitude Reference Level in power unit selected in Amplitude Power Unit. The reference level is expressed in dBm
	/// or dBm/Hz that represents the maximum expected power of input signal. Set the reference level to the value you expect to occur. Expressing
	/// in terms of dBm/Hz is typically useful when you are analyzing a range of frequency spectrum. When you set this attribute to a value of
	/// expressed in dBm/Hz, the API sets the Amplitude Power Unit automatically to Density.
	/// </remarks>
	public class ReferenceLevelInPowerUnitAttribute : DoubleAttribute
	{
		/// <summary>
		/// Power unit value that is treated as already matching the reference level, so no
		/// conversion is performed when it is selected.
		/// </summary>
		private const long ReferenceLevelUnits = 9;

		private readonly int _referenceLevelAttributeID;
        private readonly int _powerUnitAttributeID;

        /// <summary>
        /// Set only in CheckState from the device capabilities; Query and QueryUnvalidated depend
        /// on CheckState having run first to convert from the right unit.
        /// </summary>
        private long _referenceLevelInstrMXPowerUnits;
        /// <summary>
        /// Maps the driver's power unit integer to an RFmx InstrMX unit; the default overload casts
        /// the integer straight through.
        /// </summary>
        private readonly IPowerUnitToInstrUnitConverter _powerUnitToInstrUnitConverter;

        /// <summary>
        /// Initializes a new instance of the ReferenceLevelInPowerUnitAttribute class.
        /// </summary>
        /// <param name="selectorStringBuilder">The selector string builder for the attribute.</param>
        /// <param name="tag">The tag for the attribute.</param>
        /// <param name="grouping">The grouping for the attribute.</param>
        /// <param name="referenceLevelAttributeID">The identifier for the reference level attribute.</param>
        /// <param name="powerUnitAttributeID">The identifier for the power unit attribute which is used to update the value of reference level in the selected power unit.</param>
        /// <param name="powerUnitToInstrUnitConverter">Converts the power unit value to the instrument power unit.</param>
        public ReferenceLevelInPowerUnitAttribute(ISelectorStringBuilder selectorStringBuilder, string tag, string grouping, int referenceLevelAttributeID, int powerUnitAttributeID, IPowerUnitToInstrUnitConverter powerUnitToInstrUnitConverter)
			: base(
				  AttributeAccess.ReadOnly,
				  UpdateBehavior.OnlyWhenChanged,
				  AttributeIdentifiers.None,
				  selectorStringBuilder,
				  configureToRFmx: false,
				  resultOnlyUsage: true,
				  label: "Reference Level in Power Units",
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
			_powerUnitAttributeID = powerUnitAttributeID;
            _powerUnitToInstrUnitConverter = powerUnitToInstrUnitConverter;

            MarkClean();
		}

        /// <summary>
        /// Convenience overload for drivers whose power unit integers already equal
        /// RFmxInstrMXPowerUnits values.
        /// </summary>
        public ReferenceLevelInPowerUnitAttribute(ISelectorStringBuilder selectorStringBuilder, string tag, string grouping, int referenceLevelAttributeID, int powerUnitAttributeID)
            : this(selectorStringBuilder, tag, grouping, referenceLevelAttributeID, powerUnitAttributeID, new NoOpPowerUnitToInstrUnitConverter())
        {
        }

        /// <inheritdoc/>
        public override void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
		{
			IDriverOperationsInternal driverOperationsInternal = (IDriverOperationsInternal)driverOperations;
			long powerUnit;
			double referenceLevel;

			try
			{
				string selectorString = SelectorStringBuilder.GetSelectorString(driverOperationsInternal, SelectorStringUtility.QueryActions);
				// The power unit is read before the level so both come from the same query
				// selector; if either read fails neither value is used.
				driverOperationsInternal.GetIntegerAttribute(selectorString, _powerUnitAttributeID, out powerUnit);
				driverOperationsInternal.GetDoubleAttribute(selectorString, _referenceLevelAttributeID, out referenceLevel);
			}
			catch (Exception exception)
			{
				// Errors are rethrown only when the monitor mode flags request a dump; otherwise
				// the method returns and CurrentValue stays unchanged.
				if (driverOperationsInternal.GetFlagsForMonitorModeException(exception).HasFlag(Debug.MonitorModeExceptionFlags.Dump))
				{
					throw;
				}

				return;
			}

			UpdateValueToPowerUnits(driverOperationsInternal, referenceLevel, _referenceLevelInstrMXPowerUnits, powerUnit);
		}

		/// <inheritdoc/>
		public override void CheckState(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
		{
            // Update the mapping first as it is used in the base.CheckState for unit conversion.
            string currentReferenceLevelUnit = ((InstrumentFramework.RFSigAn.IDeviceCapabilities)deviceCapabilities).AmplitudeCapabilities.ReferenceLevelUnits;
            // Throws KeyNotFoundException for a reference level unit name missing from the
            // mapping.
            _referenceLevelInstrMXPowerUnits = Constants.ReferenceLevelUnitToInstrMXPowerUnitMapping[currentReferenceLevelUnit];

            base.CheckState(attributes, deviceCapabilities);
		}

        /// <inheritdoc/>
        public override void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
            IDriverOperationsInternal internalDriverOperations = (IDriverOperationsInternal)driverOperations;
            string selectorString = SelectorStringBuilder.GetSelectorString(internalDriverOperations, SelectorStringUtility.QueryDesiredActions);

            // Unlike Query, desired value reads are not wrapped, so driver errors reach the
            // caller.
            internalDriverOperations.GetDesiredIntegerAttribute(selectorString, _powerUnitAttributeID, out long powerUnit);
            internalDriverOperations.GetDesiredDoubleAttribute(selectorString, _referenceLevelAttributeID, out double referenceLevel);

            UpdateValueToPowerUnits(internalDriverOperations, referenceLevel, _referenceLevelInstrMXPowerUnits, powerUnit);
        }

        private void UpdateValueToPowerUnits(IDriverOperations rfmxDriverOperations, double referenceLevel, long referenceLevelUnit, long powerUnit)
        {
            RFmxInstrMXPowerUnits currentPowerUnit = _powerUnitToInstrUnitConverter.ConvertUnit(powerUnit);

            // When the selected unit equals the fixed value the raw level is shown as is, skipping
            // the driver conversion call.
            if (currentPowerUnit == (RFmxInstrMXPowerUnits)ReferenceLevelUnits)
            {
                CurrentValue = referenceLevel;
                return;
            }

            // Converts from the unit reported by the device capabilities to the unit chosen in the
            // power unit attribute.
            rfmxDriverOperations.ConvertValueToNewUnits(referenceLevel, (RFmxInstrMXPowerUnits)referenceLevelUnit, currentPowerUnit, out double convertedReferenceLevel);
            
            CurrentValue = convertedReferenceLevel;
        }

        private sealed class NoOpPowerUnitToInstrUnitConverter : IPowerUnitToInstrUnitConverter
        {
            public RFmxInstrMXPowerUnits ConvertUnit(long powerUnit)
            {
                return (RFmxInstrMXPowerUnits)powerUnit;
            }
        }
    }
}
