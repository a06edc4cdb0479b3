/*
 * Maintains a reference-marker enum whose choices are rebuilt from the marker count held by a
 * separate attribute found by tag. CheckState first runs the base check and then rebuilds the
 * list. The list holds the default value when it is current, each marker index below the count
 * except this attribute's own index (unless the current value equals that index), and finally the
 * current value. Query and QueryUnvalidated share one private Query that reads the applied or
 * desired integer, adds it to the choices if absent, and stores it. Configuration is skipped while
 * the current result is a snapshot, and a reset first ensures the default is a listed choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Driver attribute to manage reference marker attributes.
    /// </summary>
    public class ReferenceMarkerAttribute : EnumAttribute<long>
    {
        /// <summary>
        /// Marker index that this attribute leaves out of its own choice list unless CurrentValue
        /// equals it.
        /// </summary>
        private readonly int _index;
        /// <summary>
        /// Resolved lazily on the first CheckState and cached; the found attribute must be an
        /// IntegerCoercibleAttribute, or the cast throws.
        /// </summary>
        private IntegerCoercibleAttribute _numberOfMarkersAttribute;
        private readonly string _numberOfMarkersAttributeTag;
        /// <summary>
        /// Constructor value, reused as the value that receives the MarkerSetToNone label and
        /// re-added to the choices on reset.
        /// </summary>
        private readonly long _defaultValue;

        /// <summary>
        /// Initializes a new instance of the ReferenceMarkerAttribute class.
        /// </summary>
        public ReferenceMarkerAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, int identifier,
            ISelectorStringBuilder selectorStringBuilder, string label, string tag, string grouping, IDictionary<long, IEnumValueInformation> supportedEnumValuePairs,
            long value, int index, string markerTypeTag, string numberOfMarkersAttributeTag)
            : base(controllerModeAccess, updateBehavior, identifier, selectorStringBuilder, true, false, label, tag, grouping,
            new ReferenceMarkerStateChecker(markerTypeTag, selectorStringBuilder.BaseSelectorStringDictionary), supportedEnumValuePairs, value, true, false)
        {
            _index = index;
            _defaultValue = value;
            _numberOfMarkersAttributeTag = numberOfMarkersAttributeTag;

            MarkClean();
        }

        /// <inheritdoc/>
        public override void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            Query(driverOperations, true);
        }

        /// <inheritdoc/>
        public override void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
            Query(driverOperations, false);
        }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            base.CheckState(attributes, deviceCapabilities);

            UpdateSupportedEnumValueInformationPairs(GetEnumValuePairs(attributes, _index, CurrentValue));            
        }

        /// <inheritdoc/>
        public override void CheckForConfigure(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations)
        {
            // For a snapshot result the base configure step is skipped entirely.
            if (((IDriverOperationsInternal)driverOperations).ModeOperations.CurrentResult.IsSnapshot())
            {
                return;
            }

            base.CheckForConfigure(attributes, changedAttributes, deviceCapabilities, driverOperations);
        }

        /// <inheritdoc/>
        public override void ResetValueToDefault()
        {
            // Ensures the default is among the supported pairs before the base reset runs.
            CheckAndAddNewValueToEnumValuePairs(_defaultValue);

            base.ResetValueToDefault();
        }

        private void CheckAndAddNewValueToEnumValuePairs(long newValue)
        {
            // The merged dictionary holds the existing pairs plus newValue if it was missing, and
            // is converted and installed as the supported set.
            var newEnumValuePair = AddValueIfNew(newValue);
            UpdateSupportedEnumValueInformationPairs(ConvertEnumStringPairsToInformationPairs(newEnumValuePair));
        }

        private Dictionary<long, string> AddValueIfNew(long value)
        {
            var newEnumValuePair = GetEnumValuePair(value);
            // Rebuilds the existing choices as value-to-label strings so the new pair can be
            // merged into them.
            var supportedEnumValuePair = SupportedEnumValueInformationPairs.ToDictionary(k => k.Key, v => v.Value.ToString());
            supportedEnumValuePair.AddRangeIfNew(newEnumValuePair);

            return supportedEnumValuePair;
        }

        private Dictionary<long, string> GetEnumValuePair(long value)
        {
            var enumValue = new Dictionary<long, string>();
            // Only the default value gets the MarkerSetToNone label; any other value, for example
            // 2, is labelled with the Marker string, a space, and 2.
            string markerName = Strings.MarkerSetToNone;
            if (value != _defaultValue)
            {
                markerName = Strings.Marker + " " + value.ToString();
            }
            enumValue.Add(value, markerName);

            return enumValue;
        }

        private IDictionary<long, IEnumValueInformation> GetEnumValuePairs(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, int index, long currentValue)
        {
            // The tag lookup happens once, and later calls reuse the cached attribute even when a
            // different attributes collection is passed.
            _numberOfMarkersAttribute = _numberOfMarkersAttribute ?? (IntegerCoercibleAttribute)AttributeUtility.GetAttributeFromTag(attributes, _numberOfMarkersAttributeTag);

            long numberOfMarkers = _numberOfMarkersAttribute.CurrentValue;

            var enumValuePairs = new Dictionary<long, string>();
            //Default value of None is shown when it is the current value.
            if (currentValue == _defaultValue)
            {
                enumValuePairs.AddRangeIfNew(GetEnumValuePair(_defaultValue));
            }

            // Example: with 3 markers, index 1, a current value of 0 and a default other than 0,
            // the loop adds 0 and 2 and skips 1; the final current-value step then finds 0 already
            // present.
            for (int markerIndex = 0; markerIndex < numberOfMarkers; markerIndex++)
            {
                //If marker is same as the one existing, skip from list.
                if (markerIndex == index && currentValue != index)
                {
                    continue;
                }

                //Add to the list
                enumValuePairs.AddRangeIfNew(GetEnumValuePair(markerIndex));
            }

            // The current value is added last, so a value outside 0 to numberOfMarkers - 1 still
            // appears as a choice.
            enumValuePairs.AddRangeIfNew(GetEnumValuePair(currentValue));

            return ConvertEnumStringPairsToInformationPairs(enumValuePairs);
        }

        private void Query(InstrumentFramework.IDriverOperations driverOperations, bool isValidated)
        {
            // Nothing is read when the attribute is unavailable or does not configure to RFmx, and
            // the previous value stays.
            if (!Available)
            {
                return;
            }

            if (!ConfigureToRFmx)
            {
                return;
            }

            try
            {
                string selectorString;
                long currentMarker;
                if (isValidated)
                {
                    selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperations)driverOperations, SelectorStringUtility.QueryActions);
                    ((IDriverOperationsInternal)driverOperations).GetIntegerAttribute(selectorString, Identifier, out currentMarker);
                }
                else
                {
                    selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperations)driverOperations, SelectorStringUtility.QueryDesiredActions);
                    ((IDriverOperationsInternal)driverOperations).GetDesiredIntegerAttribute(selectorString, Identifier, out currentMarker);
                }
                // The choice list is extended before CurrentValue is assigned, so the value read
                // is present among the supported pairs.
                CheckAndAddNewValueToEnumValuePairs(currentMarker);
                CurrentValue = currentMarker;

            }
            catch (Exception exception)
            {
                // Errors are swallowed unless the monitor-mode flags include Dump, leaving the
                // previous value and choices unchanged.
                if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(exception).HasFlag(Debug.MonitorModeExceptionFlags.Dump))
                {
                    throw;
                }
            }
        }
    }
}
