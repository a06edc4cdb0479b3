using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Float Spectrum Attribute with RFmx specific implementation
    /// </summary>
    public class FloatSpectrumAttribute : NationalInstruments.InstrumentFramework.RFSigAn.FloatSpectrumAttribute, IRFmxTraceAttribute
    {
        private IUnits _derivedUnits;
        private readonly IUnits _xUnits;

        /// <summary>
        /// Attribute initialization.
        /// Used for attributes that have different settings for controller mode and monitor mode
        /// </summary>
        public FloatSpectrumAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            AttributeFactory.FetchSpectrumDelegate fetchSpectrum,
            IUnitsChecker unitsChecker)
            : base(
                  AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.ReadWrite, controllerModeAccess),
                  updateBehavior,
                  new HelpSource("RFSigAn." + tag),
                  Single.MinValue, 
                  Single.MaxValue, 
                  UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.DecibelMilliwatt),
                  true)
        {
            Identifier = identifier;
            SelectorStringBuilder = selectorStringBuilder;
            ConfigureToRFmx = configureToRFmx;
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            FetchSpectrum = fetchSpectrum;
            UnitsChecker = unitsChecker;

            _xUnits = UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.Hertz);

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
        /// Gets the selector string builder used to build the selector string for the attribute
        /// </summary>
        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

        /// <summary>
        /// Gets the group to which the attribute belongs
        /// </summary>
        public string Grouping { get; private set; }

        /// <summary>
        /// dictionary with selector strings for the attribute
        /// </summary>
        public IDictionary<string, int> SelectorStringDictionary => SelectorStringBuilder.BaseSelectorStringDictionary; 

        /// <summary>
        /// True if the driver should send the attribute to RFmx when configuring
        /// </summary>
        public bool ConfigureToRFmx { get; private set; }

        /// <summary>
        /// Gets the serialization key of the attribute.
        /// </summary>
        public string SerializationKey => throw new NotImplementedException();

        /// <inheritdoc/>
        public IUnits YAxisUnits => Units;

        /// <inheritdoc/>
        public IUnits XAxisUnits => _xUnits;

        /// <inheritdoc/>
        public bool SamplesAvailable => CurrentValue.SampleCount > 0;

        /// <summary>
        /// Gets a Boolean value that indicates whether the attribute has been user authored.
        /// </summary>
        public bool IsAuthored => false;

        private IStateChecker StateChecker { get; set; }

        private AttributeFactory.FetchSpectrumDelegate FetchSpectrum { get; set; }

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

            // The current spectrum is passed by reference so the fetch can fill it or replace it.
            Spectrum<float> spectrum = CurrentValue;
            var calculatedSelectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.FetchActions);
            // If the fetch fails, the method returns before the units or name are updated.
            if (!this.TryQueryTrace(() => FetchSpectrum(driverOperations, calculatedSelectorString, Constants.FetchTimeout, ref spectrum)))
                return;

            // update the spectrum
            UpdateSpectrum(spectrum, Minimum, Maximum, _derivedUnits, string.IsNullOrEmpty(spectrum.ChannelName) ? "Spectrum" : spectrum.ChannelName);
        }

        /// <inheritdoc/>
        public virtual void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // fetch is the only thing required to query the trace, so no need to query on a separate thread
        }

        /// <inheritdoc/>
        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // FloatSpectrumAttribute is a result.  It does not need authorship.  
        }

        /// <inheritdoc/>
        public void CheckState(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            StateChecker.CheckState(attributes, deviceCapabilities, out bool visible, out bool enabled);
            RFmxAttributeExtensions.UpdateState(this, visible, enabled);
            StateChecker.CheckAvailability(deviceCapabilities, out bool available);
            RFmxAttributeExtensions.UpdateAvailability(this, available);
            // The units are only taken into use on the next successful Query.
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

        /// <summary>
        /// Gets the initial top marker X value
        /// </summary>
        public double GetInitialMarkerXLocation()
        {
            // Gives the frequency of sample ceil(n/2): with 100 samples at 10 Hz steps from 0 Hz,
            // that is 50 × 10 = 500 Hz.
            return ((Math.Ceiling((double)CurrentValue.SampleCount / 2) * CurrentValue.FrequencyIncrement) + CurrentValue.StartFrequency);
        }

        /// <summary>
        /// Gets the initial top marker Y value
        /// </summary>
        public double GetInitialMarkerYLocation()
        {
            // An empty spectrum gives 0.0 rather than indexing into its samples.
            if (CurrentValue.SampleCount > 0)
            {
                // For an even count n, ceil(n/2) is the upper of the two middle samples; with n =
                // 1 it is 1, so Math.Min clamps it to the last sample.
                var sampleIndex = Math.Ceiling((double)CurrentValue.SampleCount / 2);
                return CurrentValue.Samples[Math.Min((int)sampleIndex, CurrentValue.SampleCount - 1)];
            }
            else
            {
                return 0.0;
            }
        }
    }
}
