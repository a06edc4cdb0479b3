using System.Collections.Generic;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
    {
    /// <summary>
    /// Represents a type that holds data and behavior for the MarkerXLocation attribute.
    /// </summary>
    public class MarkerXLocationAttribute : BaseMarkerLocationAttribute
        {
        /// <summary>
        /// Units taken from the active trace's X axis in CheckState and applied only after a
        /// successful fetch in Query, so the displayed units always match a fetched value.
        /// </summary>
        private IUnits _derivedUnits;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerXLocationAttribute"/> class.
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
        /// <param name="markerTypeValueDeterminingInvisibility">Specifies the MarkerTypeValueDeterminingInvisibility</param>
        /// <param name="markerTraceToTraceTagDictionary">Specifies jump to trace to trace tag table</param>

        public MarkerXLocationAttribute(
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
            IDictionary<long, string> markerTraceToTraceTagDictionary)
            : base(controllerModeAccess, updateBehavior, identifier, selectorStringBuilder, configureToRFmx, label, tag, grouping, value, rangeChecker, markerTypeTag, markerTypeValueDeterminingInvisibility, markerTraceTag, markerTraceToTraceTagDictionary)
            {
            // The constructor's initial value is not treated as a pending change to send to the
            // driver.
            MarkClean();
            }

        /// <inheritdoc />
        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            // Attributes not bound to the RFmx session never write to the driver.
            if (!ConfigureToRFmx)
                {
                return;
                }

            var configureSelectorString = SelectorStringBuilder.GetSelectorString(
                driverOperations,
                SelectorStringUtility.ConfigureActions);

            var driverOperationsInternal = (IDriverOperationsInternal)driverOperations;

            // A pending reset is sent instead of the current value and consumed once; the next
            // Configure writes the value again.
            if (PendingReset)
                {
                driverOperationsInternal.ResetAttribute(SelectorStringDictionary.Keys, configureSelectorString, Identifier);
                PendingReset = false;
                }
            else
                {
                driverOperationsInternal.ConfigureMarkerXLocation(configureSelectorString, CurrentValue);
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

            // Without a finished measurement or a cached result there is nothing to fetch, so the
            // previous value is kept.
            if (!driverOperations.IsMeasurementDone() && !driverOperations.CachedResultAvailable)
                {
                return;
                }

            var authorship = RFmxInstrMXAttributeAuthor.Invalid;
            var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.AuthorshipActions);
            // If authorship cannot be read, the value is left unchanged rather than guessed.
            if (!driverOperations.TryGetAttributeAuthorship(selectorString, Identifier, out authorship))
                {
                return;
                }

            // When the driver authored the location, no user marker exists, so the value is shown
            // as 0 instead of fetching.
            if (authorship == RFmxInstrMXAttributeAuthor.RFmx)
                {
                CurrentValue = 0;
                return;
                }

            selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.FetchActions);

            double markerValue, placeholder;

            var driverOperationsInternal = (IDriverOperationsInternal)driverOperations;
            // FetchXY returns both coordinates; only the X one is kept here.
            driverOperationsInternal.FetchXY(selectorString, out markerValue, out placeholder);

            CurrentValue = markerValue;

            // Units are applied after the value so value and units change together.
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

            // Assumes the state checker always returns an active trace; a null trace would throw
            // here.
            _derivedUnits = activeTraceAttribute.XAxisUnits;
            UpdateValueFormatter();
            }

        /// <inheritdoc />
        public override void ResetAttribute()
            {
            PendingReset = true;
            }

        /// <inheritdoc />
        public override void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations hostDriverOperations)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            // Snapshot results are fixed, so the marker is not rewritten for them.
            if (((IDriverOperationsInternal)driverOperations).ModeOperations.CurrentResult.IsSnapshot())
                {
                return;
                }

            if (!MarkerLocationStateChecker.CheckForConfigure(attributes, changedAttributes, deviceCapabilities))
                {
                return;
                }

            bool visible;
            bool enabled;
            IRFmxTraceAttribute activeTraceAttribute;
            // Only the enabled flag and active trace are needed here; visibility is not applied in
            // this path.
            MarkerLocationStateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled, out activeTraceAttribute);

            var authorship = RFmxInstrMXAttributeAuthor.Invalid;
            var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.AuthorshipActions);
            if (!driverOperations.TryGetAttributeAuthorship(selectorString, Identifier, out authorship))
                {
                return;
                }

            // If useMarker is on and location is not user set, write valid location.
            if (enabled && authorship == RFmxInstrMXAttributeAuthor.RFmx)
                {
                // Seeds a driver-authored location with the trace's initial X position and writes
                // it at once, making it user-authored.
                CurrentValue = activeTraceAttribute.GetInitialMarkerXLocation();
                Configure(driverOperations);
                }

            // If useMarker is off and location is user set, reset markerLocation
            if (!enabled && authorship != RFmxInstrMXAttributeAuthor.RFmx)
                {
                // Resetting returns authorship to the driver, so a disabled marker does not keep a
                // user location.
                selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);
                ((IDriverOperationsInternal)driverOperations).ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
                }
            }
        }
    }
