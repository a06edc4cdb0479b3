using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks the state of the attribute if Enums have list with more than single value and does not have default value. 
    /// </summary>
    public class NonDefaultValueEnumStateChecker<T> : BaseEnabledStateChecker
    {
        private readonly string _enumAttributeTag;
        private EnumAttribute<T> _enumAttribute;
        private readonly T _defaultValue;

        /// <summary>
        /// Initializes a new instance of the NonDefaultValueEnumStateChecker class.
        /// </summary>
        /// <param name="enumAttributeTag">Reference enum attibute tag</param>
        /// <param name="defaultValue">Default value of the enum attribute</param>
        public NonDefaultValueEnumStateChecker(string enumAttributeTag, T defaultValue)
        {
            _enumAttributeTag = enumAttributeTag;
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Return the attribute states depending on the visibility of the current Enums and default control.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            enabled = true;

            // The enum attribute is looked up once and then cached. Later calls reuse that
            // reference and ignore any different attributes list passed in.
            _enumAttribute = _enumAttribute ?? (EnumAttribute<T>)AttributeUtility.GetAttributeFromTag(attributes, _enumAttributeTag);

            // With more than one supported value, the user has a real choice, so the setting is
            // shown.
            if (_enumAttribute.SupportedEnumValueInformationPairs.Count > 1)
            {
                visible = true;
            }
            else if (_enumAttribute.SupportedEnumValueInformationPairs.Count == 1)
            {
                // With exactly one supported value, the setting is shown only when its current
                // value differs from the default, so that a non-default value is not hidden.
                visible = !_enumAttribute.CurrentValue.Equals(_defaultValue);
            }
            else
            {
                // With no supported values, the setting is always hidden.
                visible = false;
            }

            if (visible)
            {
                // Only the enabled state is taken from the base checker. The visibility computed
                // here is kept, and when the setting is hidden, enabled stays true.
                base.CheckState(attributes, deviceCapabilities, out _, out enabled);
            }
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // This uses the same lazy lookup as CheckState, so whichever method runs first fills
            // the cache.
            _enumAttribute = _enumAttribute ?? (EnumAttribute<T>)AttributeUtility.GetAttributeFromTag(attributes, _enumAttributeTag);
            
            return new List<IDriverAttribute> { _enumAttribute };
        }

    }
}
