using System;
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using static NationalInstruments.InstrumentFramework.RFmx.RFSigAn.AttributeUtility;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
    {
    /// <summary>
    /// Represents a type that holds the data and behavior for the PointWaveform attribute.
    /// </summary>
    public class PointWaveformAttribute : InstrumentFramework.RFSigAn.PointWaveformAttribute, IRFmxTraceAttribute
        {
        private readonly IUnits _xAxisUnits;
        private IUnits _derivedUnits;
        private IUnits _yAxisUnits;

        /// <summary>
        /// Initializes a new instance of the <see cref="PointWaveformAttribute"/> class.
        /// </summary>
        /// <param name="controllerModeAccess">Specifies the access permissions.</param>
        /// <param name="updateBehavior">Specifies the advanced options.</param>
        /// <param name="identifier">Specifies the attribute identifier </param>
        /// <param name="selectorStringBuilder">Specifies the selector strings for this attribute.</param>
        /// <param name="configureToRFmx">Specifies whether configure to RFmx session.</param>
        /// <param name="label">Specifies the label to be displayed for this attribute.</param>
        /// <param name="tag">Specifies the tag.</param>
        /// <param name="grouping">Specifies the grouping of attributes.</param>
        /// <param name="stateChecker">Specifies the state checker.</param>
        /// <param name="fetchPointWaveform">Specifies the delegate that fetches the value of this attribute.</param>
        /// <param name="xAxisUnits">Specifies the units of the x-axis.</param>
        /// <param name="unitsChecker">Specifies the units checker.</param>
        public PointWaveformAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            AttributeFactory.FetchPointTraceDelegate fetchPointWaveform,
            Units xAxisUnits,
            IUnitsChecker unitsChecker)
            : base(GetAttributeAccessBehavior(AttributeAccess.ReadOnly, controllerModeAccess), updateBehavior, new HelpSource("RFSigAn." + tag), true)
            {
            Identifier = identifier;
            SelectorStringBuilder = selectorStringBuilder;
            ConfigureToRFmx = configureToRFmx;
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            FetchPointWaveformDelegate = fetchPointWaveform;
            UnitsChecker = unitsChecker;
            // X units are created once; Y units follow the units checker.
            _xAxisUnits = UnitsFactory.CreateMetricUnits(xAxisUnits);
            MarkClean();
            }

        /// <inheritdoc />
        public int Identifier { get; private set; }

        /// <inheritdoc />
        public string Tag { get; private set; }

        /// <inheritdoc />
        public string Grouping { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, int> SelectorStringDictionary => SelectorStringBuilder.BaseSelectorStringDictionary;

        /// <inheritdoc />
        public bool ConfigureToRFmx { get; private set; }

        /// <inheritdoc />
        public string SerializationKey { get { throw new NotSupportedException(); } }

        /// <inheritdoc />
        public IUnits YAxisUnits => _yAxisUnits;

        /// <inheritdoc />
        public IUnits XAxisUnits => _xAxisUnits;

        /// <inheritdoc />
        public bool SamplesAvailable => CurrentValue.SampleCount > 0;

        /// <inheritdoc />
        public bool IsAuthored => false;

        /// <summary>
        /// Gets the selector string builder.
        /// </summary>
        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

        private IStateChecker StateChecker { get; set; }

        private AttributeFactory.FetchPointTraceDelegate FetchPointWaveformDelegate { get; set; }

        private IUnitsChecker UnitsChecker { get; set; }

        /// <inheritdoc />
        public virtual void Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameters = null)
            {
            // This data cannot be configured
            }

        /// <inheritdoc />
        public virtual void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameters = null)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!Available)
                {
                return;
                }

            // The current waveform is passed by ref so the fetch can fill or replace it.
            var data = CurrentValue;
            var calculatedSelectorString = SelectorStringBuilder.GetSelectorString(
                driverOperations,
                SelectorStringUtility.FetchActions);

            // The fetch uses the fetch timeout; when it fails, value and units stay
            // unchanged.
            if (!this.TryQueryTrace(() => FetchPointWaveformDelegate(driverOperations, calculatedSelectorString, Constants.FetchTimeout, ref data)))
                {
                return;
                }

            // Y units are applied only after a successful fetch.
            _yAxisUnits = _derivedUnits;
            data.UpdateUnits(XAxisUnits, YAxisUnits);

            // An empty or null channel name falls back to the generic trace label.
            UpdateData(data, string.IsNullOrEmpty(data.ChannelName) ? Strings.TraceLabel : data.ChannelName);
            }

        /// <inheritdoc />
        public IDriverAttribute Duplicate()
            {
            // Trace attributes cannot be duplicated; any call throws.
            throw new NotSupportedException();
            }

        /// <inheritdoc />
        public void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
            {
            // This data cannot be query unvalidated.
            }

        /// <inheritdoc />
        public void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
            {
            // authorship cannot currently be query for this attribute.
            }

        /// <inheritdoc />
        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
            {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
            }

        /// <inheritdoc />
        public void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations)
            {
            // This data cannot be configured
            }

        /// <inheritdoc />
        public void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
            {
            bool isVisible;
            bool isEnabled;
            StateChecker.CheckState(attributes, deviceCapabilities, out isVisible, out isEnabled);
            this.UpdateState(isVisible, isEnabled);

            bool isAvailable;
            StateChecker.CheckAvailability(deviceCapabilities, out isAvailable);
            this.UpdateAvailability(isAvailable);

            // The units found here reach the display only on the next successful Query.
            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
            }

        /// <inheritdoc />
        public void ResetAttribute()
            {
            // Trace data cannot be reset; any call throws.
            throw new System.NotSupportedException();
            }

        /// <summary>
        /// Gets the initial marker X location.
        /// </summary>
        /// <returns>Gets the initial marker X location.</returns>
        public double GetInitialMarkerXLocation()
            {
            // Markers on this trace always start at 0.
            return 0;
            }

        /// <summary>
        /// Gets the initial marker Y location.
        /// </summary>
        /// <returns>The initial marker Y location.</returns>
        public double GetInitialMarkerYLocation()
            {
            // Markers on this trace always start at 0.
            return 0;
            }
        }
    }
