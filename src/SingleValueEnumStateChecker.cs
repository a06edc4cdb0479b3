using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks the state of the attribute if Enums has single value.
    /// </summary>
    public class SingleValueEnumStateChecker : BaseEnabledStateChecker
    {
        private readonly string _stringEnumAttributeTag;
        private EnumAttribute<string> _stringEnumAttribute;

        /// <summary>
        /// Initializes a new instance of the SingleValueEnumStateChecker class.
        /// </summary>
        /// <param name="stringEnumAttributeTag">Reference enum attibute tag</param>
        public SingleValueEnumStateChecker(string stringEnumAttributeTag)
        {
            _stringEnumAttributeTag = stringEnumAttributeTag;
        }

        /// <summary>
        /// Return the attribute states depending on the nmber of enum values.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            enabled = true;
            _stringEnumAttribute = _stringEnumAttribute ?? (EnumAttribute<string>)AttributeUtility.GetAttributeFromTag(attributes, _stringEnumAttributeTag);
            // Only a choice of two or more values shows the setting. With a single value or none,
            // it is hidden whatever the current value is.
            if (_stringEnumAttribute.SupportedEnumValueInformationPairs.Count > 1)
            {
                visible = true;
            }
            else
            {
                visible = false;
            }

            if (visible)
            {
                // The base decides only the enabled state, and only while the setting is visible.
                // A hidden setting keeps enabled as true.
                base.CheckState(attributes, deviceCapabilities, out _, out enabled);
            }
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _stringEnumAttribute = _stringEnumAttribute ?? (EnumAttribute<string>)AttributeUtility.GetAttributeFromTag(attributes, _stringEnumAttributeTag);

            return new List<IDriverAttribute> { _stringEnumAttribute };
        }
    }
}
