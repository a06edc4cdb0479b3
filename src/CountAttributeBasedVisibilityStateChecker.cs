/*
 * Hides a setting whenever an integer count attribute, looked up by tag and cached on first use,
 * is zero or below, leaving enabled as the base checks set it. The same count attribute is
 * reported as the only attribute that can change visibility.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class CountAttributeBasedVisibilityStateChecker : BaseEnabledStateChecker
    {
        private readonly string _countAttributeTag;

        private IntegerCoercibleAttribute _countAttribute;

        public CountAttributeBasedVisibilityStateChecker(string countAttributeTag)
        {
            _countAttributeTag = countAttributeTag;
        }

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
            out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);

            _countAttribute = _countAttribute ?? (IntegerCoercibleAttribute)AttributeUtility.GetAttributeFromTag(attributes, _countAttributeTag);

            // Example: a count of 0 hides the setting; a count of 3 keeps it visible if the base
            // left it visible.
            visible = visible && _countAttribute.CurrentValue > 0;
        }

        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _countAttribute = _countAttribute ?? (IntegerCoercibleAttribute)AttributeUtility.GetAttributeFromTag(attributes, _countAttributeTag);

            // The list holds the same cached instance that CheckState reads.
            return new List<IDriverAttribute>{_countAttribute};
        }
    }
}
