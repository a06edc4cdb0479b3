using Newtonsoft.Json;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Manages an integer attribute that will store range and value information and can be configured on a device.This
    /// IntegerAttribute is uncoercible.
    /// </summary>
    public class IntegerAttribute : NationalInstruments.InstrumentFramework.RFSigAn.IntegerAttribute, IRFmxAttribute
    {
        /// <summary>
        /// Stays non-null after construction, because the AttributeDataConverter setter swaps a
        /// null for a NoDataConverter.
        /// </summary>
        private IAttributeDataConverter<long> _attributeDataConverter;
        /// <summary>
        /// Units from the last CheckState; they are applied at once for ordinary attributes, but
        /// result-only attributes wait for a successful Query.
        /// </summary>
        private IUnits _derivedUnits;
        /// <summary>
        /// True only after an unvalidated query; while set, CheckState leaves the range alone so
        /// the widened range from that query is kept.
        /// </summary>
        private bool _queryDesired;
        /// <summary>
        /// Set by ResetAttribute and cleared by the next Configure, which sends a driver reset
        /// instead of the current value.
        /// </summary>
        private bool _pendingReset;
        private bool _isAuthored;

        /// <summary>
        /// Initializes a new instance of the <see cref="RFmx.RFSigAn.IntegerAttribute"/> class whose access behavior uses an <see cref="AttributeAccess"/> with the ReadOnly and
        /// InvalidateOtherAttributes flags.
        /// </summary>
        /// <param name="controllerModeAccess">The value used to set the access on the attribute in controller mode.</param>
        /// <param name="updateBehavior">The update behavior of the attribute.</param>
        /// <param name="identifier">The identifier of the attribute.</param>
        /// <param name="selectorStringBuilder">The selector string builder used to determine the selector string that will be used to nDLL calls.</param>
        /// <param name="configureToRFmx"><see langword="true"/> if the attribute should be configured to RFmx, <see langword="false"/> if not.for the usage of configure attribute and fetch results.
        ///  <see langword="false"/> if the attribute should only be invoked for the usage of fetch results.</param>
        /// <param name="resultOnlyUsage"><see langword="true"/> if the attribute should be configured only for the usage of
        /// fetch result of measurement but not for the usage of simple query value of attributes.</param>
        /// <param name="label">The human-readable attribute label used for UI, documentation, and error messages.</param>
        /// <param name="tag">The key used to identify this attribute.</param>
        /// <param name="grouping">The tag of the group that this attribute will be grouped by.</param>
        /// <param name="stateChecker">State checker that determines visibility, availability, and whether to configure the attribute.</param>
        /// <param name="value">The initial value of the attribute.</param>
        /// <param name="unitsChecker">Computes the attribute's units.</param>
        /// <param name="rangeChecker">Computes the attribute's range.</param>
        /// <param name="valueFormatter">Describes how to format and validate the string representation of the value.</param>
        /// <param name="availableInMonitorMode">Specifies whether or not the attribute is available in monitor mode.The default is <see langword="true"/>.</param>
        public IntegerAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, int identifier, ISelectorStringBuilder selectorStringBuilder, bool configureToRFmx, bool resultOnlyUsage, string label, string tag, string grouping, IStateChecker stateChecker, long value, IUnitsChecker unitsChecker, IRangeChecker<long> rangeChecker, INumericValueFormatter valueFormatter, bool availableInMonitorMode = true)
            : base(AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.None, controllerModeAccess), updateBehavior, new HelpSource("RFSigAn." + tag), long.MinValue, long.MaxValue, value, 1, valueFormatter, availableInMonitorMode)
        {
            Identifier = identifier;
            SelectorStringBuilder = selectorStringBuilder;
            ConfigureToRFmx = configureToRFmx;
            ResultOnlyUsage = resultOnlyUsage;
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            RangeChecker = rangeChecker;
            UnitsChecker = unitsChecker;

            // Default converter, which passes the value straight to the driver's integer get and
            // set calls.
            AttributeDataConverter = new NoDataConverter();
            // Placeholder until the first CheckState gives the real units.
            _derivedUnits = UnitsFactory.CreateIntegerUnits(NationalInstruments.InstrumentFramework.Units.Unspecified);

            // Setting up properties during construction must not leave the attribute dirty.
            MarkClean();
        }

        /// <inheritdoc/>
        public IAttributeDataConverter<long> AttributeDataConverter
        {
            get
            {
                return _attributeDataConverter;
            }

            set
            {
                // Assigning null puts back the default converter, so callers never have to check
                // for null.
                _attributeDataConverter = value ?? new NoDataConverter();
            }
        }

        /// <summary>
        /// Gets the identifier of the attribute.
        /// </summary>
        public int Identifier { get; private set; }

        /// <summary>
        /// Gets the tag of the attribute.
        /// </summary>
        public string Tag { get; private set; }

        /// <summary>
        /// Gets the instrument group that the attribute belongs to in the UI .
        /// </summary>
        public string Grouping { get; private set; }

        /// <summary>
        /// Gets the selector string dictionary.
        /// </summary>
        public IDictionary<string, int> SelectorStringDictionary
        {
            get { return SelectorStringBuilder.BaseSelectorStringDictionary; }
        }

        /// <summary>
        /// Gets a value indicating whether the attribute should be configured to RFmx.
        /// Set the value <see langword="false"/> if the attribute should be used only for the usage of fetch results.
        /// Set the value <see langword="true"/> if the attribute should be used for both configure and fetch results.
        /// </summary>
        public bool ConfigureToRFmx { get; private set; }

        /// <summary>
        /// This property is not used by this derived class.
        /// </summary>
        public string SerializationKey
        {
            // Throws on every read, so callers must not ask this class for a serialization key.
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets a value indicating whether the attribute has been set by the user.
        /// </summary>
        public bool IsAuthored
        {
            get
            {
                return _isAuthored;
            }

            private set
            {
                // Marks dirty only on a real change, so repeated authorship queries that return
                // the same answer add no work.
                if (!_isAuthored.Equals(value))
                {
                    _isAuthored = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets the selector string builder used to calculate the selector string that will be used in nDLL calls.
        /// </summary>
        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the attribute should be configured only for the usage of
        /// fetch result of measurement but not for the usage of simple query value of attributes.
        /// </summary>
        protected bool ResultOnlyUsage { get; set; }

        private bool PendingReset
        {
            get
            {
                return _pendingReset;
            }

            set
            {
                // As with IsAuthored, setting the same flag twice does not mark the attribute
                // dirty again.
                if (!_pendingReset.Equals(value))
                {
                    _pendingReset = value;
                    MarkDirty();
                }
            }
        }

        private IStateChecker StateChecker { get; set; }

        private IRangeChecker<long> RangeChecker { get; set; }

        private IUnitsChecker UnitsChecker { get; set; }

        /// <summary>
        /// Sets the value of the attribute to RFmx, if changed.
        /// </summary>
        /// <param name="driverOperations">An instance of <see cref="IDriverOperations"/> used to access RFmx.</param>
        /// <param name="channelParameter"><see cref="IChannelParameters"/> containing channel specific parameters to be used in the configure.</param>
        public void Configure(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // Attributes used only for fetching results never write to the driver, including
            // pending resets.
            if (!ConfigureToRFmx)
            {
                return;
            }

            string selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);

            // A pending reset takes the place of the write: the current value is not sent on that
            // pass, and the flag is cleared so the next Configure writes the value again.
            if (PendingReset)
            {
                driverOperations.ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
                PendingReset = false;
            }
            else
            {
                AttributeDataConverter.SetAttributeValue(driverOperations, selectorString, Identifier, CurrentValue);
            }
        }

        /// <summary>
        /// Retreives the value of attribute from RFmx, can be validated or unvalidated.
        /// </summary>
        /// <param name="driverOperations">An instance of <see cref="IDriverOperations"/> used to access RFmx.</param>
        /// <param name="channelParameter"><see cref="IChannelParameters"/> containing channel specific parameters to be used in the query.</param>
        public void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // Public queries read the validated (coerced) value.
            Query(driverOperations, true);
        }

        /// <summary>
        /// Queries the instrument to update the symbolic name associated with this attribute.
        /// The symbolic name is used to update the UI.
        /// </summary>
        /// <param name="driverOperations">An instance of <see cref="IDriverOperations"/> used to access RFmx</param>
        public void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // An unvalidated query reads the value that was asked for rather than the coerced one,
            // and widens the range so that value fits.
            Query(driverOperations, false);
        }

        /// <summary>
        /// Queries the instrument to determine whether the attribute value has been explicitly set by the user.
        /// </summary>
        /// <param name="driverOperations">An instance of <see cref="IDriverOperations"/> used to access RFmx</param>
        public void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // If this attribute is not queryable, leave _isAuthored false since it will never be true.
            if (ResultOnlyUsage)
            {
                return;
            }

            // Result-only attributes skip this call, so for them IsAuthored stays false.
            IsAuthored = this.IsUserAuthored(driverOperations, SelectorStringBuilder);
        }

        /// <summary>
        /// Determines the visibility and availability state of the attribute, based on all of the other attributes.
        /// </summary>
        /// <param name="attributes">The collection of all attributes of the driver.</param>
        /// <param name="deviceCapabilities">The device capabilities of the pxi hardware attached.</param>
        public void CheckState(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            bool visible;
            bool configure;
            StateChecker.CheckState(attributes, deviceCapabilities, out visible, out configure);
            this.UpdateState(visible, configure);

            bool available;
            StateChecker.CheckAvailability(deviceCapabilities, out available);
            this.UpdateAvailability(available);

            // The units are worked out every time, even for result-only attributes, so that Query
            // can apply them after a fetch.
            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
            if (!ResultOnlyUsage)
            {
                Units = _derivedUnits;
            }

            // The range is only refreshed for an attribute that is shown and configured, and never
            // right after an unvalidated query, which would undo its widened range.
            if (configure && visible && !_queryDesired)
            {
                long minimum;
                long maximum;
                RangeChecker.CheckRange(attributes, deviceCapabilities, out minimum, out maximum);

                if (Minimum != minimum || Maximum != maximum)
                {
                    // The current value is kept as it is here; only CheckForConfigure clamps it
                    // into the new range.
                    UpdateRangeAndValue(CurrentValue, minimum, maximum, Units);
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Resets the attribute during the next configure.
        /// </summary>
        public void ResetAttribute()
        {
            PendingReset = true;
        }

        /// <summary>
        /// Determines whether the attribute should be configured to RFmx.
        /// </summary>
        /// <param name="attributes">The collection of all attributes of the driver.</param>
        /// <param name="changedAttributes">The collection of attributes changed.</param>
        /// <param name="deviceCapabilities">The device capabilities of the pxi hardware attached.</param>
        /// <param name="driverOperations">The driver operation used to make configure.</param>
        public virtual void CheckForConfigure(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            bool configure;
            bool visible;
            StateChecker.CheckState(attributes, deviceCapabilities, out visible, out configure);

            long minimum;
            long maximum;
            RangeChecker.CheckRange(attributes, deviceCapabilities, out minimum, out maximum);

            // When the range moves, the value is clamped into it. For example, 150 against a range
            // of 0 to 100 becomes 100.
            if (configure && (Minimum != minimum || Maximum != maximum))
            {
                long coercedValue;
                bool isCoerced;
                AttributeUtility.CoerceValueFromRange(CurrentValue, minimum, maximum, out coercedValue, out isCoerced);
                UpdateRangeAndValue(coercedValue, minimum, maximum, Units);

                // A clamped value is pushed to the driver at once, and the usual change check is
                // skipped for that pass.
                if (isCoerced)
                {
                    Configure(driverOperations);
                    return;
                }
            }

            if (StateChecker.CheckForConfigure(this, attributes, changedAttributes, deviceCapabilities))
            {
                Configure(driverOperations);
            }
        }

        /// <summary>
        /// Gets a collection of attributes that need to be checked to determine if this attribute's visibility changes.
        /// </summary>
        /// <param name="attributes">The collection of attributes of the driver.</param>
        /// <returns>The collection of attributes that impact if this attribute is visible based on a lookup table.</returns>
        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        /// <summary>
        /// Returns a data item reflecting the current state of the attribute.
        /// </summary>
        /// <returns> A collection of items describing the mode and return string.</returns>
        public NationalInstruments.InstrumentFramework.RFSigAn.IScalarDataItem CollectData()
        {
            return new NationalInstruments.InstrumentFramework.RFSigAn.ScalarDataItem(
                Label,
                CurrentValue.ToString(CultureInfo.CurrentCulture), // Don't format the number
                Units.BaseUnits);
        }

        /// <inheritdoc/>
        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        /// Deep copies into the provided attribute stopping before the <see cref="Attribute{T}"/> level of abstraction because that
        /// is where the value is copied.
        protected override void DeepCopyAttribute(Attribute<long> other)
        {
            // Throws InvalidCastException if other is not an IntegerAttribute.
            IntegerAttribute attribute = (IntegerAttribute)other;
            // The backing fields are written directly so that the copy does not mark this
            // attribute dirty.
            _pendingReset = attribute._pendingReset;
            _isAuthored = attribute._isAuthored;

            // This copies the value that the source attribute object has to this object.
            base.DeepCopyAttribute(other);
        }

        /// <inheritdoc/>
        protected virtual void Query(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, bool isValidated)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // Result-only attributes are not queried, and neither are unavailable ones, so their
            // cached value stays unchanged.
            if (!ConfigureToRFmx)
            {
                return;
            }

            if (!Available)
            {
                return;
            }

            // Remembered so that later CheckState calls keep the widened range from an unvalidated
            // read.
            _queryDesired = !isValidated;
            // Starts from the cached value because the converter takes it by ref.
            long value = CurrentValue;

            try
            {
                if (!_queryDesired)
                {
                    string selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);
                    AttributeDataConverter.GetAttributeValue(driverOperations, selectorString, Identifier, ref value);
                }
                else
                {
                    string selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);
                    AttributeDataConverter.GetDesiredAttributeValue(driverOperations, selectorString, Identifier, ref value);

                    // We need to update the minimum and maximum values here, because the CheckState method
                    // only updates these range values for a configure operation.
                    UpdateRangeAndValue(value, int.MinValue, int.MaxValue, this.Units);
                }
            }
            catch (Exception e)
            {
                // Result-only attributes always pass failures up; the monitor-mode flags are only
                // checked for ordinary attributes.
                if (ResultOnlyUsage)
                {
                    throw;
                }

                if (driverOperations.GetFlagsForMonitorModeException(e).HasFlag(Debug.MonitorModeExceptionFlags.RethrowException))
                {
                    throw;
                }
                else
                {
                    // In monitor mode, we don't want to update the value if we catch an exception.
                    return;
                }
            }

            // Reached only when the read succeeds, so a failed read that is swallowed leaves
            // CurrentValue as it was.
            CurrentValue = value;
            if (ResultOnlyUsage)
            {
                // Result-only attributes take the units from the last CheckState only once a value
                // has been fetched.
                Units = _derivedUnits;
            }
        }

        /// <summary>
        /// Sends values straight to the driver's integer get and set calls with no conversion.
        /// </summary>
        private sealed class NoDataConverter : IAttributeDataConverter<long>
        {
            public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, long value)
            {
                driverOperations.SetIntegerAttribute(selectorString, attributeID, value);
            }

            public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref long value)
            {
                driverOperations.GetIntegerAttribute(selectorString, attributeID, out value);
            }

            public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref long value)
            {
                driverOperations.GetDesiredIntegerAttribute(selectorString, attributeID, out value);
            }
        }
    }
}
