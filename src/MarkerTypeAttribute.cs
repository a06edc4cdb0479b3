/*
 * Keeps each marker's type consistent with its reference marker when marker settings change.
 * Marker types are long ordinals, translated to MarkerType through an injected map. Related
 * per-marker attributes are found by tag, together with a selector dictionary whose "markerMeas"
 * entry is set to a marker index. When a marker becomes or stays Delta and its type or reference
 * changes, CheckForConfigure picks or checks a reference marker and writes that index to the
 * driver. It then configures the reference marker's type, trace and locations from this marker and
 * trace defaults. When the marker is not Delta, its reference is cleared, and if a reference
 * marker turns Off, a Delta marker drops back to Normal.
 */
using System.Linq;
using NationalInstruments.RFmx.InstrMX;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class MarkerTypeAttribute : EnumAttribute<long>
    {
        /// <summary>
        /// Reference-marker value meaning "no reference marker". It is returned when no candidate
        /// is found and is never treated as available.
        /// </summary>
        private const int ReferenceMarkerOffValue = -1;
        /// <summary>
        /// Key in the selector dictionary that holds the marker index, and it is replaced to
        /// address other markers.
        /// </summary>
        private const string MarkerSelectorStringSpecifier = "markerMeas";

        private readonly string _numberOfMarkersAttributeTag;
        private readonly string _markerXLocationAttributeTag;
        private readonly string _markerYLocationAttributeTag;
        private readonly string _markerTraceAttributeTag;
        private readonly string _markerTypeAttributeTag;
        private readonly string _markerReferenceMarkerAttributeTag;
        private readonly string _markerFixedReferenceDeltaAttributeTag;
        /// <summary>
        /// Maps a trace enum value to the tag of its trace attribute, which gives the initial
        /// marker X and Y locations.
        /// </summary>
        private readonly IDictionary<long, string> _markerTraceToTraceTagDictionary;
        /// <summary>
        /// Maps the stored long ordinal to a MarkerType. Every lookup uses the indexer, so each
        /// ordinal that can occur must be present.
        /// </summary>
        private readonly IDictionary<long, MarkerType> _markerTypeToMarkerTypeEnum;

        /// <summary>
        /// Cached lazily on first use in CreateOrderedMarkerList and reused after that.
        /// </summary>
        private IntegerCoercibleAttribute _numberOfMarkersAttribute;

        public MarkerTypeAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, int identifier, ISelectorStringBuilder selectorStringBuilder, bool configureToRFmx, string label, string tag, string grouping, IStateChecker stateChecker, IDictionary<long, IEnumValueInformation> supportedEnumValuePairs, long value, 
                string numberOfMarkersAttributeTag, string markerXLocationAttributeTag, string markerYLocationAttributeTag, string markerTraceAttributeTag, string markerTypeAttributeTag, string markerReferenceMarkerAttributeTag, string markerFixedReferenceDeltaAttributeTag, 
                IDictionary<long, string> markerTraceToTraceTagDictionary,
                IDictionary<long, MarkerType> markerTypeToMarkerTypeEnum)
                : base(controllerModeAccess, updateBehavior, identifier, selectorStringBuilder, configureToRFmx, false, label, tag, grouping, stateChecker, supportedEnumValuePairs, value, true, false)
        {
            _numberOfMarkersAttributeTag = numberOfMarkersAttributeTag;
            _markerXLocationAttributeTag = markerXLocationAttributeTag;
            _markerYLocationAttributeTag = markerYLocationAttributeTag;
            _markerTraceAttributeTag = markerTraceAttributeTag;
            _markerTypeAttributeTag = markerTypeAttributeTag;
            _markerReferenceMarkerAttributeTag = markerReferenceMarkerAttributeTag;
            _markerFixedReferenceDeltaAttributeTag = markerFixedReferenceDeltaAttributeTag;
            _markerTraceToTraceTagDictionary = markerTraceToTraceTagDictionary;
            _markerTypeToMarkerTypeEnum = markerTypeToMarkerTypeEnum;

            // Clears the dirty state after construction so the initial value does not count as a
            // change.
            MarkClean();
        }

        /// <summary>
        /// Runs after attribute changes, and by the time it returns this marker's reference marker
        /// and the reference marker's own settings have been written to the driver as needed. Both
        /// change checks match only attributes whose selector equals this marker's, so a change on
        /// another marker does not count here.
        /// </summary>
        public override void CheckForConfigure(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // When the current result is a snapshot, no reference marker handling is done at all.
            if (driverOperations.ModeOperations.CurrentResult.IsSnapshot())
                return;

            var markerTypeChanged = (changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(_markerTypeAttributeTag) && AttributeUtility.CompareRfmxSelectorString((IRFmxAttribute)attribute, SelectorStringDictionary)) != null);
            var referenceMarkerChanged = (changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(_markerReferenceMarkerAttributeTag) && AttributeUtility.CompareRfmxSelectorString((IRFmxAttribute)attribute, SelectorStringDictionary)) != null);
            // Any type other than Delta needs no reference, so a set reference is cleared whether
            // or not anything changed.
            if (_markerTypeToMarkerTypeEnum[CurrentValue] != MarkerType.Delta)
            {
                ResetReferenceMarker(attributes, driverOperations);
            }
            else if (markerTypeChanged || referenceMarkerChanged)
            {
                // Starts from the current reference index, which is kept only when the reference
                // alone changed.
                var referenceMarker = (int)GetReferenceMarkerAttribute(attributes, SelectorStringDictionary).CurrentValue;

                // A fresh change to Delta always searches for a new reference, so it does not
                // reuse a stale one.
                if (markerTypeChanged)
                    referenceMarker = FindFirstAvailableReferenceMarker(attributes, driverOperations);

                var selectorStringAtReferenceMarkerIndex = GetSelectorStringDictionaryAtIndex(referenceMarker);
                var referenceMarkerIsAvailable = CheckReferenceMarkerIsAvailable(referenceMarker, attributes, selectorStringAtReferenceMarkerIndex);
                // An index of -1, this marker's own index, or a marker on another trace that is
                // not Off stops the method here. Nothing is written and the X location is left as
                // it was.
                if (!referenceMarkerIsAvailable)
                    return;

                var referenceMarkerAttribute = GetReferenceMarkerAttribute(attributes, SelectorStringDictionary);
                referenceMarkerAttribute.CurrentValue = referenceMarker;
                referenceMarkerAttribute.Configure(driverOperations);

                var fixedReferenceDeltaMarkerAttribute = GetFixedReferenceDeltaMarkerAttribute(attributes, SelectorStringDictionary);
                // The fixed flag is a one-time request. The reference is made Fixed with both X
                // and Y locations set, and then the flag is cleared so the next reconfiguration
                // falls back to Normal.
                if (fixedReferenceDeltaMarkerAttribute.CurrentValue)
                {
                    ConfigureReferenceMarkerAttributesWithMarkerTypeAsFixed(attributes, driverOperations, selectorStringAtReferenceMarkerIndex, referenceMarkerChanged);
                    fixedReferenceDeltaMarkerAttribute.CurrentValue = false;
                }
                else
                {
                    ConfigureReferenceMarkerAttributesWithMarkerTypeAsNormal(attributes, driverOperations, selectorStringAtReferenceMarkerIndex, referenceMarkerChanged);
                }

                var markerXLocationAttribute = GetMarkerXLocationAttribute(attributes, SelectorStringDictionary);
                RFmxInstrMXAttributeAuthor xLocationAttributeAuthorship;
                // If authorship cannot be read, the X location of this Delta marker is left as it
                // is.
                if (!TryGetXLocationAttributeAuthorship(driverOperations, markerXLocationAttribute, out xLocationAttributeAuthorship)) return;
                // Only a Default-authored X location is reset to 0, so a value that is not Default
                // is kept.
                if (xLocationAttributeAuthorship == RFmxInstrMXAttributeAuthor.Default)
                {
                    markerXLocationAttribute.CurrentValue = 0;
                    markerXLocationAttribute.Configure(driverOperations);
                }
            }
            else
            {
                // Delta with no local change: only a type change on the reference marker itself
                // matters here. The match uses the reference marker's selector, not this marker's.
                var referenceMarker = (int)GetReferenceMarkerAttribute(attributes, SelectorStringDictionary).CurrentValue;
                var selectorStringAtReferenceMarkerIndex = GetSelectorStringDictionaryAtIndex(referenceMarker);
                if (changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(_markerTypeAttributeTag) && AttributeUtility.CompareRfmxSelectorString((IRFmxAttribute)attribute, selectorStringAtReferenceMarkerIndex)) != null)
                    ValidateAndUpdateReferenceMarker(attributes, driverOperations, selectorStringAtReferenceMarkerIndex);
            }
        }

        /// <summary>
        /// Translates the stored ordinal with the same map as CheckForConfigure.
        /// </summary>
        public MarkerType GetMarkerTypeValue()
        {
            return _markerTypeToMarkerTypeEnum[CurrentValue];
        }

        /// <summary>
        /// Walks the other markers in wrapped order after this one and returns the first that is on
        /// the same trace as this marker or is Off. It returns -1 when none qualifies, including
        /// when there is only one marker.
        /// </summary>
        private int FindFirstAvailableReferenceMarker(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            var markersIndexList = CreateOrderedMarkerList(attributes);
            var foundAvailableReferenceMarker = ReferenceMarkerOffValue;

            var markerTrace = GetMarkerTraceAttribute(attributes, SelectorStringDictionary).CurrentValue;
            foreach (var currentIndex in markersIndexList)
            {
                var selectorStringDictionaryAtCurrentIndex = GetSelectorStringDictionaryAtIndex(currentIndex);
                var currentMarkerTrace = GetMarkerTraceAttribute(attributes, selectorStringDictionaryAtCurrentIndex).CurrentValue;
                var currentMarkerTypeAttribute = GetMarkerTypeAttribute(attributes, selectorStringDictionaryAtCurrentIndex);
                var currentMarkerTypeValue = _markerTypeToMarkerTypeEnum[currentMarkerTypeAttribute.CurrentValue];
                if (currentMarkerTrace == markerTrace || currentMarkerTypeValue == MarkerType.Off)
                {
                    foundAvailableReferenceMarker = currentIndex;
                    break;
                }
            }

            return foundAvailableReferenceMarker;
        }

        /// <summary>
        /// Sets the reference marker back to its default value and writes it. An attribute already
        /// at -1 is skipped to avoid a redundant driver write.
        /// </summary>
        private void ResetReferenceMarker(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            var referenceMarkerAttribute = GetReferenceMarkerAttribute(attributes, SelectorStringDictionary);
            if (referenceMarkerAttribute.CurrentValue == ReferenceMarkerOffValue) return;

            referenceMarkerAttribute.ResetValueToDefault();
            referenceMarkerAttribute.Configure(driverOperations);
        }

        /// <summary>
        /// This getter and the ones after it find the attribute with the given tag whose selector
        /// matches the dictionary, and cast it to the expected attribute type.
        /// </summary>
        private ReferenceMarkerAttribute GetReferenceMarkerAttribute(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDictionary<string, int> selectorStringDictionary)
        {
            return (ReferenceMarkerAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerReferenceMarkerAttributeTag, selectorStringDictionary);
        }

        private BooleanAttribute GetFixedReferenceDeltaMarkerAttribute(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDictionary<string, int> selectorStringDictionary)
        {
            return (BooleanAttribute) AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerFixedReferenceDeltaAttributeTag, selectorStringDictionary);
        }

        private EnumAttribute<long> GetMarkerTypeAttribute(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDictionary<string, int> selectorStringDictionary)
        {
            return (EnumAttribute<long>)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerTypeAttributeTag, selectorStringDictionary);
        }

        private EnumAttribute<long> GetMarkerTraceAttribute(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDictionary<string, int> selectorStringDictionary)
        {
            return (EnumAttribute<long>)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerTraceAttributeTag, selectorStringDictionary);
        }

        private BaseMarkerLocationAttribute GetMarkerXLocationAttribute(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDictionary<string, int> selectorStringDictionary)
        {
            return (BaseMarkerLocationAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerXLocationAttributeTag, selectorStringDictionary);
        }
        private BaseMarkerLocationAttribute GetMarkerYLocationAttribute(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDictionary<string, int> selectorStringDictionary)
        {
            return (BaseMarkerLocationAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerYLocationAttributeTag, selectorStringDictionary);
        }

        /// <summary>
        /// Works on a copy, so this attribute's own selector dictionary is not changed. For
        /// example, {…, markerMeas: 2} with index 0 gives a new dictionary with markerMeas set to
        /// 0.
        /// </summary>
        private IDictionary<string, int> GetSelectorStringDictionaryAtIndex(int index)
        {
            var selectorStringDictionaryAtIndex = SelectorStringDictionary.ToDictionary(x => x.Key, y => y.Value);
            selectorStringDictionaryAtIndex[MarkerSelectorStringSpecifier] = index;
            return selectorStringDictionaryAtIndex;
        }
        
        /// <summary>
        /// Finds the ordinal for a MarkerType by reverse lookup in the map. If no entry has that
        /// type, FirstOrDefault yields a default pair, so ordinal 0 is written.
        /// </summary>
        private void ConfigureMarkerType(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, EnumAttribute<long> markerTypeAttribute, MarkerType markerTypeValue)
        {
            var markerTypeValueOrdinal = _markerTypeToMarkerTypeEnum.FirstOrDefault(x => x.Value == markerTypeValue).Key;
            markerTypeAttribute.CurrentValue = markerTypeValueOrdinal;
            markerTypeAttribute.Configure(driverOperations);
        }

        /// <summary>
        /// If the reference marker is now Off, this Delta marker loses its reference and is
        /// switched to Normal, because it no longer has a valid reference.
        /// </summary>
        private void ValidateAndUpdateReferenceMarker(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IDictionary<string, int> selectorStringAtReferenceMarkerIndex)
        {
            var referenceMarkerMarkerTypeAttribute = GetMarkerTypeAttribute(attributes, selectorStringAtReferenceMarkerIndex);
            if (_markerTypeToMarkerTypeEnum[referenceMarkerMarkerTypeAttribute.CurrentValue] == MarkerType.Off)
            {
                ResetReferenceMarker(attributes, driverOperations);
                ConfigureMarkerType(driverOperations, this, MarkerType.Normal);
            }
        }

        /// <summary>
        /// Type first, then trace, then X location. The X step reads this marker's trace, so the
        /// reference ends up on the same trace as this marker.
        /// </summary>
        private void ConfigureReferenceMarkerAttributesWithMarkerTypeAsNormal(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IDictionary<string, int> selectorStringAtReferenceMarkerIndex, bool referenceMarkerChanged)
        {
            ConfigureReferenceMarkerType(attributes, driverOperations, selectorStringAtReferenceMarkerIndex, MarkerType.Normal);
            ConfigureReferenceMarkerTrace(attributes, driverOperations, selectorStringAtReferenceMarkerIndex);
            ConfigureReferenceMarkerXLocation(attributes, driverOperations, selectorStringAtReferenceMarkerIndex, referenceMarkerChanged);
        }

        /// <summary>
        /// Same sequence as the Normal variant, plus a Y location, since a Fixed reference is given
        /// both coordinates.
        /// </summary>
        private void ConfigureReferenceMarkerAttributesWithMarkerTypeAsFixed(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IDictionary<string, int> selectorStringAtReferenceMarkerIndex, bool referenceMarkerChanged)
        {
            ConfigureReferenceMarkerType(attributes, driverOperations, selectorStringAtReferenceMarkerIndex, MarkerType.Fixed);
            ConfigureReferenceMarkerTrace(attributes, driverOperations, selectorStringAtReferenceMarkerIndex);
            ConfigureReferenceMarkerXLocation(attributes, driverOperations, selectorStringAtReferenceMarkerIndex, referenceMarkerChanged);
            ConfigureReferenceMarkerYLocation(attributes, driverOperations, selectorStringAtReferenceMarkerIndex, referenceMarkerChanged);
        }

        private void ConfigureReferenceMarkerType(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IDictionary<string, int> selectorStringDictionary, MarkerType markerTypeToConfigure)
        {
            var referenceMarkerTypeAttribute = GetMarkerTypeAttribute(attributes, selectorStringDictionary);
            var referenceMarkerTypeValue = _markerTypeToMarkerTypeEnum[referenceMarkerTypeAttribute.CurrentValue];
            // A reference that is already Delta or Fixed keeps its type, so only Normal or Off
            // references are overwritten.
            if (referenceMarkerTypeValue == MarkerType.Delta || referenceMarkerTypeValue == MarkerType.Fixed) return;

            ConfigureMarkerType(driverOperations, referenceMarkerTypeAttribute, markerTypeToConfigure);
        }

        /// <summary>
        /// Copies this marker's trace onto the reference marker, and it writes only when the two
        /// differ.
        /// </summary>
        private void ConfigureReferenceMarkerTrace(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IDictionary<string, int> selectorStringDictionary)
        {
            var referenceMarkerTraceAttribute = GetMarkerTraceAttribute(attributes, selectorStringDictionary);
            var markerTraceAttribute = GetMarkerTraceAttribute(attributes, SelectorStringDictionary);
            var referenceMarkerTrace = referenceMarkerTraceAttribute.CurrentValue;
            if (markerTraceAttribute.CurrentValue == referenceMarkerTrace) return;

            referenceMarkerTraceAttribute.CurrentValue = markerTraceAttribute.CurrentValue;
            referenceMarkerTraceAttribute.Configure(driverOperations);
        }

        /// <summary>
        /// Changes the reference X location only when its authorship is Default. If either
        /// authorship lookup fails, nothing is written.
        /// </summary>
        private void ConfigureReferenceMarkerXLocation(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IDictionary<string, int> selectorStringDictionary, bool referenceMarkerChanged)
        {
            var referenceMarkerLocationAttribute = GetMarkerXLocationAttribute(attributes, selectorStringDictionary);
            RFmxInstrMXAttributeAuthor xLocationAttributeAuthorship;
            if (!TryGetXLocationAttributeAuthorship(driverOperations, referenceMarkerLocationAttribute, out xLocationAttributeAuthorship)) return;

            if (xLocationAttributeAuthorship == RFmxInstrMXAttributeAuthor.Default)
            {
                var markerLocationAttribute = GetMarkerXLocationAttribute(attributes, SelectorStringDictionary);
                RFmxInstrMXAttributeAuthor markerXLocationAttributeAuthorship;
                if (!TryGetXLocationAttributeAuthorship(driverOperations, markerLocationAttribute, out markerXLocationAttributeAuthorship)) return;
                // When this marker's X is also Default or the reference just changed, the
                // reference starts from the initial X location of this marker's trace. Otherwise
                // it takes this marker's X value.
                if (markerXLocationAttributeAuthorship == RFmxInstrMXAttributeAuthor.Default || referenceMarkerChanged)
                {
                    var markerTraceAttribute = GetMarkerTraceAttribute(attributes, SelectorStringDictionary);
                    var traceTag = _markerTraceToTraceTagDictionary[markerTraceAttribute.CurrentValue];
                    var trace = (IRFmxTraceAttribute)AttributeUtility.GetAttributeFromTag(attributes, traceTag);
                    referenceMarkerLocationAttribute.CurrentValue = trace.GetInitialMarkerXLocation();
                }
                else
                {
                    referenceMarkerLocationAttribute.CurrentValue = markerLocationAttribute.CurrentValue;
                }
                referenceMarkerLocationAttribute.Configure(driverOperations);
            }
        }

        /// <summary>
        /// Y counterpart of the X step. The difference is that this marker's Y is first queried
        /// from the driver, so the copied value is the driver's current one.
        /// </summary>
        private void ConfigureReferenceMarkerYLocation(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IDictionary<string, int> selectorStringDictionary, bool referenceMarkerChanged)
        {
            var referenceMarkerLocationAttribute = GetMarkerYLocationAttribute(attributes, selectorStringDictionary);
            RFmxInstrMXAttributeAuthor yLocationAttributeAuthorship;
            if (!TryGetYLocationAttributeAuthorship(driverOperations, referenceMarkerLocationAttribute, out yLocationAttributeAuthorship)) return;

            if (yLocationAttributeAuthorship == RFmxInstrMXAttributeAuthor.Default)
            {
                var markerLocationAttribute = GetMarkerYLocationAttribute(attributes, SelectorStringDictionary);
                RFmxInstrMXAttributeAuthor markerYLocationAttributeAuthorship;
                if (!TryGetYLocationAttributeAuthorship(driverOperations, markerLocationAttribute, out markerYLocationAttributeAuthorship)) return;
                if (markerYLocationAttributeAuthorship == RFmxInstrMXAttributeAuthor.Default || referenceMarkerChanged)
                {
                    var markerTraceAttribute = GetMarkerTraceAttribute(attributes, SelectorStringDictionary);
                    var traceTag = _markerTraceToTraceTagDictionary[markerTraceAttribute.CurrentValue];
                    var trace = (IRFmxTraceAttribute)AttributeUtility.GetAttributeFromTag(attributes, traceTag);
                    referenceMarkerLocationAttribute.CurrentValue = trace.GetInitialMarkerYLocation();
                }
                else
                {
                    markerLocationAttribute.Query(driverOperations);
                    referenceMarkerLocationAttribute.CurrentValue = markerLocationAttribute.CurrentValue;
                }
                referenceMarkerLocationAttribute.Configure(driverOperations);
            }
        }

        /// <summary>
        /// Lists every marker index except this one, starting after it and wrapping around. For
        /// example, with 4 markers and current index 2, the loop gives 3, then 4−4=0, then 5−4=1,
        /// so the list is [3, 0, 1].
        /// </summary>
        private IList<int> CreateOrderedMarkerList(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            // The number-of-markers attribute is fetched once and cached in the field. Its
            // CurrentValue is read again on each call.
            _numberOfMarkersAttribute = _numberOfMarkersAttribute ?? (IntegerCoercibleAttribute)AttributeUtility.GetAttributeFromTag(attributes, _numberOfMarkersAttributeTag);
            var numberOfMarkers = (int) _numberOfMarkersAttribute.CurrentValue;
            var orderedMarkerList = new List<int>();
            var currentMarkerIndex = SelectorStringDictionary[MarkerSelectorStringSpecifier];
            for (var index = 1; index < numberOfMarkers; index++)
            {
                var nextIndex = index + currentMarkerIndex;
                if (nextIndex >= numberOfMarkers)
                    nextIndex = nextIndex - numberOfMarkers;
                orderedMarkerList.Add(nextIndex);
            }
            return orderedMarkerList;
        }

        /// <summary>
        /// Builds the driver selector string from the location attribute's own selector dictionary
        /// and asks the driver for that attribute's authorship. A false result tells callers to
        /// skip the write.
        /// </summary>
        private bool TryGetXLocationAttributeAuthorship(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, BaseMarkerLocationAttribute xLocationAttribute, out RFmxInstrMXAttributeAuthor markerXLocationAuthorship)
        {
            var driverOperations = (IDriverOperationsInternal)hostDriverOperations;
            var dictionaryAtIndex = xLocationAttribute.SelectorStringDictionary;
            string referenceMarkerSelectorString;
            driverOperations.GetSelectorString(dictionaryAtIndex, out referenceMarkerSelectorString);
            return driverOperations.TryGetAttributeAuthorship(referenceMarkerSelectorString, xLocationAttribute.Identifier, out markerXLocationAuthorship);
        }

        /// <summary>
        /// Same as the X variant, applied to a Y location attribute.
        /// </summary>
        private bool TryGetYLocationAttributeAuthorship(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, BaseMarkerLocationAttribute yLocationAttribute, out RFmxInstrMXAttributeAuthor markerYLocationAuthorship)
        {
            var driverOperations = (IDriverOperationsInternal)hostDriverOperations;
            var dictionaryAtIndex = yLocationAttribute.SelectorStringDictionary;
            string referenceMarkerSelectorString;
            driverOperations.GetSelectorString(dictionaryAtIndex, out referenceMarkerSelectorString);
            return driverOperations.TryGetAttributeAuthorship(referenceMarkerSelectorString, yLocationAttribute.Identifier, out markerYLocationAuthorship);
        }

        /// <summary>
        /// A reference is usable only if it is set, is not this marker, and is either Off or on the
        /// same trace as this marker. For example, marker 1 with reference 1 is rejected, and
        /// reference 0 on another trace that is not Off is rejected.
        /// </summary>
        private bool CheckReferenceMarkerIsAvailable(int referenceMarkerIndex, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDictionary<string, int> selectorStringDictionary)
        {
            var currentIndex = SelectorStringDictionary[MarkerSelectorStringSpecifier];
            if (referenceMarkerIndex == ReferenceMarkerOffValue || referenceMarkerIndex == currentIndex)
                return false;

            var referenceMarkerTypeAttribute = GetMarkerTypeAttribute(attributes, selectorStringDictionary);
            if (_markerTypeToMarkerTypeEnum[referenceMarkerTypeAttribute.CurrentValue] == MarkerType.Off)
                return true;

            var referenceMarkerTraceAttribute = GetMarkerTraceAttribute(attributes, selectorStringDictionary);
            var markerTraceAttribute = GetMarkerTraceAttribute(attributes, SelectorStringDictionary);
            var referenceMarkerTrace = referenceMarkerTraceAttribute.CurrentValue;
            return markerTraceAttribute.CurrentValue == referenceMarkerTrace;
        }
    }
}
