/*
 * Builds on the active-result checks and additionally disables the setting when the trigger-type
 * enum attribute, found by tag and cached, is set to None. Visible is left as the base set it.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class ForceTriggerStateChecker : ActiveResultStateChecker
    {
        private readonly string _triggerTypeAttributeTag;
        private IEnumAttribute<long> _triggerTypeAttribute;

        public ForceTriggerStateChecker(string triggerTypeAttributeTag)
        {
            _triggerTypeAttributeTag = triggerTypeAttributeTag;
        }

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
            out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);

            // The trigger-type attribute is looked up only once the base reports enabled, so a
            // disabled base never touches it.
            if (enabled)
            {
                _triggerTypeAttribute = _triggerTypeAttribute ??
                                        (IEnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _triggerTypeAttributeTag);
                // The enum value is compared as a long, so the attribute must be an
                // IEnumAttribute<long> or the cast above throws.
                enabled = _triggerTypeAttribute.CurrentValue != (long)RFmxTriggerType.None;
            }
        }
    }
}
