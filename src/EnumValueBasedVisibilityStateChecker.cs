/*
 * Shows a setting only when the base leaves it visible and an enum attribute, found by tag and
 * cached on first use, equals one of a list of allowed values. Enabled is left as the base set it.
 * The enum attribute is the single attribute reported as able to change visibility.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class EnumValueBasedVisibilityStateChecker<TEnumType> : BaseEnabledStateChecker
    {
        private IEnumAttribute<TEnumType> _enumAttribute;
        private readonly string _enumAttributeTag;
        /// <summary>
        /// Can be enumerated on every CheckState call, so a lazily built sequence is evaluated
        /// again each time.
        /// </summary>
        private readonly IEnumerable<TEnumType> _valuesDeterminingVisibility;

        public EnumValueBasedVisibilityStateChecker(string enumAttributeTag, IEnumerable<TEnumType> valuesDeterminingVisibility)
        {
            _enumAttributeTag = enumAttributeTag;
            _valuesDeterminingVisibility = valuesDeterminingVisibility;
        }

        /// <summary>
        /// The cast selects the IEnumerable overload instead of recursing into this params
        /// constructor.
        /// </summary>
        public EnumValueBasedVisibilityStateChecker(string enumAttributeTag, params TEnumType[] valuesDeterminingVisibility)
            : this(enumAttributeTag, (IEnumerable<TEnumType>)valuesDeterminingVisibility)
        {
        }

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
            out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);

            _enumAttribute = _enumAttribute ?? (IEnumAttribute<TEnumType>)AttributeUtility.GetAttributeFromTag(attributes, _enumAttributeTag);

            // Example: with allowed values {A, C}, a current value of C keeps the base's visible,
            // while B hides the setting. An empty list hides it every time.
            visible &= _valuesDeterminingVisibility.Any(x => _enumAttribute.CurrentValue.Equals(x));
        }

        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _enumAttribute = _enumAttribute ?? (IEnumAttribute<TEnumType>)AttributeUtility.GetAttributeFromTag(attributes, _enumAttributeTag);

            // The list holds the same cached instance that CheckState reads.
            return new List<IDriverAttribute>{_enumAttribute};
        }
    }
}
