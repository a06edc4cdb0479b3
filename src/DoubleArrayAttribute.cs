/*
 * Adapts a double-array driver attribute to the RFmx driver. Values are read and written through
 * an IAttributeDataConverter, with selector strings taken from the injected builder. CheckState
 * and CheckForConfigure use the state, units and range checkers to derive visibility,
 * availability, units and bounds from the other attributes. CheckForConfigure also writes the
 * value again when a range change coerces it. A reset request is only recorded, and it replaces
 * the value write on the next Configure. Query reads either the validated or the desired value,
 * and which one it read last decides whether CheckState may update the range. The companion
 * utility turns the current array into culture-formatted strings for data capture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Converts each element of the attribute's array to a string. It uses the SI formatter when
    /// the attribute has one; otherwise it builds a numeric format string from a
    /// DoubleValueFormatter, falling back to "G" for any other formatter type.
    /// </summary>
    public class DoubleArrayAttributeDataCaptureUtility
    {
        /// <summary>
        /// General format, used when the attribute's formatter is neither an SIValueFormatter nor a
        /// DoubleValueFormatter.
        /// </summary>
        private const string DefaultFormatSpecifier = "G";
        private readonly DoubleArrayAttribute _doubleArrayAttribute;

        public DoubleArrayAttributeDataCaptureUtility(DoubleArrayAttribute doubleArrayAttribute)
        {
            _doubleArrayAttribute = doubleArrayAttribute;
        }

        public IScalarDataItem CollectData()
        {
            // Label, formatted values and units are all read from the attribute at call time, so
            // the capture reflects the latest query. Formatting uses the current culture.
            return new ScalarDataItem(_doubleArrayAttribute.Label, FormatValue(CultureInfo.CurrentCulture), _doubleArrayAttribute.Units.BaseUnits);
        }

        private string[] FormatValue()
        {
            return FormatValue(CultureInfo.CurrentCulture);
        }

        private string[] FormatValue(CultureInfo culture)
        {
            // The Duplicate result is tested with "as", so any other formatter type yields null
            // here and falls through to the format-string path below.
            SIValueFormatter siScalingNumericFormatter = _doubleArrayAttribute.ValueFormatter.Duplicate() as SIValueFormatter;

            if (siScalingNumericFormatter != null)
            {
                var valuePresenterArgs = new ValuePresenterArgs(null, culture);
                // Each element is formatted without its SI unit, because CollectData reports the
                // unit separately in the ScalarDataItem.
                return _doubleArrayAttribute.CurrentValue.Select(x => siScalingNumericFormatter.FormatValueWithoutSIUnit(x, valuePresenterArgs)).ToArray();
            }

            var formatSpecifier = DefaultFormatSpecifier;
            if (_doubleArrayAttribute.ValueFormatter is DoubleValueFormatter doubleValueFormatter)
            {
                formatSpecifier = GetFormatSpecifier(doubleValueFormatter);
            }

            // Example: the element 1.23456 gives "1.235" with "F3" and "1.23456" with "G". The
            // culture decides the decimal separator.
            return _doubleArrayAttribute.CurrentValue.Select(x => x.ToString(formatSpecifier, culture)).ToArray();
        }

        private string GetFormatSpecifier(DoubleValueFormatter doubleValueFormatter)
        {
            string formatSpecifier;
            var digits = doubleValueFormatter.Digits;

            // Mode-to-specifier mapping: SignificantDigits with 4 digits gives "G4", so 0.0123456
            // becomes "0.01235". NumberOfDigits with 2 digits gives "F2". Any other mode gives
            // plain "F", which uses the culture's default number of decimal digits.
            switch (doubleValueFormatter.FormatMode)
            {
                case DoubleFormattingMode.SignificantDigits:
                    formatSpecifier = $"G{digits}";
                    break;
                case DoubleFormattingMode.NumberOfDigits:
                    formatSpecifier = $"F{digits}";
                    break;
                default:
                    formatSpecifier = "F";
                    break;
            }

            return formatSpecifier;
        }
    }

    /// <summary>
    /// Holds the driver binding (identifier, selector builder, converter) together with the
    /// checkers that CheckState and CheckForConfigure consult. It also tracks two dirty-marking
    /// flags, one for a pending reset and one for authorship.
    /// </summary>
    public class DoubleArrayAttribute : global::NationalInstruments.InstrumentFramework.RFSigAn.DoubleArrayAttribute, IRFmxAttribute, global::NationalInstruments.InstrumentFramework.RFSigAn.IAttributeDataCapture
    {
        #region Fields
        /// <summary>
        /// Set by the units checker in CheckState. It is applied to Units there unless the
        /// attribute is result-only; in that case it is applied only after a successful Query.
        /// </summary>
        private IUnits _derivedUnits;
        // Flag to tell whether we were querying desired or actual (validated)
        private bool _queryDesired;

        /// <summary>
        /// Never null after construction, because the property setter substitutes NoDataConverter
        /// for null.
        /// </summary>
        private IAttributeDataConverter<double[]> _attributeDataConverter;
        private readonly DoubleArrayAttributeDataCaptureUtility _dataCaptureUtility;
        /// <summary>
        /// Set by ResetAttribute and cleared by Configure once the driver reset call returns.
        /// </summary>
        private bool _pendingReset;
        private bool _isAuthored;
        #endregion

        #region Constructor

        /// <summary>
        /// Convenience overload: it builds a unitless metric DoubleValueFormatter from the digit
        /// count and mode, then delegates to the formatter-taking constructor.
        /// </summary>
        public DoubleArrayAttribute(AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            double[] value,
            double defaultArrayElement,
            ICoercionStrategy<double> coercionStrategy,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            int numberOfDigits,
            DoubleFormattingMode digitsMode,
            bool availableInMonitorMode = true)
            : this(
                controllerModeAccess,
                updateBehavior,
                identifier,
                selectorStringBuilder,
                configureToRFmx,
                resultOnlyUsage,
                label,
                tag,
                grouping,
                stateChecker,
                value,
                defaultArrayElement,
                coercionStrategy,
                unitsChecker,
                rangeChecker,
                NumericValueFormatterFactory.CreateDoubleValueFormatter(UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.None), digitsMode,
                    numberOfDigits),
                availableInMonitorMode)
        {
        }

        /// <summary>
        /// The base starts with an unbounded range from negative to positive infinity. Real bounds
        /// arrive later from the range checker in CheckState or CheckForConfigure. The help key is
        /// "RFSigAn." followed by the tag.
        /// </summary>
        public DoubleArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            double[] value,
            double defaultArrayElement,
            ICoercionStrategy<double> coercionStrategy,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            INumericValueFormatter valueFormatter,
            bool availableInMonitorMode = true)
            : base(
                AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.ReadWrite, controllerModeAccess),
                updateBehavior,
                new HelpSource($"RFSigAn.{tag}"),
                value,
                double.NegativeInfinity,
                double.PositiveInfinity,
                defaultArrayElement,
                coercionStrategy,
                valueFormatter,
                availableInMonitorMode)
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
            // The default converter calls the driver's double-array get, set and desired-get
            // methods directly, with no conversion.
            AttributeDataConverter = new NoDataConverter();
            _dataCaptureUtility = new DoubleArrayAttributeDataCaptureUtility(this);
            MarkClean();
        }
        #endregion

        #region IAttribute
        public int Identifier { get; private set; }
        public string Tag { get; private set; }
        public string Grouping { get; private set; }
        /// <summary>
        /// Recomputed from the selector builder on every access rather than stored.
        /// </summary>
        public IDictionary<string, int> SelectorStringDictionary => SelectorStringBuilder.BaseSelectorStringDictionary;
        public bool ConfigureToRFmx { get; private set; }

        public IAttributeDataConverter<double[]> AttributeDataConverter
        {
            get { return _attributeDataConverter; }
            // Assigning null restores the direct pass-through converter instead of leaving the
            // field null, which Configure and Query would otherwise dereference.
            set { _attributeDataConverter = value ?? new NoDataConverter(); }
        }

        public bool IsAuthored
        {
            get { return _isAuthored; }
            private set
            {
                // MarkDirty runs only on an actual change, so assigning the same authorship result
                // repeatedly leaves the dirty state alone.
                if (!_isAuthored.Equals(value))
                {
                    _isAuthored = value;
                    MarkDirty();
                }
            }
        }

        #endregion

        #region Protected Properties
        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }
        #endregion

        #region Private Properties

        private bool PendingReset
        {
            get { return _pendingReset; }
            set
            {
                if (!_pendingReset.Equals(value))
                {
                    _pendingReset = value;
                    MarkDirty();
                }
            }
        }

        private bool ResultOnlyUsage { get; set; }
        private IStateChecker StateChecker { get; set; }
        private IRangeChecker<double> RangeChecker { get; set; }
        private IUnitsChecker UnitsChecker { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Does nothing when the attribute is not configured to RFmx. A pending reset takes
        /// precedence over the value: in that call CurrentValue is not written, and it is written
        /// only by a later Configure.
        /// </summary>
        public void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters? channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // Check for attribute changes and configure
            if (!ConfigureToRFmx)
            {
                return;
            }

            string selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);

            if (PendingReset)
            {
                // The flag is cleared only after ResetAttribute returns. If the driver call
                // throws, the reset stays pending and is attempted again on the next Configure.
                driverOperations.ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
                PendingReset = false;
            }
            else
            {
                AttributeDataConverter.SetAttributeValue(driverOperations, selectorString, Identifier, CurrentValue);
            }
        }

        public virtual void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters? channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // Passing true reads the validated (actual) value using the query selector actions.
            Query(driverOperations, true);
        }

        public virtual void QueryUnvalidated(InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // Passing false reads the desired value using the desired-query selector actions.
            Query(driverOperations, false);
        }

        public void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // Result-only attributes skip the authorship check, so IsAuthored keeps its previous
            // value.
            if (ResultOnlyUsage)
            {
                return;
            }

            IsAuthored = this.IsUserAuthored(driverOperations, SelectorStringBuilder);
        }

        public void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            // Order matters: state and availability first, then units, and the range last, because
            // UpdateRangeAndValue receives the Units just assigned.
            StateChecker.CheckState(attributes, deviceCapabilities, out var visible, out var enabled);
            this.UpdateState(visible, enabled);

            StateChecker.CheckAvailability(deviceCapabilities, out var isSupported);
            this.UpdateAvailability(isSupported);

            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
            if (!ResultOnlyUsage)
            {
                Units = _derivedUnits;
            }

            // The range is refreshed only when the attribute is visible and enabled and the last
            // query was validated. After QueryUnvalidated, the bounds stay as they were until a
            // validated query runs.
            if (visible && enabled && !_queryDesired)
            {
                RangeChecker.CheckRange(attributes, deviceCapabilities, out var newMin, out var newMax);
                // Example: if the checker now reports [0, 5] where the bounds were [0, 10], the
                // new bounds are applied with the unchanged CurrentValue and the attribute is
                // marked dirty. Equal bounds cause no update.
                if (Minimum != newMin || Maximum != newMax)
                {
                    UpdateRangeAndValue(CurrentValue, newMin, newMax, Units);
                    MarkDirty();
                }
            }
        }
        /// <summary>
        /// Only records the request; the driver reset happens on the next Configure.
        /// </summary>
        public void ResetAttribute()
        {
            PendingReset = true;
        }

        public void CheckForConfigure(
            IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities,
            InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            StateChecker.CheckState(attributes, deviceCapabilities, out var visible, out var enabled);
            RangeChecker.CheckRange(attributes, deviceCapabilities, out var newMin, out var newMax);

            // Unlike CheckState, only enabled is required here; visibility does not matter.
            if (enabled && (Minimum != newMin || Maximum != newMax))
            {
                AttributeUtility.CoerceValueFromRange(CurrentValue, newMin, newMax, out var newValue, out var changedValue);
                UpdateRangeAndValue(newValue, newMin, newMax, Units);
                // When coercion changes the value, the coerced value is pushed to the driver at
                // once, and the state checker's own configure decision is skipped.
                if (changedValue)
                {
                    Configure(driverOperations);
                    return;
                }
            }

            // Otherwise the state checker decides, from the changed attributes, whether this
            // attribute must be written again.
            if (StateChecker.CheckForConfigure(this, attributes, changedAttributes, deviceCapabilities))
            {
                Configure(driverOperations);
            }
        }

        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        public IScalarDataItem CollectData()
        {
            return _dataCaptureUtility.CollectData();
        }
        #endregion

        #region Copy Methods
        protected override void DeepCopyAttribute(Attribute<double[]> other)
        {
            // The flags are copied into the fields directly, bypassing the property setters, so
            // copying triggers no MarkDirty calls of its own.
            var driverAttribute = (DoubleArrayAttribute)other;
            _pendingReset = driverAttribute._pendingReset;
            _isAuthored = driverAttribute._isAuthored;
            base.DeepCopyAttribute(other);
        }
        #endregion

        #region Private Methods

        private void Query(InstrumentFramework.IDriverOperations hostDriverOperations, bool isValidated)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!ConfigureToRFmx)
            {
                return;
            }

            if (!Available)
            {
                return;
            }

            // Recorded before the try block, so even a failed read switches CheckState between
            // updating the range and leaving it alone.
            _queryDesired = !isValidated;
            // An empty buffer passed by ref; the converter replaces it with the driver's array.
            var valueToQuery = new double[0];

            try
            {
                string selectorString;

                // Check if we are querying the desired or actual value
                if (!_queryDesired)
                {
                    selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);
                    AttributeDataConverter.GetAttributeValue(driverOperations, selectorString, Identifier, ref valueToQuery);
                }
                else
                {
                    selectorString = SelectorStringBuilder.GetSelectorString(driverOperations,
                        SelectorStringUtility.QueryDesiredActions);
                    AttributeDataConverter.GetDesiredAttributeValue(driverOperations, selectorString, Identifier, ref valueToQuery);
                }

                // Assigned only when the read succeeds, so a swallowed failure leaves the previous
                // array in place.
                CurrentValue = valueToQuery;
            }
            catch (Exception exception)
            {
                // For result-only attributes, a failed read always propagates, whatever the
                // monitor-mode flags say.
                if (ResultOnlyUsage)
                {
                    throw;
                }

                var exceptionFlags = driverOperations.GetFlagsForMonitorModeException(exception);
                if (exceptionFlags.HasFlag(Debug.MonitorModeExceptionFlags.RethrowException))
                {
                    throw;
                }

                // After a swallowed exception, the method returns before the result-only units
                // update below.
                return;
            }

            // Result-only attributes receive the units derived in CheckState only after a
            // successful read, so units and value change together.
            if (ResultOnlyUsage)
            {
                Units = _derivedUnits;
            }
        }

        /// <summary>
        /// Pass-through converter used by default and whenever null is assigned to
        /// AttributeDataConverter.
        /// </summary>
        private sealed class NoDataConverter : IAttributeDataConverter<double[]>
        {
            public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, double[] value)
            {
                driverOperations.SetDoubleArrayAttribute(selectorString, attributeID, value);
            }

            public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
            {
                driverOperations.GetDoubleArrayAttribute(selectorString, attributeID, ref value);
            }

            public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
            {
                driverOperations.GetDesiredDoubleArrayAttribute(selectorString, attributeID, ref value);
            }
        }
        #endregion
    }
}
