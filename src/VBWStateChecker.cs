using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State checker class for RFmx attribute which is dependant on a binary variable. If AutoBandwidth is false, 
    /// VBW is enabled and vice-versa.
    /// </summary>
    public sealed class VBWStateChecker : BaseEnabledStateChecker
    {
        private readonly string _autoVBWTag;
        /// <summary>
        /// The AutoVBW value that makes VBW enabled. Passing false means VBW is editable when
        /// AutoVBW is off.
        /// </summary>
        private readonly bool _vbwValueDeterminingEnabledState;
        private BooleanAttribute _autoVBWAttribute;

        /// <summary>
        /// Constructor for VBWStateChecker
        /// </summary>
        /// <param name="autoVBWTag">tag string of AutoVBW attribute </param>
        /// <param name="vbwValueDeterminingEnabledState">bool variable to check whether the current value of AutoVBW attribute
        ///  needs to Enable or Disable VBW attribute </param>
        public VBWStateChecker(string autoVBWTag, bool vbwValueDeterminingEnabledState)
        {
            _autoVBWTag = autoVBWTag;
            _vbwValueDeterminingEnabledState = vbwValueDeterminingEnabledState;
        }

        /// <summary>
        /// Method to check the state (enabled and visible) for the RFmx Attribute
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device</param>
        /// <param name="deviceCapabilities">IDeviceCapabilities supported by the device</param>
        /// <param name="visible">visible state of the attribute</param>
        /// <param name="enabled">enabled state of the attribute </param>

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities,
                                        out bool visible, out bool enabled)
        {
            _autoVBWAttribute = _autoVBWAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _autoVBWTag);
            // Enabled only when AutoVBW matches the configured value. For example, with the
            // configured value false and AutoVBW true, enabled is false.
            enabled = _autoVBWAttribute.CurrentValue == _vbwValueDeterminingEnabledState;
            if (enabled)
            {
                // Once the AutoVBW condition holds, the base checker can still disable the
                // attribute.
                base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            }
            // Always visible, overriding any visibility the base checker produced.
            visible = true;
        }

        /// <summary>
        /// Checks whether a change in AutoVBW attribute's value requires re-configuration.
        /// </summary>
        /// <param name="currentAttribute">currrent attribute for which we are checking whether configure is required
        ///  or not due to change in AutoVBW attribute's value.</param>
        /// <param name="attributes">list of attributes to be checked whether it causes Configure due to change</param>
        /// <param name="changedAttributes">list of attributes who's value are modified.</param>
        /// <param name="deviceCapabilities">device capabilities</param>
        /// <returns>bool. If true configure is required.</returns>

        public override bool CheckForConfigure(IDriverAttribute currentAttribute, IEnumerable<IDriverAttribute> attributes,
                                               IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            _autoVBWAttribute = _autoVBWAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _autoVBWTag);
            // Configure is required only when AutoVBW is currently in the enabling state and
            // AutoVBW itself is among the changed attributes, matched by tag. If changedAttributes
            // is empty, the result is false.
            return (_autoVBWAttribute.CurrentValue == _vbwValueDeterminingEnabledState) && changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(_autoVBWTag)) != null;
        }

    }
}
