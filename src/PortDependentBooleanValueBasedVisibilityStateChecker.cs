using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Controls the visibility of the attributes, 
    /// where the visibility of the attribute is based on the current value of a Boolean attribute and multiple port.
    /// </summary>
    public class PortDependentBooleanValueBasedVisibilityStateChecker : BaseEnabledStateChecker
    {
        private IBooleanAttribute _booleanAttribute;
        private readonly string _booleanAttributeTag;
        private readonly bool _valueDeterminingVisibility;
        private readonly SelectedPortAttribute _selectedPortAttribute;
        
        /// <summary>
        /// Initializes a new instance of the PortDependentBooleanValueBasedVisibilityStateChecker class.
        /// </summary>
        /// <param name="booleanAttributeTag">A boolean attribute tag</param>
        /// <param name="valueDeterminingVisibility">Value of the boolean attribute that determines the visibility of the current attribute</param>
        /// <param name="selectedPortAttribute">Selected port attribute</param>
        public PortDependentBooleanValueBasedVisibilityStateChecker(string booleanAttributeTag, bool valueDeterminingVisibility, SelectedPortAttribute selectedPortAttribute) : base()
        {
            _booleanAttributeTag = booleanAttributeTag;
            _valueDeterminingVisibility = valueDeterminingVisibility;
            _selectedPortAttribute = selectedPortAttribute;
        }
        
        /// <summary>
        /// Return the attribute states depending on the visibility of the current Boolean attribute and the state checker strategies.
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">Visibility state of the attribute</param>
        /// <param name="enabled">Enable state of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);

            // The boolean attribute is cached on first use. Later calls ignore the attributes list
            // for this lookup.
            _booleanAttribute = _booleanAttribute ?? (IBooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _booleanAttributeTag);

            // Three conditions must all hold: the base shows the setting, the boolean matches the
            // configured value, and the selected port name is valid. A change to the port alone is
            // not listed as a visibility trigger.
            visible = visible && _booleanAttribute.CurrentValue == _valueDeterminingVisibility && _selectedPortAttribute.IsValidSelectedPortName();
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute.
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _booleanAttribute = _booleanAttribute ?? (IBooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _booleanAttributeTag);
            // Only the boolean attribute is reported as a trigger. The selected port attribute is
            // not included.
            return new List<IDriverAttribute>() { _booleanAttribute };
        }
    }
}
