/*
 * Defines the signal-analyzer attribute classes that a plugin exposes: two read-only trace
 * attributes, three force-trigger buttons, an all-traces-enabled flag and a frequency-reference
 * choice. The trace attributes work in two phases. CheckState refreshes visibility, availability,
 * selector inputs and the derived y-axis units. Query then fetches waveforms through an injected
 * delegate and applies those units only if the fetch succeeds. The force-trigger attributes do
 * their work in Configure by sending software triggers through the internal driver operations. The
 * flag and the reference-source attributes adjust what a query returns, based on the driver's mode
 * or on an empty reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Plugin;
using NationalInstruments.InstrumentFramework.RF.Plugin;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Internal;
using RfsaInstrAttr = NationalInstruments.InstrumentFramework.RFmx.RFSigAn.InstrAttributeTag;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    
    /// <summary>
    /// Trace attribute whose value is an array of float waveforms. Only the first waveform drives
    /// the sample check and the marker positions; the whole array is passed to UpdateWaveform.
    /// </summary>
    public class FloatWaveformArrayAttribute : NationalInstruments.InstrumentFramework.RFSigAn.FloatWaveformArrayAttribute, IRFmxTraceAttribute
    {
        

        /// <summary>
        /// Y units from the latest CheckState. They stay here until a successful Query copies them
        /// into _yUnits, and they are null before CheckState first runs.
        /// </summary>
        private IUnits _derivedUnits;
        private readonly IUnits _xUnits;
        /// <summary>
        /// Y units that match the data currently shown. They are set only when a fetch succeeds, so
        /// they never describe a trace that was not loaded.
        /// </summary>
        private IUnits _yUnits;

        /// <summary>
        /// The base receives an access level that AttributeUtility builds from AlwaysReadOnly and
        /// the controller-mode access. Its help source is "RFSigAn." plus the tag, so the tag
        /// "Spectrum" gives "RFSigAn.Spectrum".
        /// </summary>
        public FloatWaveformArrayAttribute(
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
            AttributeFactory.FetchWaveformArrayDelegate fetchWaveformArray,
            IUnitsChecker unitsChecker,
            IEnumerable<string> plotLegendLabels)
            : base(
                AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.AlwaysReadOnly, controllerModeAccess),
                updateBehavior,
                new HelpSource("RFSigAn." + tag),
                plotLegendLabels)
        {
            Identifier = identifier;
            SelectorStringDictionary = selectorStringDictionary;
            ConfigureToRFmx = configureToRFmx;

            Label = label;
            Tag = tag;
            Grouping = grouping;

            StateChecker = stateChecker;
            SelectorStringsBuilder = selectorStringsBuilder;
            FetchWaveformArray = fetchWaveformArray;
            UnitsChecker = unitsChecker;

            // The x axis of this attribute is always time, whatever units CheckState derives for
            // y.
            _xUnits = UnitsFactory.CreateMetricUnits(Units.Time);
            MarkClean();
        }

        public int Identifier { get; private set; }
        public string Tag { get; private set; }
        public string Grouping { get; private set; }

        public IDictionary<string, int> SelectorStringDictionary { get; private set; }

        public bool ConfigureToRFmx { get; private set; }

        public string SerializationKey
        {
            get { throw new NotImplementedException(); }
        }

        public IUnits YAxisUnits
        {
            get { return _yUnits; }
        }

        public IUnits XAxisUnits
        {
            get { return _xUnits; }
        }

        public bool SamplesAvailable
        {
            // Looks only at element 0 of the array, so extra waveforms do not affect the result.
            get { return CurrentValue[0].SampleCount > 0; }
        }

        public bool IsAuthored
        {
            get { return false; }
        }

        private IStateChecker StateChecker { get; set; }
        private ISelectorStringsBuilder SelectorStringsBuilder { get; set; }
        private AttributeFactory.FetchWaveformArrayDelegate FetchWaveformArray { get; set; }
        private IUnitsChecker UnitsChecker { get; set; }

       

        #region Instrument Operations

        /// <summary>
        /// Nothing is written to the driver because the attribute is read-only trace data.
        /// </summary>
        public virtual void Configure(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations,
            IChannelParameters channelParameter = null)
        {
        }

        /// <summary>
        /// Fetches the trace array using the selector strings and units prepared by the latest
        /// CheckState.
        /// </summary>
        public virtual void Query(
            NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations,
            IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // An unavailable attribute skips the fetch and keeps its previous waveforms and units.
            if (!Available)
            {
                return;
            }

            // Filled by the out parameter of the fetch delegate inside the lambda that
            // TryQueryTrace runs.
            AnalogWaveform<float>[] analogWaveforms = null;
            // The selector strings are rebuilt on every query from the current driver operations.
            // CheckState updates the builder's required attributes before this point.
            var calculatedSelectorStrings = SelectorStringsBuilder.GetSelectorStrings(driverOperations);
            if (!this.TryQueryTrace(
                () => FetchWaveformArray(driverOperations, calculatedSelectorStrings, Constants.FetchTimeout, out analogWaveforms)))
            {
                // A failed fetch leaves CurrentValue, the y units and the displayed waveform all
                // unchanged.
                return;
            }

            // The value, the units and the display are updated together, and only after a
            // successful fetch, so the axis units match the new samples.
            CurrentValue = analogWaveforms;
            _yUnits = _derivedUnits;
            UpdateWaveform(analogWaveforms);
        }

        public virtual void QueryUnvalidated(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public void QueryAuthorship(
            NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
        }

        #endregion
        

        #region Attribute Operations
        
        /// <summary>
        /// The steps run in a fixed order: visibility and enabled state, then availability, which
        /// gates Query, then the selector builder's inputs, then the derived units.
        /// </summary>
        public void CheckState(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes,
            IDeviceCapabilities deviceCapabilities)
        {
            bool isVisible;
            bool isEnabled;
            StateChecker.CheckState(attributes, deviceCapabilities, out isVisible, out isEnabled);
            this.UpdateState(isVisible, isEnabled);

            bool available;
            StateChecker.CheckAvailability(deviceCapabilities, out available);
            this.UpdateAvailability(available);

            // Gives the selector builder the current attribute set, which the next Query uses to
            // compute selector strings.
            SelectorStringsBuilder.UpdateRequiredAttributes(attributes);

            // The result is stored but not yet applied; YAxisUnits changes only after the next
            // successful Query.
            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
        }

        public void ResetAttribute()
        {
            throw new NotSupportedException();
        }

        public void CheckForConfigure(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes,
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities,
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }
        
        /// <summary>
        /// Defers entirely to the state checker, which decides which attributes affect this
        /// attribute's visibility.
        /// </summary>
        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Places the marker at the middle sample's time. Example: 5 samples at 1 ms with a 2 ms
        /// offset gives ceil(2.5)=3, so 3 ms + 2 ms = 5 ms. With 0 samples the result is just the
        /// offset.
        /// </summary>
        public double GetInitialMarkerXLocation()
        {
            var initialSampleIndex = Math.Ceiling((double)CurrentValue[0].SampleCount / 2);
            var valueForEachPoint = CurrentValue[0].PrecisionTiming.SampleInterval.TotalSeconds;
            // The timing's TimeOffset is added, as the single-waveform attribute does.
            var startTimeSecondOffsets = CurrentValue[0].PrecisionTiming.TimeOffset.TotalSeconds;

            return (initialSampleIndex * valueForEachPoint) + startTimeSecondOffsets;
        }

        /// <summary>
        /// Returns the value of the middle sample, or 0 when the first waveform is empty.
        /// </summary>
        public double GetInitialMarkerYLocation()
        {
            if (CurrentValue[0].Samples.Any())
            {
                var initialSampleIndex = Math.Ceiling((double)CurrentValue[0].SampleCount / 2);
                // Clamps the index for a single sample: a count of 1 gives ceil(0.5)=1, which is
                // clamped to index 0. A count of 4 gives index 2.
                var sampleIndex = Math.Min((int)initialSampleIndex, CurrentValue[0].SampleCount - 1);
                return CurrentValue[0].Samples[sampleIndex].Value;
            }

            return 0;
        }

        #endregion
    }
    
    /// <summary>
    /// Trace attribute holding a single float waveform. Its marker x position may be fixed by the
    /// caller, and its display name falls back to WaveformName.
    /// </summary>
    public class FloatWaveformAttribute : NationalInstruments.InstrumentFramework.RFSigAn.FloatWaveformAttribute, IRFmxTraceAttribute
    {
        /// <summary>
        /// Display name used when the fetched waveform has no channel name.
        /// </summary>
        protected const string WaveformName = "Float Waveform";

        /// <summary>
        /// Starts as unitless, so a Query that runs before any CheckState still passes non-null
        /// units to UpdateWaveform.
        /// </summary>
        private IUnits _derivedUnits;
        private readonly IUnits _xUnits;
        /// <summary>
        /// A fixed marker x position, or NaN to compute the position from the waveform's midpoint.
        /// </summary>
        private readonly double _initialMarkerXLocation;

        /// <summary>
        /// The base range spans the whole float range with unitless units. Unlike the array
        /// variant, the x-axis units here come from the caller.
        /// </summary>
        public FloatWaveformAttribute(          
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            AttributeFactory.FetchAnalogWaveformDelegate fetchAnalogWaveform,
            IUnitsChecker unitsChecker,
            Units xAxisUnits,
            double initialMarkerXLocation)
            : base(
                AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.AlwaysReadOnly, controllerModeAccess),
                updateBehavior,
                new HelpSource("RFSigAn." + tag),
                float.MinValue,
                float.MaxValue,
                UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.None))
        {
            Identifier = identifier;
            SelectorStringBuilder = selectorStringBuilder;
            ConfigureToRFmx = configureToRFmx;

            Label = label;
            Tag = tag;
            Grouping = grouping;

            StateChecker = stateChecker;
            FetchAnalogWaveform = fetchAnalogWaveform;
            UnitsChecker = unitsChecker;

            _xUnits = UnitsFactory.CreateMetricUnits(xAxisUnits);
            _initialMarkerXLocation = initialMarkerXLocation;
            _derivedUnits = UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.None);
            MarkClean();
        }

        public int Identifier { get; }
        public string Tag { get; }
        public string Grouping { get; }

        /// <summary>
        /// Comes from the selector builder instead of being stored, so it always matches the
        /// builder's base dictionary.
        /// </summary>
        public IDictionary<string, int> SelectorStringDictionary
        {
            get { return SelectorStringBuilder.BaseSelectorStringDictionary; }
        }

        public bool ConfigureToRFmx { get; }

        public string SerializationKey
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Returns the base attribute's Units, which UpdateWaveform receives with _derivedUnits
        /// during Query.
        /// </summary>
        public IUnits YAxisUnits
        {
            get { return Units; }
        }

        public IUnits XAxisUnits
        {
            get { return _xUnits; }
        }

        public bool SamplesAvailable
        {
            get { return CurrentValue.SampleCount > 0; }
        }

        public bool IsAuthored
        {
            get { return false; }
        }

        /// <summary>
        /// Protected so that derived classes can build their own selector strings.
        /// </summary>
        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }
        private IStateChecker StateChecker { get; set; }
        private AttributeFactory.FetchAnalogWaveformDelegate FetchAnalogWaveform { get; set; }
        private IUnitsChecker UnitsChecker { get; set; }        

        #region Instrument Operations

        public virtual void Configure(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations,
            IChannelParameters channelParameter = null)
        {
        }
        
        /// <summary>
        /// Fetches one waveform using the FetchActions selector string and then pushes it to the
        /// display with the current range, units and name.
        /// </summary>
        public virtual void Query(
            NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations,
            IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!Available)
            {
                return;
            }

            // The current waveform is passed by ref, so the fetch delegate may fill it or replace
            // it.
            var analogWaveform = CurrentValue;
            var calculatedSelectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.FetchActions);
            if (!this.TryQueryTrace(
                () => FetchAnalogWaveform(driverOperations, calculatedSelectorString, Constants.FetchTimeout, ref analogWaveform)))
            {
                // A failed fetch returns early, so the displayed waveform is left as it was.
                return;
            }
            
            // Minimum and Maximum come from the base. The channel name is used if the fetch set
            // one; otherwise WaveformName is used.
            UpdateWaveform(
                analogWaveform,
                Minimum,
                Maximum,
                _derivedUnits,
                string.IsNullOrEmpty(analogWaveform.ChannelName)
                    ? WaveformName
                    : analogWaveform.ChannelName);
        }

        public virtual void QueryUnvalidated(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public void QueryAuthorship(
            NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
        }
        
        #endregion

        #region Attribute Operations

        /// <summary>
        /// Virtual so that subclasses can add checks. Unlike the array variant, it has no selector
        /// inputs to refresh because the builder takes its action at query time.
        /// </summary>
        public virtual void CheckState(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes,
            IDeviceCapabilities deviceCapabilities)
        {
            bool isVisible;
            bool isEnabled;
            StateChecker.CheckState(
                attributes,
                deviceCapabilities,
                out isVisible,
                out isEnabled);
            this.UpdateState(isVisible, isEnabled);

            bool available;
            StateChecker.CheckAvailability(deviceCapabilities, out available);
            this.UpdateAvailability(available);

            UnitsChecker.CheckUnits(attributes, deviceCapabilities, out _derivedUnits);
        }

        public void ResetAttribute()
        {
            throw new NotSupportedException();
        }

        public void CheckForConfigure(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes,
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities,
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A caller-supplied position wins. NaN falls through to the midpoint calculation: for
        /// example, 10 samples at 0.5 s with no offset give ceil(5)=5, so 2.5 s.
        /// </summary>
        public double GetInitialMarkerXLocation()
        {
            if (!double.IsNaN(_initialMarkerXLocation))
            {
                return _initialMarkerXLocation;
            }

            var initialSampleIndex = Math.Ceiling((double)CurrentValue.SampleCount / 2);
            var valueForEachPoint = CurrentValue.PrecisionTiming.SampleInterval.TotalSeconds;
            var startTimeSecondOffsets = CurrentValue.PrecisionTiming.TimeOffset.TotalSeconds;

            return (initialSampleIndex * valueForEachPoint) + startTimeSecondOffsets;
        }

        public double GetInitialMarkerYLocation()
        {
            // Returns 0 for an empty waveform. Otherwise it returns the sample at ceil(count/2),
            // clamped to the last index, so a count of 3 gives index 2.
            if (CurrentValue.SampleCount > 0)
            {
                var initialSampleIndex = Math.Ceiling((double)CurrentValue.SampleCount / 2);
                var sampleIndex = Math.Min((int)initialSampleIndex, CurrentValue.SampleCount - 1);
                return CurrentValue.Samples[sampleIndex].Value;
            }

            return 0;
        }
        #endregion

    }

    /// <summary>
    /// A button that sends a software edge advance trigger. It uses identifier 0 and an empty
    /// selector builder, and its state is judged against the advance trigger type attribute.
    /// </summary>
    public sealed class ForceAdvanceTriggerAttribute : BooleanAttribute
    {
        public ForceAdvanceTriggerAttribute()
            : base(
                AttributeAccess.AlwaysReadWrite,
                UpdateBehavior.Manual,
                0,
                new EmptySelectorStringBuilder(),
                false,
                false,
                "Force Advance Trigger",
                RfsaInstrAttr.Advance_Trigger_Force.ToString(),
                string.Empty,
                new ForceTriggerStateChecker(RfsaInstrAttr.Advance_TriggerType.ToString()),
                false,
                true)
        {
        }

        /// <summary>
        /// Sends the trigger on every Configure call, without checking CurrentValue and without
        /// resetting it.
        /// </summary>
        public override void Configure(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations,
            IChannelParameters channelParameter = null)
        {
            ((IDriverOperationsInternal)driverOperations).SendSoftwareEdgeAdvanceTrigger();
        }
    }

    /// <summary>
    /// A read/write flag that reports whether all traces are enabled. It is never written to the
    /// driver; the value is only read from it.
    /// </summary>
    public class ForceAllTracesEnabledAttribute :
        NationalInstruments.InstrumentFramework.RFSigAn.BooleanAttribute,
        NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute
    {
        
        /// <summary>
        /// Takes a default help source and True/False labels, and is marked clean right after
        /// construction.
        /// </summary>
        public ForceAllTracesEnabledAttribute()
            : base(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.Manual,
                new HelpSource(),
                false,
                InstrumentFramework.Resources.Strings.True,
                InstrumentFramework.Resources.Strings.False,
                true)
        {
            MarkClean();
        }

        /// <summary>
        /// Static so that other code can refer to the tag without an instance.
        /// </summary>
        public static string ForceAllTracesEnabledTag
        {
            get { return "ForceAllTracesEnabled"; }
        }

        public string Grouping
        {
            get { return string.Empty; }
        }

        public string Tag
        {
            get { return ForceAllTracesEnabledTag; }
        }

        public string SerializationKey
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsAuthored
        {
            get { return false; }
        }

        /// <summary>
        /// The channel parameters are ignored; both public query entry points go through the
        /// private Query.
        /// </summary>
        public void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            Query(driverOperations);
        }

        public void QueryUnvalidated(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            Query(driverOperations);
        }

        public void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
        }

        public void CheckForConfigure(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes,
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities,
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        /// <summary>
        /// Does nothing, so visibility, enabled state and availability stay as the base sets them.
        /// </summary>
        public void CheckState(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes,
            IDeviceCapabilities deviceCapabilities)
        {
        }

        public void ResetAttribute()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A no-op, which is why the flag never reaches the instrument.
        /// </summary>
        public void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameters = null)
        {
        }

        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Always returns an empty sequence, consistent with CheckState using no other attributes.
        /// </summary>
        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return Enumerable.Empty<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute>();
        }

        /// <summary>
        /// The value depends on the driver's mode. In monitor mode it comes from the monitor
        /// results. Otherwise it comes from the debug call when DebugStatus is Disabled, and is
        /// false in every other case.
        /// </summary>
        private void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            var instrumentDriverOperations = (IDriverOperationsInternal)driverOperations;
            if (instrumentDriverOperations.MonitorMode ==
                NationalInstruments.InstrumentFramework.Converters.MonitorMode.Enabled)
            {
                // When monitor mode has no results yet, the previous value is kept instead of
                // being overwritten.
                if (!instrumentDriverOperations.ResultsAvailable)
                {
                    return;
                }
                CurrentValue = instrumentDriverOperations.GetMonitorModeAllTracesEnabled();
            }
            else
            {
                if (instrumentDriverOperations.DebugStatus ==
                    NationalInstruments.InstrumentFramework.Converters.DebugStatus.Disabled)
                {
                    CurrentValue = instrumentDriverOperations.GetDebugModeAllTracesEnabled();
                    return;
                }
                // Any DebugStatus other than Disabled forces the flag to false.
                CurrentValue = false;
            }
        }
    }
    
    /// <summary>
    /// A button that sends a software edge start trigger on every Configure call. Its state is
    /// judged against the start trigger type attribute.
    /// </summary>
    public sealed class ForceStartTriggerAttribute : BooleanAttribute
    {
        public ForceStartTriggerAttribute()
            : base(
                AttributeAccess.AlwaysReadWrite,
                UpdateBehavior.Manual,
                0,
                new EmptySelectorStringBuilder(),
                false,
                false,
                "Force Start Trigger",
                RfsaInstrAttr.Start_Trigger_Force.ToString(),
                string.Empty,
                new ForceTriggerStateChecker(RfsaInstrAttr.Start_TriggerType.ToString()),
                false,
                true)
        {
        }

        public override void Configure(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations,
            IChannelParameters channelParameter = null)
        {
            ((IDriverOperationsInternal)driverOperations).SendSoftwareEdgeStartTrigger();
        }
    }
    
    /// <summary>
    /// A general force-trigger button whose state checker watches the trigger type attribute named
    /// by the caller. Every instance shares the tag Force_Trigger.
    /// </summary>
    public sealed class ForceTriggerAttribute : BooleanAttribute
    {
        public ForceTriggerAttribute(string triggerTypeAttributeTag)
            : base(
                AttributeAccess.AlwaysReadWrite,
                UpdateBehavior.Manual,
                0,
                new EmptySelectorStringBuilder(),
                false,
                false,
                "FORCE",
                ForceTriggerAttributeTag,
                string.Empty,
                new ForceTriggerStateChecker(triggerTypeAttributeTag),
                false,
                true)
        {
        }

        public static string ForceTriggerAttributeTag
        {
            get { return "Force_Trigger"; }
        }

        /// <summary>
        /// Acts as a one-shot button: it fires only when the value is true and clears the value
        /// first, so a repeated Configure does not trigger again.
        /// </summary>
        public override void Configure(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations,
            IChannelParameters channelParameter = null)
        {
            if (CurrentValue)
            {
                CurrentValue = false;

                ((IDriverOperationsInternal)driverOperations).ModeOperations.SendSoftwareEdgeTrigger();
            }
        }
    }
    
    /// <summary>
    /// An enumerated string attribute for the reference clock source. Each pair maps a value to an
    /// identical display string, and changing it clears measurements.
    /// </summary>
    public class FrequencyReferenceSourceAttribute : EnumAttribute<string>
    {
        /// <summary>
        /// The identifier 2 is also passed to the selector builder, together with the instrument
        /// selector string. The default passed last matches the substitute used by
        /// OverrideEmptyString.
        /// </summary>
        public FrequencyReferenceSourceAttribute()
            : base(
                AttributeAccess.AlwaysReadWrite,
                UpdateBehavior.ClearMeasurements,
                2,
                new InstrSelectorStringBuilder(InstrumentFramework.RFmx.RFSigAn.Internal.InstrAttributes.InstrSelectorString, 2),
                true,
                false,
                "Frequency Reference Source",
                RfsaInstrAttr.FrequencyReference_Source.ToString(),
                "Instr Settings",
                new DefaultStateChecker(),
                InstrumentFramework.EnumAttribute<string>.ConvertEnumStringPairsToInformationPairs(
                    new Dictionary<string, string>
                    {
                        { "OnboardClock", "OnboardClock" },
                        { "RefIn", "RefIn" },
                        { "PXI_Clk", "PXI_Clk" },
                        { "ClkIn", "ClkIn" },
                        { "RefIn2", "RefIn2" },
                        { "PXI_ClkMaster", "PXI_ClkMaster" },
                    }),
                "OnboardClock")
        {
            MarkClean();
        }

        /// <summary>
        /// After the base query, an empty reply is replaced so that the value is always one of the
        /// listed choices.
        /// </summary>
        public override void Query(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations,
            IChannelParameters channelParameter = null)
        {
            base.Query(driverOperations, channelParameter);
            OverrideEmptyString();
        }

        public override void QueryUnvalidated(
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            base.QueryUnvalidated(driverOperations);
            OverrideEmptyString();
        }

        /// <summary>
        /// Replaces a null or empty value with "OnboardClock", the same default given to the base
        /// constructor.
        /// </summary>
        private void OverrideEmptyString()
        {
            if (string.IsNullOrEmpty(CurrentValue))
            {
                CurrentValue = "OnboardClock";
            }
        }
    }
}
