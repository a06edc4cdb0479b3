using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State checker class for "Trigger" attribute based on TriggerMode attribute.
    /// </summary>
    public sealed class TriggerTypeStateChecker : BaseEnabledStateChecker
    {
        private readonly string _triggerTypeTag;
        /// <summary>
        /// Kept as the array the caller passed in, not a copy, so later changes the caller makes to
        /// that array affect visibility.
        /// </summary>
        private readonly RFmxTriggerType[] _supportedTriggerTypes;
        /// <summary>
        /// Cached after the first lookup by tag and shared by CheckState and
        /// GetAttributesCausingVisibilityChange.
        /// </summary>
        private EnumAttribute<long> _triggerTypeAttribute;

        /// <summary>
        /// Initializes an object of the TriggerTypeStateChecker class using the trigger type tag.
        /// </summary>
        /// <param name="triggerTypeTag">Tag of the trigger type attribute based on based on visiblity and availablity of "Trigger" state is implemented.</param>
        /// <param name="supportedTriggerTypes">A list of supported trigger types that decide whether "Trigger" button is visible or not.</param>
        public TriggerTypeStateChecker(string triggerTypeTag, RFmxTriggerType[] supportedTriggerTypes)
        {
            _triggerTypeTag = triggerTypeTag;
            _supportedTriggerTypes = supportedTriggerTypes;
        }

        /// <summary>
        /// Gets the state (visible and enabled) of the "Trigger" button by checking the TriggerType attribute current value.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <param name="deviceCapabilities">IDeviceCapabilities supported by the device.</param>
        /// <param name="visible">"Trigger" button's visibility state.</param>
        /// <param name="enabled">"Trigger" button's enabled state.</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
                                        out bool enabled)
        {
            // Enabled state comes from the base checker, and its visibility output is dropped.
            base.CheckState(attributes, deviceCapabilities, out _, out enabled);
            _triggerTypeAttribute = _triggerTypeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _triggerTypeTag);
            // Visible only when the current TriggerType value, cast to RFmxTriggerType, is one of
            // the supported types supplied at construction. An empty array keeps the attribute
            // hidden.
            visible = _supportedTriggerTypes.Contains((RFmxTriggerType)_triggerTypeAttribute.CurrentValue);
        }

        /// <summary>
        /// Gets the list of IDriverAttribute supported by the device that cause visibility change.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <returns>The list of IDriverAttribute supported by the device that cause change in visibility.</returns>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _triggerTypeAttribute = _triggerTypeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _triggerTypeTag);
            // Only TriggerType is reported, because it is the sole input to visibility here.
            return new List<IDriverAttribute>() { _triggerTypeAttribute };
        }
    }
}
