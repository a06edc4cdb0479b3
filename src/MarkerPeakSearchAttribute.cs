/*
 * Runs a marker peak search on the driver as a one-shot command rather than holding a lasting
 * setting. The caller sets CurrentValue to a MarkerPeakSearch choice. Configure then runs a peak
 * search, and a next-peak step for any choice other than Peak. It then sets the value back to
 * None, so a later Configure does nothing until a new choice is set. A linked marker X location
 * attribute is configured first when its driver authorship is not Default. Visibility and
 * availability come from the injected state checker, and the query methods read nothing back.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class MarkerPeakSearchAttribute : NationalInstruments.InstrumentFramework.RFSigAn.EnumAttribute<MarkerPeakSearch>, IRFmxAttribute, IDriverAttribute
    {
        /// <summary>
        /// Access behaviour is derived from Normal combined with the controller-mode access, and
        /// the help source key is "RFSigAn." plus the tag, so the tag "PeakSearch" gives
        /// "RFSigAn.PeakSearch". The X location attribute passed in must really be a
        /// MarkerXLocationAttribute, because Configure casts it to read its Identifier.
        /// </summary>
        public MarkerPeakSearchAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, int identifier, ISelectorStringBuilder selectorStringBuilder, bool configureToRFmx, string label, string tag, string grouping, IStateChecker stateChecker, IDictionary<MarkerPeakSearch, IEnumValueInformation> supportedEnumValuePairs, MarkerPeakSearch value, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute markerXLocationAttribute)
            : base(AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.Normal, controllerModeAccess), updateBehavior, new HelpSource(String.Format("RFSigAn.{0}", tag)), supportedEnumValuePairs, value, true)
        {
            Identifier = identifier;
            SelectorStringBuilder = selectorStringBuilder;
            ConfigureToRFmx = configureToRFmx;

            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            MarkerXLocationAttribute = markerXLocationAttribute;

            // Marks the attribute clean after every field is set, so the construction values are
            // not seen as pending changes.
            MarkClean();
        }

        public int Identifier { get; private set; }

        public string Tag { get; private set; }

        public string Grouping { get; private set; }
        /// <summary>
        /// Reads through to the selector string builder on each access, so it always reflects the
        /// builder's current base dictionary.
        /// </summary>
        public IDictionary<string, int> SelectorStringDictionary
        {
            get
            {
                return SelectorStringBuilder.BaseSelectorStringDictionary;
            }
        }

        public bool ConfigureToRFmx { get; private set; }

        public string SerializationKey
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool IsAuthored
        {
            get
            {
                return false;
            }
        }

        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

        private IStateChecker StateChecker { get; set; }

        private NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute MarkerXLocationAttribute { get; set; }

        /// <summary>
        /// Order matters here: the peak search runs first, then the X location is written, then the
        /// next-peak search runs from that state.
        /// </summary>
        public void Configure(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperationsInternal)hostDriverOperations;
            // None means no search is pending, so nothing is sent and no selector string is built.
            if (CurrentValue == MarkerPeakSearch.None) return;
            var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);

            RFmxInstrMXAttributeAuthor markerXLocationAuthorship;
            // If the driver cannot report the X location authorship for this selector, the method
            // returns before any search and before the value is reset. The request therefore stays
            // pending for the next Configure.
            if (!driverOperations.TryGetAttributeAuthorship(selectorString, ((MarkerXLocationAttribute)MarkerXLocationAttribute).Identifier, out markerXLocationAuthorship)) return;

            driverOperations.PeakSearch(selectorString);
            // Every choice other than Peak adds a next-peak step, and CurrentValue itself is
            // passed to tell the driver which one.
            if (CurrentValue != MarkerPeakSearch.Peak)
            {
                // A non-Default X location authorship means that attribute carries its own value,
                // so it is pushed to the driver before NextPeak moves the marker.
                if (markerXLocationAuthorship != RFmxInstrMXAttributeAuthor.Default)
                    MarkerXLocationAttribute.Configure(driverOperations);
                driverOperations.NextPeak(selectorString, CurrentValue);
            }

            // Resetting to None makes the command fire once per request.
            CurrentValue = MarkerPeakSearch.None;
        }

        /// <summary>
        /// Left empty, so the command value is never read back from the driver.
        /// </summary>
        public void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
        }

        public virtual void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
        }

        /// <summary>
        /// Visibility is updated first, then availability, each through a separate state checker
        /// call.
        /// </summary>
        public void CheckState(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            bool visible, settingsAffectingMeasurementsChanged;
            StateChecker.CheckState(attributes, deviceCapabilities, out visible, out settingsAffectingMeasurementsChanged);
            this.UpdateState(visible, settingsAffectingMeasurementsChanged);

            bool available;
            StateChecker.CheckAvailability(deviceCapabilities, out available);
            this.UpdateAvailability(available);
        }

        public void ResetAttribute()
        {
            throw new NotSupportedException();
        }

        public void CheckForConfigure(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return (StateChecker.GetAttributesCausingVisibilityChange(attributes));
        }

        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }
    }
}
