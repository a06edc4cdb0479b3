using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Float Spectrum Array Attribute with RFmx specific implementation
    /// </summary>
    public class FloatSpectrumArrayAttribute : NationalInstruments.InstrumentFramework.RFSigAn.FloatSpectrumArrayAttribute, IRFmxTraceAttribute
    {
        private IUnits _derivedUnits;
        private readonly IUnits _xUnits;
        private IUnits _yUnits;

        /// <summary>
        /// Attribute initialization.
        /// Used for attributes that have different settings for controller mode and monitor mode
        /// </summary>
        public FloatSpectrumArrayAttribute(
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
            AttributeFactory.FetchSpectrumArrayDelegate fetchSpectrumArray,
            IUnitsChecker unitsChecker)
            : base(
                  AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.ReadWrite, controllerModeAccess),
                  updateBehavior,
                  new HelpSource("RFSigAn." + tag),
                  true)
        {
            Identifier = identifier;
            SelectorStringDictionary = selectorStringDictionary;
            ConfigureToRFmx = configureToRFmx;
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            SelectorStringsBuilder = selectorStringsBuilder;
            FetchSpectrumArray = fetchSpectrumArray;
            UnitsChecker = unitsChecker;

            // The X axis is always in hertz, while the Y units are worked out by the units
            // checker.
            _xUnits = UnitsFactory.CreateMetricUnits(Units.Hertz);

            MarkClean();
        }

        /// <summary>
        /// Gets attribute identifier.
        /// </summary>
        public int Identifier { get; private set; }

        /// <summary>
        /// Gets attribute tag.
        /// </summary>
        public string Tag { get; private set; }

        /// <summary>
        /// Gets selector strings for the attribute
        /// </summary>
        private ISelectorStringsBuilder SelectorStringsBuilder { get; set; }

        /// <summary>
        /// Gets the group to which the attribute belongs
        /// </summary>
        public string Grouping { get; private set; }

        /// <summary>
        /// dictionary with selector strings for the attribute
        /// </summary>
        public IDictionary<string, int> SelectorStringDictionary { get; private set; }

        /// <summary>
        /// True if the driver should send the attribute to RFmx when configuring
        /// </summary>
        public bool ConfigureToRFmx { get; private set; }

        /// <summary>
        /// Gets the serialization key of the attribute.
        /// </summary>
        public string SerializationKey => throw new NotImplementedException();

        /// <inheritdoc/>
        public IUnits YAxisUnits => _yUnits;

        /// <inheritdoc/>
        public IUnits XAxisUnits => _xUnits;

        /// <inheritdoc/>
        public bool SamplesAvailable => CurrentValue[0].SampleCount > 0;

        /// <summary>
        /// Gets a Boolean value that indicates whether the attribute has been user authored.
        /// </summary>
        public bool IsAuthored => false;

        private IStateChecker StateChecker { get; set; }

        private AttributeFactory.FetchSpectrumArrayDelegate FetchSpectrumArray { get; set; }

        private IUnitsChecker UnitsChecker { get; set; }

        /// <inheritdoc/>
        public virtual void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // no configure support currently since all traces are read only
        }

        /// <inheritdoc/>
        public virtual void Query(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!Available)
            {
                return;
            }

            Spectrum<float>[]? spectrums = null;
            string[] calculatedSelectorStrings = SelectorStringsBuilder.GetSelectorStrings(driverOperations);
            // Returns without changing the value or units when the fetch does not succeed, so the
            // previous trace remains shown.
            if (!this.TryQueryTrace(() => FetchSpectrumArray(driverOperations, calculatedSelectorStrings, Constants.FetchTimeout, out spectrums)))
                return;
            
            CurrentValue = spectrums;
            // Y units are only taken from the latest CheckState result once data has been fetched,
            // so the axis units and the shown data change together.
            _yUnits = _derivedUnits;

            UpdateSpectrum(spectrums);
        }

        /// <inheritdoc/>
        public virtual void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // fetch is the only thing required to query the trace, so no need to query on a separate thread
        }

        /// <inheritdoc/>        
        public void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // FloatSpectrumArrayAttribute is a result.  It does not need authorship.            
        }

        /// <inheritdoc/>
        public void CheckState(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            StateChecker.CheckState(attributes, deviceCapabilities, out bool visible, out bool enabled);
            RFmxAttributeExtensions.UpdateState(this, visible, enabled);
            StateChecker.CheckAvailability(deviceCapabilities, out bool available);
            RFmxAttributeExtensions.UpdateAvailability(this, available);
            // The selector strings depend on other attributes, so they are refreshed here before
            // the next Query builds them.
            SelectorStringsBuilder.UpdateRequiredAttributes(attributes);
            // The derived units are stored but only applied on the next successful query.
            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
        }

        /// <inheritdoc />
        public void ResetAttribute()
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public void CheckForConfigure(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // nothing to do since AttributeExchange access is read only
        }

        /// <inheritdoc/>
        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        /// <inheritdoc/>
        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        
        /// <summary>
        /// Gets the initial top marker X value
        /// </summary>
        public double GetInitialMarkerXLocation()
        {
            // The marker X sits at the frequency of sample ceil(n/2): with start 1e9 Hz, increment
            // 1e3 Hz and 101 samples, that is 1e9 + 51 × 1e3.
            return ((Math.Ceiling((double)CurrentValue[0].SampleCount / 2) * CurrentValue[0].FrequencyIncrement) + CurrentValue[0].StartFrequency);
        }

        /// <summary>
        /// Gets the initial top marker Y value
        /// </summary>
        public double GetInitialMarkerYLocation()
        {
            if (CurrentValue[0].Samples.Any())
            {
                // The index is ceil(n/2), for example 51 of 0..100 for 101 samples; with a single
                // sample it gives 1, past the end, so Math.Min clamps it to the last sample.
                var sampleIndex = Math.Ceiling((double)CurrentValue[0].SampleCount / 2);
                return CurrentValue[0].Samples[Math.Min((int)sampleIndex, CurrentValue[0].SampleCount - 1)];
            }
            else
            {
                return 0.0;
            }
        }
    }
}
