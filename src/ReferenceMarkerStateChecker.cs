using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks the state of the  reference marker attributes, 
    /// where the visibility of the attribute is Visible if the marker type atttribute is equal to reference marker.
    /// </summary>
    public sealed class ReferenceMarkerStateChecker : BaseEnabledStateChecker
    {
        private readonly string _markerTypeTag;
        private readonly IDictionary<string, int> _markerTypeSelectorString;
        private MarkerTypeAttribute _markerTypeAttribute;

        /// <summary>
        /// Initializes a new instance of the ReferenceMarkerStateChecker class.
        /// </summary>
        /// <param name="markerTypeTag">Marker type attribute tag</param>
        /// <param name="markerTypeSelectorString">Selector tag and marker index</param>
        public ReferenceMarkerStateChecker(string markerTypeTag, IDictionary<string, int> markerTypeSelectorString) : base()
        {
            _markerTypeTag = markerTypeTag;
            _markerTypeSelectorString = markerTypeSelectorString;
        }

        /// <summary>
        /// Return the attribute states depending on the value of the marker type attribute.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // The marker type attribute is resolved per marker through the selector and cached
            // after the first lookup.
            _markerTypeAttribute = _markerTypeAttribute ?? (MarkerTypeAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerTypeTag, _markerTypeSelectorString);
            enabled = true;
            // The setting is visible only for reference markers. Enabled is always true, and the
            // base checker is not consulted.
            visible = (MarkerType)_markerTypeAttribute.CurrentValue == MarkerType.Reference;
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _markerTypeAttribute = _markerTypeAttribute ?? (MarkerTypeAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerTypeTag, _markerTypeSelectorString);
            return new List<IDriverAttribute>() { _markerTypeAttribute };
        }
    }
}
