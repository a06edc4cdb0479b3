/*
 * Keeps a marker's Y coordinate in step with the driver. CheckForConfigure seeds a starting Y
 * value from the active trace while the driver still owns the location, or resets it when the
 * marker is off. Configure writes or resets the value, and Query reads it back once a measurement
 * or cached result exists. CheckState picks the units that Query applies after a fetch. Configure,
 * ResetAttribute and CheckForConfigure return at once unless the fixed-marker feature toggle is
 * on.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
    {
    /// <summary>
    /// Represents a type that holds data and behavior for the MarkerYLocation attribute.
    /// </summary>
    public class MarkerYLocationAttribute : BaseMarkerLocationAttribute
        {
        /// <summary>
        /// Set by CheckState and copied into Units only after a successful fetch in Query, so it is
        /// null until CheckState has run once.
        /// </summary>
        private IUnits _derivedUnits;
        /// <summary>
        /// Looked up together with this attribute's selector string dictionary in GetMarkerType to
        /// find the marker type attribute.
        /// </summary>
        private readonly string _markerTypeTag;
        /// <summary>
        /// Identifier of the paired X location attribute; Query checks who authored that attribute,
        /// not this one, before fetching.
        /// </summary>
        private readonly int _markerXLocationIdentifier;
        /// <summary>
        /// Filled on the first GetMarkerType call and never cleared, so later attribute lists are
        /// not searched again.
        /// </summary>
        private MarkerTypeAttribute _markerTypeAttribute;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerYLocationAttribute"/> class.
        /// </summary>
        /// <param name="controllerModeAccess">Specifies the access permissions.</param>
        /// <param name="updateBehavior">Specifies the advanced options.</param>
        /// <param name="identifier">Specifies the identifier.</param>
        /// <param name="selectorStringBuilder">Specifies the selector strings for this attribute.</param>
        /// <param name="configureToRFmx">Specifies whether configure to RFmx session.</param>
        /// <param name="label">Specifies the label to be displayed for this attribute.</param>
        /// <param name="tag">Specifies the tag.</param>
        /// <param name="grouping">Specifies the grouping of attributes.</param>
        /// <param name="value">Specifies the initial value.</param>
        /// <param name="rangeChecker">Specifies the range checker.</param>
        /// <param name="markerTypeTag">Specifies the MarkerTypeTag</param>
        /// <param name="markerTraceTag">Specifies the MarkerTraceTag</param>
        /// <param name="markerXLocationIdentifier">Specifies the MarkerXLocationIdentifier</param>
        /// <param name="markerTypeValueDeterminingInvisibility">Specifies the MarkerTypeValueDeterminingInvisibility</param>

        /// <param name="markerTraceToTraceTagDictionary">Specifies jump to trace to trace tag table</param>
        public MarkerYLocationAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            double value,
            IRangeChecker<double> rangeChecker,
            string markerTypeTag,
            int markerTypeValueDeterminingInvisibility,
            string markerTraceTag,
            IDictionary<long, string> markerTraceToTraceTagDictionary,
            int markerXLocationIdentifier)
            : base(controllerModeAccess, updateBehavior, identifier, selectorStringBuilder, configureToRFmx, label, tag, grouping, value, rangeChecker, markerTypeTag, markerTypeValueDeterminingInvisibility, markerTraceTag, markerTraceToTraceTagDictionary)
            {
            // Stored because GetMarkerType needs the tag long after construction.
            _markerTypeTag = markerTypeTag;
            _markerXLocationIdentifier = markerXLocationIdentifier;
            MarkClean();
            }

        /// <inheritdoc />
        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            // With the toggle off, nothing reaches the driver and PendingReset is left as it is.
            if (!IFRFSigAnFeatureToggles.IsFixedMarkerEnabled)
                {
                return;
                }

            if (!ConfigureToRFmx)
                {
                return;
                }

            // Exceptions from building the selector string or from the driver call are caught and
            // dropped. If the reset call throws, PendingReset stays true and the reset is tried
            // again on the next Configure.
            try
                {
                var configureSelectorString = SelectorStringBuilder.GetSelectorString(
                driverOperations,
                SelectorStringUtility.ConfigureActions);

                var driverOperationsInternal = (IDriverOperationsInternal)driverOperations;

                // A pending reset replaces the write, so one Configure call either resets or
                // writes CurrentValue, never both. The flag is cleared only after the reset call
                // returns.
                if (PendingReset)
                    {
                    driverOperationsInternal.ResetAttribute(SelectorStringDictionary.Keys, configureSelectorString, Identifier);
                    PendingReset = false;
                    }
                else
                    {
                    driverOperationsInternal.ConfigureMarkerYLocation(configureSelectorString, CurrentValue);
                    }
                }
            catch (Exception)
                {
                }
            }

        /// <inheritdoc />
        public override void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            /*
             * Call to QueryUnvalidated is omitted because marker location attributes
             * are results independent. Therefore there is no way to know if we are reading
             * a previous result. It is the user responsibility to call CheckState to make sure
             * the marker position is valid.
             */

            if (!Available)
                {
                return;
                }

            if (!ConfigureToRFmx)
                {
                return;
                }

            // With neither a finished measurement nor a cached result there is nothing to read, so
            // CurrentValue keeps its previous value.
            if (!((IDriverOperationsInternal)driverOperations).IsMeasurementDone() && !((IDriverOperationsInternal)driverOperations).CachedResultAvailable)
                {
                return;
                }

            var authorship = RFmxInstrMXAttributeAuthor.Invalid;
            var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.AuthorshipActions);
            // Authorship is checked for the X location's identifier, so the Y value is fetched
            // only when the X position was set by the user.
            if (!driverOperations.TryGetAttributeAuthorship(selectorString, _markerXLocationIdentifier, out authorship))
                {
                return;
                }

            // A driver-owned X location means no user-placed marker, so Y reads as 0 and Units is
            // not updated.
            if (authorship == RFmxInstrMXAttributeAuthor.RFmx)
                {
                CurrentValue = 0;
                return;
                }

            selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.FetchActions);

            // FetchXY gives X first and Y second; this class keeps the second output, while the X
            // location attribute keeps the first.
            double placeholder, markerValue;
            ((IDriverOperationsInternal)driverOperations).FetchXY(selectorString, out placeholder, out markerValue);

            CurrentValue = markerValue;

            // These units come from the most recent CheckState call, not from the fetch itself.
            Units = _derivedUnits;

            UpdateValueFormatter();
            }

        /// <inheritdoc />
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
            {
            bool visible;
            bool enabled;
            IRFmxTraceAttribute activeTraceAttribute;
            MarkerLocationStateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled, out activeTraceAttribute);
            this.UpdateState(visible, enabled);

            bool isAvailable;
            MarkerLocationStateChecker.CheckAvailability(deviceCapabilities, out isAvailable);
            this.UpdateAvailability(isAvailable);

            // A Notched marker on a trace whose Y units text contains "dB", for example "dBm",
            // reports its value in plain dB. Every other case takes the trace's own Y units.
            if (GetMarkerType(attributes) == MarkerType.Notched && activeTraceAttribute.YAxisUnits.FormattedUnits.Contains("dB"))
                {
                _derivedUnits = UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.dB);
                }
            else
                {
                _derivedUnits = activeTraceAttribute.YAxisUnits;
                }

            UpdateValueFormatter();
            }

        /// <inheritdoc />
        public override void ResetAttribute()
            {
            // With the toggle off, no reset is queued, so a later Configure has nothing to reset.
            if (!IFRFSigAnFeatureToggles.IsFixedMarkerEnabled)
                {
                return;
                }

            PendingReset = true;
            }

        /// <inheritdoc />
        public override void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations hostDriverOperations)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!IFRFSigAnFeatureToggles.IsFixedMarkerEnabled)
                {
                return;
                }

            // Only Bandpass or the enum's default value go on; any other marker type leaves the
            // location untouched.
            var markerType = GetMarkerType(attributes);
            if (markerType != MarkerType.Bandpass && markerType != default(MarkerType))
                {
                return;
                }

            if (((IDriverOperationsInternal)driverOperations).ModeOperations.CurrentResult.IsSnapshot())
                {
                return;
                }

            // Returns when the state checker finds no reason to reconfigure for these changes.
            if (!MarkerLocationStateChecker.CheckForConfigure(attributes, changedAttributes, deviceCapabilities))
                {
                return;
                }

            bool visible;
            bool enabled;
            IRFmxTraceAttribute activeTraceAttribute;
            MarkerLocationStateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled, out activeTraceAttribute);

            var authorship = RFmxInstrMXAttributeAuthor.Invalid;
            var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.AuthorshipActions);
            // Unlike Query, authorship here is read for this attribute's own identifier.
            if (!driverOperations.TryGetAttributeAuthorship(selectorString, Identifier, out authorship))
                {
                return;
                }

            // If useMarker is on and location is not user set, write valid location.
            if (enabled && authorship == RFmxInstrMXAttributeAuthor.RFmx)
                {
                // The seeded value is written through Configure. If a reset is pending, Configure
                // performs the reset instead of writing this value, and a driver error there is
                // swallowed.
                CurrentValue = activeTraceAttribute.GetInitialMarkerYLocation();
                Configure(driverOperations);
                }

            // If useMarker is off and location is user set, reset markerLocation
            if (!enabled && authorship != RFmxInstrMXAttributeAuthor.RFmx)
                {
                // This reset goes straight to the driver instead of through PendingReset, and it
                // sits outside Configure's try block, so a driver exception here reaches the
                // caller.
                selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);
                ((IDriverOperationsInternal)driverOperations).ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
                }
            }

        /// <summary>
        /// The first call finds the marker type attribute by tag and selector dictionary and casts
        /// it to MarkerTypeAttribute, so the attribute under that tag must be of that type.
        /// </summary>
        private MarkerType GetMarkerType(IEnumerable<IDriverAttribute> attributes)
            {
            // The null-coalescing assignment searches the attribute list only while no marker type
            // attribute has been cached yet.
            _markerTypeAttribute = _markerTypeAttribute ?? (MarkerTypeAttribute)attributes.GetAttributeFromTagAndSelectorString(_markerTypeTag, SelectorStringDictionary);
            return _markerTypeAttribute.GetMarkerTypeValue();
            }
        }
    }
