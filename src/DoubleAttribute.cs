/*
 * Adapts a scalar double driver attribute to the RFmx driver. It follows the same configure,
 * query, state, range and reset flow as the array variant, using the selector builder, checkers
 * and converter. An optional IDoubleFormatter can recompute the display formatting from the
 * current value and units; CheckState does this every time, and Query does it after each
 * successful read of a result-only attribute. The two public constructors differ only in how the
 * formatter and data capture utility are built, and both chain to a private constructor that
 * stores the shared settings. A reset request is recorded and replaces the value write on the next
 * Configure.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class DoubleAttribute : global::NationalInstruments.InstrumentFramework.RFSigAn.DoubleAttribute, IRFmxAttribute, global::NationalInstruments.InstrumentFramework.RFSigAn.IAttributeDataCapture
    {
        #region Fields
        /// <summary>
        /// Derived by the units checker in CheckState. It is applied to Units there unless the
        /// attribute is result-only; in that case Query applies it after a successful read.
        /// </summary>
        private IUnits _derivedUnits;
        /// <summary>
        /// Null when the digits-and-mode constructor was used, in which case UpdateValueFormatter
        /// does nothing.
        /// </summary>
        private readonly IDoubleFormatter _doubleFormatter;
        // Flag to tell whether we were querying desired or actual (validated)
        private bool _queryDesired;

        private readonly DoubleAttributeDataCaptureUtility _dataCaptureUtility;
        private IAttributeDataConverter<double> _attributeDataConverter;
        private bool _pendingReset;
        private bool _isAuthored;
        #endregion

        #region Constructors
        /// <summary>
        /// The base formatter is built from this formatter's mode, digits and metric format. The
        /// same instance is kept for later formatting updates and is also given to the data capture
        /// utility.
        /// </summary>
        public DoubleAttribute(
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
            double value,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            IDoubleFormatter doubleFormatter,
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
                unitsChecker,
                rangeChecker,
                CreateDoubleValueFormatter(doubleFormatter.DigitsMode, doubleFormatter.NumberOfDigits, doubleFormatter.MetricValueFormat),
                doubleFormatter,
                availableInMonitorMode)
        {
            // The private constructor leaves this field unset, so each public constructor assigns
            // it from its own formatting inputs.
            _dataCaptureUtility = new DoubleAttributeDataCaptureUtility(this, doubleFormatter);
        }

        /// <summary>
        /// Uses fixed digits and mode with the Nominal metric format and passes no
        /// IDoubleFormatter, so the formatting never changes after construction.
        /// </summary>
        public DoubleAttribute(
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
            double value,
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
                unitsChecker,
                rangeChecker,
                CreateDoubleValueFormatter(digitsMode, numberOfDigits, MetricValueFormat.Nominal),
                null,
                availableInMonitorMode)
        {
            _dataCaptureUtility = new DoubleAttributeDataCaptureUtility(this, digitsMode, numberOfDigits);
        }

        /// <summary>
        /// Shared constructor. The base receives an unbounded range and the initial value; the real
        /// bounds come later from the range checker.
        /// </summary>
        private DoubleAttribute(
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
            double value,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            DoubleValueFormatter doubleValueFormatter,
            IDoubleFormatter doubleFormatter,
            bool availableInMonitorMode = true)
            : base(
                AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.ReadWrite, controllerModeAccess),
                updateBehavior,
                new HelpSource($"RFSigAn.{tag}"),
                double.NegativeInfinity,
                double.PositiveInfinity,
                value,
                1e-6,
                doubleValueFormatter,
                availableInMonitorMode)
        {
            // The converter and formatter are set before Initialize, which ends by calling
            // MarkClean.
            AttributeDataConverter = new NoDataConverter();
            _doubleFormatter = doubleFormatter;
            Initialize(identifier, selectorStringBuilder, configureToRFmx, resultOnlyUsage, label, tag, grouping, stateChecker,
                rangeChecker, unitsChecker);
        }
        #endregion

        #region IAttribute
        public int Identifier { get; private set; }
        public string Tag { get; private set; }
        public string Grouping { get; private set; }
        public IDictionary<string, int> SelectorStringDictionary => SelectorStringBuilder.BaseSelectorStringDictionary;
        public bool ConfigureToRFmx { get; private set; }

        public IAttributeDataConverter<double> AttributeDataConverter
        {
            get { return _attributeDataConverter; }
            // Assigning null restores the direct pass-through converter, so Configure and Query
            // never see a null converter.
            set { _attributeDataConverter = value ?? new NoDataConverter(); }
        }

        public bool IsAuthored
        {
            get { return _isAuthored; }
            private set
            {
                // MarkDirty runs only when the authorship value actually changes.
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
        /// Does nothing unless configured to RFmx. A pending reset replaces the value write for
        /// this call, and the flag is cleared only after the driver reset returns.
        /// </summary>
        public virtual void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters? channelParameter = null)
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
            // True selects the validated (actual) value read.
            Query(driverOperations, true);
        }

        public virtual void QueryUnvalidated(InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // False selects the desired value read, and also stops CheckState from updating the
            // range until a validated query runs.
            Query(driverOperations, false);
        }
        public virtual void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // Result-only attributes keep their previous authorship state.
            if (ResultOnlyUsage)
            {
                return;
            }

            IsAuthored = this.IsUserAuthored(driverOperations, SelectorStringBuilder);
        }

        public virtual void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            // State and availability come first, then units, because the range update and the
            // formatter refresh below both use the Units assigned here.
            StateChecker.CheckState(attributes, deviceCapabilities, out var visible, out var enabled);
            this.UpdateState(visible, enabled);

            StateChecker.CheckAvailability(deviceCapabilities, out var isSupported);
            this.UpdateAvailability(isSupported);

            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
            if (!ResultOnlyUsage)
            {
                Units = _derivedUnits;
            }

            // Bounds change only while the attribute is visible and enabled and the last query was
            // validated. Example: bounds of [0, 10] becoming [1, 10] trigger UpdateRangeAndValue
            // and MarkDirty; identical bounds trigger nothing.
            if (visible && enabled && !_queryDesired)
            {
                RangeChecker.CheckRange(attributes, deviceCapabilities, out var newMin, out var newMax);
                if (Minimum != newMin || Maximum != newMax)
                {
                    UpdateRangeAndValue(CurrentValue, newMin, newMax, Units);
                    MarkDirty();
                }
            }

            // Runs on every check, so the display formatting follows the latest units and value
            // even when the range did not change.
            UpdateValueFormatter();
        }

        public void ResetAttribute()
        {
            // Deferred: the driver reset is issued by the next Configure.
            PendingReset = true;
        }

        public virtual void CheckForConfigure(
            IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities,
            InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            StateChecker.CheckState(attributes, deviceCapabilities, out var visible, out var enabled);
            RangeChecker.CheckRange(attributes, deviceCapabilities, out var newMin, out var newMax);

            // Only enabled is required here. A bounds change coerces CurrentValue into the new
            // range before anything else is decided.
            if (enabled && (Minimum != newMin || Maximum != newMax))
            {
                AttributeUtility.CoerceValueFromRange(CurrentValue, newMin, newMax, out var newValue, out var changedValue);
                UpdateRangeAndValue(newValue, newMin, newMax, Units);
                // A coerced value is written at once, and the state checker's configure decision
                // is skipped.
                if (changedValue)
                {
                    Configure(driverOperations);
                    return;
                }
            }

            // Otherwise the state checker decides, from the changed attributes, whether to write
            // this attribute again.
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

        protected override void DeepCopyAttribute(Attribute<double> other)
        {
            var driverAttribute = (DoubleAttribute)other;
            // The fields are assigned directly, so the copy does not go through the MarkDirty
            // logic in the property setters.
            _pendingReset = driverAttribute._pendingReset;
            _isAuthored = driverAttribute._isAuthored;
            base.DeepCopyAttribute(other);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shared by both public constructors; the formatter always starts with unitless metric
        /// units.
        /// </summary>
        private static DoubleValueFormatter CreateDoubleValueFormatter(DoubleFormattingMode digitsMode, int digits,
            MetricValueFormat metricValueFormat)
        {
            return NumericValueFormatterFactory.CreateDoubleValueFormatter(UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.None), digitsMode,
                digits,
                metricValueFormat);
        }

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

            // Set before the read is attempted, so a failed read still changes how CheckState
            // treats the range.
            _queryDesired = !isValidated;
            // Seeded with CurrentValue because a ref argument must be definitely assigned; the
            // driver call overwrites it.
            var valueToQuery = CurrentValue;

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
            }
            catch (Exception exception)
            {
                // For result-only attributes, every read failure propagates.
                if (ResultOnlyUsage)
                {
                    throw;
                }

                var exceptionFlags = driverOperations.GetFlagsForMonitorModeException(exception);
                if (exceptionFlags.HasFlag(Debug.MonitorModeExceptionFlags.RethrowException))
                {
                    throw;
                }

                // After a swallowed failure, the method returns before the assignment below, so
                // CurrentValue keeps its old value and the formatting is not refreshed.
                return;
            }


            // Reached only after a successful read.
            CurrentValue = valueToQuery;

            // Result-only attributes take the units derived in CheckState and then refresh the
            // formatting, so the display matches the value just read.
            if (ResultOnlyUsage)
            {
                Units = _derivedUnits;
                UpdateValueFormatter();
            }
        }

        /// <summary>
        /// Does nothing without an IDoubleFormatter. Otherwise the formatter first recomputes from
        /// the current value and units, and its resulting mode, digits and trailing-zero setting
        /// are then applied to the base formatting.
        /// </summary>
        private void UpdateValueFormatter()
        {
            if (_doubleFormatter != null)
            {
                _doubleFormatter.UpdateFormatting(CurrentValue, Units);
                UpdateFormatting(_doubleFormatter.DigitsMode, _doubleFormatter.NumberOfDigits, _doubleFormatter.ShowTrailingZeros);
            }
        }

        /// <summary>
        /// Stores the driver binding and the checkers, then calls MarkClean after every assignment.
        /// </summary>
        private void Initialize(int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            IRangeChecker<double> rangeChecker,
            IUnitsChecker unitsChecker)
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
            MarkClean();
        }

        /// <summary>
        /// Pass-through converter used by default and whenever null is assigned to
        /// AttributeDataConverter.
        /// </summary>
        private sealed class NoDataConverter : IAttributeDataConverter<double>
        {
            public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, double value)
            {
                driverOperations.SetDoubleAttribute(selectorString, attributeID, value);
            }

            public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double value)
            {
                // The ref parameter is forwarded as out, so the seeded value passed in by Query is
                // ignored and replaced by the driver's value.
                driverOperations.GetDoubleAttribute(selectorString, attributeID, out value);
            }

            public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double value)
            {
                driverOperations.GetDesiredDoubleAttribute(selectorString, attributeID, out value);
            }
        }
        #endregion
    }
}
