using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFSigAn;
using static NationalInstruments.InstrumentFramework.RFmx.RFSigAn.AttributeUtility;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
    {
    /// <summary>
    /// Represents a type that holds the data and behavior for the arrays of point waveforms.
    /// </summary>
    public class PointWaveformArrayAttribute : InstrumentFramework.RFSigAn.PointWaveformArrayAttribute, IRFmxTraceAttribute
        {
        /// <summary>
        /// Fixed at construction; Y units change with the units checker in CheckState.
        /// </summary>
        private readonly IUnits _xUnits;
        private IUnits _derivedUnits;
        private IUnits _yUnits;

        /// <summary>
        /// Initializes a new instance of the <see cref="PointWaveformArrayAttribute"/> class.
        /// </summary>
        /// <param name="controllerModeAccess">Specifies the access permissions.</param>
        /// <param name="updateBehavior">Specifies the advanced options.</param>
        /// <param name="identifier">Specifies the identifier.</param>
        /// <param name="selectorStringDictionary">Specifies the selector string dictionary.</param>
        /// <param name="configureToRFmx">Specifies whether configure to RFmx session.</param>
        /// <param name="label">Specifies the label to be displayed for this attribute.</param>
        /// <param name="tag">Specifies the tag.</param>
        /// <param name="grouping">Specifies the grouping of attributes.</param>
        /// <param name="stateChecker">Specifies the state checker.</param>
        /// <param name="selectorStringsBuilder">Specifies the selector strings for this attribute.</param>
        /// <param name="fetchDataDelegate">Specifies the delegate that fetch the value of this attribute.</param>
        /// <param name="unitsChecker">Specifies the units checker.</param>
        /// <param name="xAxisUnits">Specifies the xaxis units.</param>
        /// <param name="plotLegendLabels">Specifies the labels.</param>
        public PointWaveformArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorStringDictionary,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            ISelectorStringsBuilder selectorStringsBuilder,
            AttributeFactory.FetchPointArrayDelegate fetchDataDelegate,
            IUnitsChecker unitsChecker,
            Units xAxisUnits,
            IEnumerable<string> plotLegendLabels)
            : base(GetAttributeAccessBehavior(AttributeAccess.ReadOnly, controllerModeAccess), updateBehavior, new HelpSource("RFSigAn." + tag), plotLegendLabels)
            {
            Identifier = identifier;
            SelectorStringDictionary = selectorStringDictionary;
            ConfigureToRFmx = configureToRFmx;
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            SelectorStringsBuilder = selectorStringsBuilder;
            FetchDataDelegate = fetchDataDelegate;
            UnitsChecker = unitsChecker;
            // X units are built once from the constructor argument and never change.
            _xUnits = UnitsFactory.CreateMetricUnits(xAxisUnits);
            MarkClean();
            }

        /// <inheritdoc />
        public int Identifier { get; private set; }

        /// <inheritdoc />
        public string Tag { get; private set; }

        /// <inheritdoc />
        public string Grouping { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, int> SelectorStringDictionary { get; private set; }

        /// <inheritdoc />
        public bool ConfigureToRFmx { get; private set; }

        /// <inheritdoc />
        public string SerializationKey
            {
            // These traces are not serialized; reading this key always throws.
            get { throw new System.NotSupportedException(); }
            }

        /// <inheritdoc />
        public IUnits YAxisUnits => _yUnits;

        /// <inheritdoc />
        public IUnits XAxisUnits => _xUnits;

        /// <inheritdoc />
        public bool SamplesAvailable => CurrentValue.Length != 0;

        /// <inheritdoc />
        public bool IsAuthored => false;

        private IStateChecker StateChecker { get; set; }

        private ISelectorStringsBuilder SelectorStringsBuilder { get; set; }

        private AttributeFactory.FetchPointArrayDelegate FetchDataDelegate { get; set; }

        private IUnitsChecker UnitsChecker { get; set; }

        /// <inheritdoc />
        public virtual void Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
            {
            // This data cannot be configured
            }

        /// <inheritdoc />
        public virtual void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!Available)
                {
                return;
                }

            IEnumerable<PointWaveform> data = null;

            var selectorStrings = SelectorStringsBuilder.GetSelectorStrings(driverOperations);

            // The fetch uses 1000 as its numeric argument; when it fails, value and units stay
            // unchanged.
            if (!this.TryQueryTrace(() => FetchDataDelegate(driverOperations, selectorStrings, 1000, out data)))
                {
                return;
                }

            // Y units are applied only after a successful fetch, so stale units never label new
            // data.
            _yUnits = _derivedUnits;

            // Every waveform in the set gets the same X and Y units.
            data.ForEach(x => x.UpdateUnits(XAxisUnits, YAxisUnits));
            // Reuses the fetched array when possible instead of copying it.
            CurrentValue = data as PointWaveform[] ?? data.ToArray();

            UpdateData(data);
            }

        /// <inheritdoc />
        public virtual void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
            {
            // This data cannot be query unvalidated.
            }

        /// <inheritdoc />
        public void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
            {
            // authorship cannot currently be query for this attribute.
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
            // The selector strings must be rebuilt from the current attributes before the next
            // Query uses them.
            SelectorStringsBuilder.UpdateRequiredAttributes(attributes);

            // Derived units are held until the next successful Query.
            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
            }

        /// <inheritdoc />
        public void ResetAttribute()
            {
            // Trace data cannot be reset; any call throws.
            throw new System.NotSupportedException();
            }

        /// <summary>
        /// Validate attributes for configure.
        /// </summary>
        /// <param name="attributes">Specifies the attributes.</param>
        /// <param name="changedAttributes">Specifies the changed attributes.</param>
        /// <param name="deviceCapabilities">Specifies the deviceCapabilities.</param>
        /// <param name="driverOperations">Specifies the instrument driver operations.</param>
        public void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations)
            {
            // This data cannot be reconfigured
            }

        /// <inheritdoc />
        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
            {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
            }

        IDriverAttribute IDriverAttribute.Duplicate()
            {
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
