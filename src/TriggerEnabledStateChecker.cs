using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State checker class for "Trigger" button based on TriggerType attribute.
    /// </summary>
    public sealed class TriggerEnabledStateChecker : BaseEnabledStateChecker
    {
        private readonly string _triggerTypeTag;
        /// <summary>
        /// Cached after the first lookup by tag and reused by both methods afterwards.
        /// </summary>
        private EnumAttribute<long> _triggerTypeAttribute;

        /// <summary>
        /// Initializes an object of the TriggerEnabledStateChecker class using the trigger type tag.
        /// </summary>
        /// <param name="triggerTypeTag">Tag of the trigger type attribute based on based on visiblity and availablity of "Trigger" button state is implemented.</param>
        public TriggerEnabledStateChecker(string triggerTypeTag)
        {
            _triggerTypeTag = triggerTypeTag;
        }

        /// <summary>
        /// Gets the state (visible and enabled) of "Trigger" button by checking the TriggerType attribute current value.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <param name="deviceCapabilities">IDeviceCapabilities supported by the device.</param>
        /// <param name="visible">"Trigger" button's visibility state of the attribute.</param>
        /// <param name="enabled">"Trigger" button's enabled state of the attribute.</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
                                        out bool enabled)
        {
            // Only the enabled state is taken from the base checker. Its visibility result is
            // discarded.
            base.CheckState(attributes, deviceCapabilities, out _, out enabled);
            _triggerTypeAttribute = _triggerTypeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _triggerTypeTag);
            // Trigger settings are shown only for these three trigger types. Any other TriggerType
            // value hides them.
            RFmxTriggerType[] digitalTriggerModes = { RFmxTriggerType.DigitalEdge, RFmxTriggerType.IQPowerEdge, RFmxTriggerType.Software };
            // The attribute's long value is cast to RFmxTriggerType. A value with no matching
            // member is simply not in the list, so visible becomes false.
            visible = digitalTriggerModes.Contains((RFmxTriggerType)_triggerTypeAttribute.CurrentValue);
        }

        /// <summary>
        /// Gets the list of IDriverAttribute supported by the device that cause visibility change.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <returns>The list of IDriverAttribute supported by the device that cause change in visibility.</returns>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _triggerTypeAttribute = _triggerTypeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _triggerTypeTag);
            // TriggerType is the only attribute whose change can alter this checker's visibility.
            return new List<IDriverAttribute>() { _triggerTypeAttribute };
        }
    }
}
