/*
 * Abstract base for a start or stop frequency that has no driver property of its own. Its value is
 * derived from a center frequency and a span, read either as validated values or as desired
 * values. During CheckState, each instance finds its partner start/stop attribute by tag and
 * caches it. Configure asks the subclass for both start and stop and writes them together in one
 * call. Subclasses supply QueryStartStopFrequencies for the pair to write and UpdateCurrentValue
 * to turn center and span into this attribute's value.
 */
using NationalInstruments.RFmx.InstrMX;

using System;
using System.Collections.Generic;
using System.Linq;

using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public abstract class BaseStartStopFrequencyAttribute : InstrumentFramework.RFSigAn.DoubleAttribute, IRFmxAttribute, IAttributeDataCapture
    {
        private IUnits _derivedUnits;
        private readonly IDoubleFormatter _doubleFormatter;
        /// <summary>
        /// Set on every available query: true after QueryUnvalidated, which reads desired values,
        /// and false after Query. CheckState reads it to decide whether to refresh the range.
        /// </summary>
        private bool _queryDesired;
        private bool _isAuthored;
        private readonly string _dependentStartStopFrequencyAttributeTag;
        private readonly int _centerFrequencyIdentifier;
        private readonly int _spanIdentifier;
        private readonly DoubleAttributeDataCaptureUtility _dataCaptureUtility;

        protected abstract void QueryStartStopFrequencies(out double startFrequency, out double stopFrequency);

        protected abstract void UpdateCurrentValue(double centerFrequency, double span);

        /// <summary>
        /// The value starts at 0.0 with unbounded limits, units are checked against hertz, and the
        /// state checker is always DefaultStateChecker. doubleFormatter must be non-null here,
        /// because CreateDoubleValueFormatter and the data capture utility use it directly.
        /// </summary>
        protected BaseStartStopFrequencyAttribute(ISelectorStringBuilder selectorStringBuilder, string label, string primaryStartStopFrequencyAttributeTag, string grouping, string dependentStartStopFrequencyAttributeTag, int centerFrequencyIdentifier, int spanIdentifier, IRangeChecker<double> rangeChecker, IDoubleFormatter doubleFormatter)
            : base(AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.None, AttributeAccess.Serialize), UpdateBehavior.RFmxConfigure, new HelpSource($"RFSigAn.{primaryStartStopFrequencyAttributeTag}"), double.NegativeInfinity, double.PositiveInfinity, 0.0, 1e-6, CreateDoubleValueFormatter(doubleFormatter), true)
        {
            SelectorStringBuilder = selectorStringBuilder;
            Tag = primaryStartStopFrequencyAttributeTag;
            Label = label;
            Grouping = grouping;
            _dependentStartStopFrequencyAttributeTag = dependentStartStopFrequencyAttributeTag;
            _centerFrequencyIdentifier = centerFrequencyIdentifier;
            _spanIdentifier = spanIdentifier;
            StateChecker = new DefaultStateChecker();
            RangeChecker = rangeChecker;
            UnitsChecker = new DefaultMetricUnitsChecker(NationalInstruments.InstrumentFramework.Units.Hertz);
            _doubleFormatter = doubleFormatter;
            _dataCaptureUtility = new DoubleAttributeDataCaptureUtility(this, doubleFormatter);
            MarkClean();
        }

        public int Identifier
        {
            get { return AttributeIdentifiers.None; }
        }

        public string Tag { get; private set; }

        public string Grouping { get; private set; }

        public IDictionary<string, int> SelectorStringDictionary
        {
            get { return SelectorStringBuilder.BaseSelectorStringDictionary; }
        }

        /// <summary>
        /// Reported as false, and Identifier reports None, because there is no single property id.
        /// Driver writes go through Configure instead.
        /// </summary>
        public bool ConfigureToRFmx
        {
            get { return false; }
        }

        public string SerializationKey
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsAuthored
        {
            get
            {
                return _isAuthored;
            }

            private set
            {
                if (!_isAuthored.Equals(value))
                {
                    _isAuthored = value;
                    MarkDirty();
                }
            }
        }

        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

        /// <summary>
        /// Resolved by tag on the first CheckState and cached afterwards. It is null before that
        /// pass.
        /// </summary>
        protected BaseStartStopFrequencyAttribute DependentStartStopFrequencyAttribute { get; private set; }

        private IStateChecker StateChecker { get; set; }

        private IRangeChecker<double> RangeChecker { get; set; }

        private IUnitsChecker UnitsChecker { get; set; }

        private bool ResultOnlyUsage
        {
            get { return false; }
        }

        public void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            double startFrequency, stopFrequency;
            // The subclass supplies both ends, so one call sets the pair. The selector string
            // passed is empty.
            QueryStartStopFrequencies(out startFrequency, out stopFrequency);
            driverOperations.ModeOperations.ConfigureFrequencyStartStop(string.Empty, startFrequency, stopFrequency);
        }

        public void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            Query(driverOperations, true);
        }

        public void QueryUnvalidated(InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            Query(driverOperations, false);
        }

        public void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // Authorship is looked up with the selector built for desired-value queries.
            string selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);
            IsAuthored = this.IsUserAuthored(driverOperations, selectorString);
        }

        public void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            bool isVisible;
            bool isEnabled;
            StateChecker.CheckState(
                            attributes,
                            deviceCapabilities,
                            out isVisible,
                            out isEnabled);

            this.UpdateState(isVisible, isEnabled);

            bool isAvailable;
            StateChecker.CheckAvailability(
                deviceCapabilities,
                out isAvailable);
            this.UpdateAvailability(isAvailable);

            // Units are recomputed on every pass before the range check, so any range update uses
            // the current units.
            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
            Units = _derivedUnits;

            // Ranges are refreshed only for visible, enabled attributes, and only after validated
            // queries, because desired values may lie outside the actual range.
            if (isVisible && isEnabled)
            {
                if (!_queryDesired)
                {
                    double minimum, maximum;
                    RangeChecker.CheckRange(attributes, deviceCapabilities, out minimum, out maximum);
                    // Exact comparison: a change in either bound updates range and value and marks
                    // the attribute dirty, while equal bounds leave it untouched.
                    if (Maximum != maximum || Minimum != minimum)
                    {
                        UpdateRangeAndValue(CurrentValue, minimum, maximum, Units);
                        MarkDirty();
                    }
                }
            }

            // Digits are recomputed from the latest value and units on every pass, whatever the
            // visibility.
            if (_doubleFormatter != null)
            {
                _doubleFormatter.UpdateFormatting(CurrentValue, Units);
                UpdateFormatting(_doubleFormatter.DigitsMode, _doubleFormatter.NumberOfDigits);
            }

            // Lookup happens only while the property is null, so later passes keep the first
            // partner found.
            if (DependentStartStopFrequencyAttribute == null)
            {
                DependentStartStopFrequencyAttribute = (BaseStartStopFrequencyAttribute)AttributeUtility.GetAttributeFromTag(attributes, _dependentStartStopFrequencyAttributeTag);
            }
        }

        public void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        public IScalarDataItem CollectData()
        {
            return _dataCaptureUtility.CollectData();
        }

        public override IDoubleAttribute Duplicate()
        {
            throw new NotImplementedException();
        }

        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        public void ResetAttribute()
        {
            throw new NotSupportedException();
        }

        private static DoubleValueFormatter CreateDoubleValueFormatter(IDoubleFormatter doubleFormatter)
        {
            return NumericValueFormatterFactory.CreateDoubleValueFormatter(UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.Null), doubleFormatter.DigitsMode, doubleFormatter.NumberOfDigits, doubleFormatter.MetricValueFormat);
        }

        /// <summary>
        /// An unavailable attribute keeps its value. The mode flag is set before reading, so even a
        /// failed read records whether the last query asked for desired or validated values.
        /// </summary>
        private void Query(InstrumentFramework.IDriverOperations hostDriverOperations, bool isValidated)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!Available)
            {
                return;
            }

            _queryDesired = !isValidated;
            double centerFrequency, span;

            try
            {
                // Both center and span are read with the same selector, validated or desired. They
                // are then handed to the subclass to derive this attribute's value.
                if (!_queryDesired)
                {
                    var selectorStringForQuery = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);
                    driverOperations.GetDoubleAttribute(
                        selectorStringForQuery,
                        _centerFrequencyIdentifier,
                        out centerFrequency);
                    driverOperations.GetDoubleAttribute(
                        selectorStringForQuery,
                        _spanIdentifier,
                        out span);
                }
                else
                {
                    var selectorStringForDesiredQuery = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);
                    driverOperations.GetDesiredDoubleAttribute(
                        selectorStringForDesiredQuery,
                        _centerFrequencyIdentifier,
                        out centerFrequency);
                    driverOperations.GetDesiredDoubleAttribute(
                        selectorStringForDesiredQuery,
                        _spanIdentifier,
                        out span);
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed unless the monitor-mode flags request a rethrow. In both
                // cases UpdateCurrentValue is skipped, so the value stays as it was.
                if (driverOperations.GetFlagsForMonitorModeException(ex).HasFlag(Debug.MonitorModeExceptionFlags.QueryRethrow))
                {
                    throw;
                }

                return;
            }

            UpdateCurrentValue(centerFrequency, span);
        }

        /// <summary>
        /// If either lookup fails, the previous IsAuthored is returned unchanged. Otherwise one
        /// User authorship is enough: a user-set center with a driver-set span still counts as
        /// authored.
        /// </summary>
        private bool IsUserAuthored(IDriverOperations driverOperations, string calculatedSelectorString)
        {
            RFmxInstrMXAttributeAuthor startUserdefined;
            var startAttributeAthorIdentified = driverOperations.TryGetAttributeAuthorship(
                                                                    calculatedSelectorString,
                                                                    _centerFrequencyIdentifier,
                                                                    out startUserdefined);
            RFmxInstrMXAttributeAuthor stopUserdefined;
            var stopAttributeAthorIdentified = driverOperations.TryGetAttributeAuthorship(
                                                                    calculatedSelectorString,
                                                                    _spanIdentifier,
                                                                    out stopUserdefined);

            // Both lookups have already run above, so this only combines their success flags.
            if (!(startAttributeAthorIdentified & stopAttributeAthorIdentified))
            {
                return IsAuthored;
            }

            var authorshipValues = new[] { startUserdefined, stopUserdefined };

            return authorshipValues.Any(authorshipValue => authorshipValue == RFmxInstrMXAttributeAuthor.User);
        }
    }
}
