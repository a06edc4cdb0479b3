/*
 * Enables a setting only when the base checks pass and an enum attribute, found by tag and cached
 * on first use, equals one target value. CheckForConfigure asks for a reconfigure when the enum
 * holds the target and an attribute with the enum's tag is in the changed set. It does not consult
 * the base checks.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class EnumValueBasedEnabledStateChecker<TEnumType> : BaseEnabledStateChecker
    {
        private IEnumAttribute<TEnumType> _enumAttribute;
        private readonly string _enumAttributeTag;
        private readonly TEnumType _valueDeterminingEnabledState;

        public EnumValueBasedEnabledStateChecker(string enumAttributeTag, TEnumType valueDeterminingEnabledState)
        {
            _enumAttributeTag = enumAttributeTag;
            _valueDeterminingEnabledState = valueDeterminingEnabledState;
        }

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
            out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);

            _enumAttribute = _enumAttribute ?? (IEnumAttribute<TEnumType>)AttributeUtility.GetAttributeFromTag(attributes, _enumAttributeTag);

            // Example: with target A, a current value of A keeps the base's enabled; a value of B
            // forces enabled to false. Visible is left to the base.
            enabled &= _enumAttribute.CurrentValue.Equals(_valueDeterminingEnabledState);
        }

        public override bool CheckForConfigure(
            IDriverAttribute currentAttribute,
            IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities)
        {
            _enumAttribute = _enumAttribute ?? (IEnumAttribute<TEnumType>)AttributeUtility.GetAttributeFromTag(attributes, _enumAttributeTag);
            // Unlike CheckState, this skips the base checks, so a reconfigure can be reported
            // while the setting is disabled.
            return _enumAttribute.CurrentValue.Equals(_valueDeterminingEnabledState) &&
                   changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(_enumAttributeTag)) != null;
        }
    }
}
