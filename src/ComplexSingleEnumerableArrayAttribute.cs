using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Authoring;
using NationalInstruments.InstrumentFramework.RF.Debug;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Authoring;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines a read-only attribute for an RFSigAn plugin measurement trace.
    /// </summary>
    public class ComplexSingleEnumerableArrayAttribute : NationalInstruments.InstrumentFramework.RFSigAn.ComplexSingleEnumerableArrayAttribute, IRFmxTraceAttribute
    {
        #region Fields
        /// <summary>
        /// Units the Y axis takes on the next successful query; replaced by the units checker on
        /// every state check.
        /// </summary>
        private IUnits _derivedUnits;

        private readonly IUnits _xUnits;

        /// <summary>
        /// Stays null until the first successful query copies the derived units in, so Y-axis units
        /// are unset before any data has been fetched.
        /// </summary>
        private IUnits _yUnits;
        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the ComplexSingleEnumerableArrayAttribute class.
        /// </summary>
        /// <param name="controllerModeAccess">Specifies the how a SweptAnalyzer controller should be able to access the attribute.</param>
        /// <param name="updateBehavior">Specifies what steps need be done to re-obtain the attribute's value.</param>
        /// <param name="identifier">Specifies the Semiconductor.RFmx.RFmxInstrMXMXTDFSpecAn.RFmxInstrMXMXTDFSpecAnAttributes value that should be queried to retrieve the attribute data during an acquisition.</param>
        /// <param name="selectorStringDictionary">A dictionary of selectors and corresponding identifiers flags that the driver can provide the attribute data for.</param>
        /// <param name="configureToRFmx">Whether or not to configure RFmx with the attribute data.</param>
        /// <param name="label">The label that the UI can use to display this attribute's name.</param>
        /// <param name="tag">The tag that uniquely identifies this attribute.</param>
        /// <param name="grouping">The grouping into which this attribute falls. Used within the driver UI to display by controller mode where attributes should be displayed within the UI.</param>
        /// <param name="stateChecker">Handles checking the state for this attribute.</param>
        /// <param name="selectorStringsBuilder">Builds the selector strings according to the 'required' attribute values.</param>
        /// <param name="fetchDataDelegate">Fetches the data using the selector strings built by the 'selectorStringsBuilder'</param>
        /// <param name="plotLegendLabels">The legend labels associated with each waveform this trace will return.</param>
        /// <param name="unitsChecker">Handles checking the units for this attribute.</param>
        public ComplexSingleEnumerableArrayAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior,
            int identifier, IDictionary<string, int> selectorStringDictionary, bool configureToRFmx,
            string label, string tag, string grouping, IStateChecker stateChecker,
            ISelectorStringsBuilder selectorStringsBuilder,
            AttributeFactory.FetchComplexTraceArrayDelegate fetchDataDelegate,
            IUnitsChecker unitsChecker,
            IEnumerable<string> plotLegendLabels)
            : base(AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.ReadOnly, controllerModeAccess),
                updateBehavior, new HelpSource("RFSigAn." + tag), plotLegendLabels)
        {
            // The identifier and selector dictionary are stored for the RFmx trace interface; the
            // query path below uses the selector strings builder instead.
            Identifier = identifier;
            SelectorStringDictionary = selectorStringDictionary;
            ConfigureToRFmx = configureToRFmx;

            Label = label;
            Grouping = grouping;
            Tag = tag;
            StateChecker = stateChecker;
            SelectorStringsBuilder = selectorStringsBuilder;
            FetchDataDelegate = fetchDataDelegate;
            UnitsChecker = unitsChecker;
            _xUnits = UnitsFactory.CreateMetricUnits(Units.Unitless);
            _derivedUnits = UnitsFactory.CreateMetricUnits(Units.Unitless);
            // Construction leaves the attribute clean, so filling in the fields is not reported as
            // a user change.
            MarkClean();
        }

        #region Properties
        public int Identifier { get; private set; }

        public string Tag { get; private set; }

        public string Grouping { get; private set; }

        public IDictionary<string, int> SelectorStringDictionary { get; private set; }

        public bool ConfigureToRFmx { get; private set; }

        #region IAttribute
        public IUnits YAxisUnits
        {
            get { return _yUnits; }
        }

        public IUnits XAxisUnits
        {
            get { return _xUnits; }
        }

        /// <summary>
        /// Reads the cached array, so this stays false until a query has stored at least one
        /// waveform.
        /// </summary>
        public bool SamplesAvailable
        {
            get { return CurrentValue.Length > 0; }
        }

        #endregion IAttribute

        #region IDriverAttribute
        public bool IsAuthored
        {
            get { return false; }
        }

        private IStateChecker StateChecker { get; set; }

        private ISelectorStringsBuilder SelectorStringsBuilder { get; set; }

        private AttributeFactory.FetchComplexTraceArrayDelegate FetchDataDelegate { get; set; }

        private IUnitsChecker UnitsChecker { get; set; }
        #endregion IDriverAttribute
        #endregion Properties

        #region Methods
        public virtual void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
        }

        /// <summary>
        /// Fetches every waveform for the current selector strings. On failure the previous value
        /// and Y units are kept.
        /// </summary>
        public virtual void Query(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!Available)
                return;

            IEnumerable<GenericWaveform<ComplexSingle>> data = null;
            // Selector strings are built before the fetch so the delegate sees the required
            // attribute values recorded by the last state check.
            var selectorStrings = SelectorStringsBuilder.GetSelectorStrings(driverOperations);

            // A false result means the fetch failed and was handled, so the cached value, units
            // and plot data stay as they were.
            if (!this.TryQueryTrace(() => { FetchDataDelegate(driverOperations, selectorStrings,
                                       Constants.FetchTimeout, out data); }))
                return;

            // The sequence is turned into an array once, so the length check in SamplesAvailable
            // does not enumerate the fetch result again.
            CurrentValue = data.ToArray();
            // Y units are committed only together with new data, so the axis never shows units
            // that do not match the stored waveforms.
            _yUnits = _derivedUnits;
            UpdateData(data);
        }

        public virtual void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
        }

        /// <summary>
        /// The order matters here. State and availability are updated first, then the required
        /// attributes for selector strings, and last the derived units that the next query will
        /// apply.
        /// </summary>
        public void CheckState(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            bool isVisible;
            bool isEnabled;
            StateChecker.CheckState(attributes, deviceCapabilities, out isVisible, out isEnabled);
            this.UpdateState(isVisible, isEnabled);

            bool isAvailable;
            StateChecker.CheckAvailability(deviceCapabilities, out isAvailable);
            this.UpdateAvailability(isAvailable);

            SelectorStringsBuilder.UpdateRequiredAttributes(attributes);
            // This overwrites the pending units; they reach YAxisUnits only on the next successful
            // query.
            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
        }

        public void ResetAttribute()
        {
            // Trace results are read-only driver data with no default to return to, so a reset is
            // refused.
            throw new NotSupportedException();
        }

        public void CheckForConfigure(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        public double GetInitialMarkerXLocation()
        {
            return 0;
        }

        public double GetInitialMarkerYLocation()
        {
            return 0;
        }
        #endregion Methods
    }
}
