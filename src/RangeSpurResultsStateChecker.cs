using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks the state of the range spur attributes, 
    /// where the visibility of the attribute is Visible if the measurement is enabled and number of detected spurs is equal to range spur result index.
    /// </summary>
    public sealed class RangeSpurResultsStateChecker : MeasurementResultStateChecker
    {
        private readonly string _numberOfDetectedSpursTag;
        private readonly IDictionary<string, int> _selectorString;
        private readonly int _attributeIndex;
        private IntegerAttribute _numberOfDetectedSpursAttribute;

        /// <summary>
        /// Initializes a new instance of the RangeSpurResultsStateChecker class.
        /// </summary>
        /// <param name="measurementEnabledTag">Tag of the measurement enabled boolean attribute</param>
        /// <param name="numberOfDetectedSpursTag">Tag of the number of detected spurs attribute</param>
        /// <param name="selectorString">Selector the provide the global range index</param>
        /// <param name="attributeIndex">Index of the range spur result attribute</param>
        public RangeSpurResultsStateChecker(string measurementEnabledTag, string numberOfDetectedSpursTag, IDictionary<string, int> selectorString, int attributeIndex) : base(measurementEnabledTag)
        {
            _numberOfDetectedSpursTag = numberOfDetectedSpursTag;
            _selectorString = selectorString;
            _attributeIndex = attributeIndex;
        }

        /// <summary>
        /// Return the attribute states depending on measurement enabled and number of detected spurs when compared with range spur result index.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // A hidden result from the base, for example when the measurement is off, ends the
            // check before the spur count is read.
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            
            if (!visible)
            {
                return;
            }
            
            // The count attribute is resolved with the selector, so each range reads its own
            // count. The lookup is cached after the first call.
            _numberOfDetectedSpursAttribute = _numberOfDetectedSpursAttribute ?? (IntegerAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _numberOfDetectedSpursTag, _selectorString);
            // Indexes start at zero. For example, with 3 detected spurs, indexes 0, 1 and 2 are
            // shown and index 3 is hidden. A count of 0 hides every result.
            visible = _attributeIndex < _numberOfDetectedSpursAttribute.CurrentValue;
        }
    }
}
