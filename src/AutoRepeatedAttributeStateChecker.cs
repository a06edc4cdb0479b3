/*
 * Works out whether a repeated setting can be edited from a boolean auto attribute, which is found
 * by tag and selector-string dictionary. The setting is enabled only when the base checks pass and
 * the auto attribute is false. The auto attribute is looked up on first use and kept in a field,
 * so later calls read that same instance whatever attribute collection they pass in.
 * CheckForConfigure asks for a reconfigure only when the auto attribute is off and a changed
 * attribute carries the auto tag with a matching selector string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class AutoRepeatedAttributeStateChecker : BaseEnabledStateChecker
    {
        private readonly string _autoAttributeTag;
        private readonly IDictionary<string, int> _autoAttributeSelectorString;

        /// <summary>
        /// Filled lazily by CheckState or CheckForConfigure, whichever runs first, and never
        /// refreshed after that.
        /// </summary>
        private BooleanAttribute _autoAttribute;

        public AutoRepeatedAttributeStateChecker(string autoAttributeTag, IDictionary<string, int> autoAttributeSelectorString)
        {
            _autoAttributeTag = autoAttributeTag;
            _autoAttributeSelectorString = autoAttributeSelectorString;
        }

        public override void CheckState(
            IEnumerable<IDriverAttribute> attributes,
            IDeviceCapabilities deviceCapabilities,
            out bool visible,
            out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);

            // If the base checks have already disabled the setting, the auto attribute is not
            // consulted and the base outputs stand.
            if (!enabled)
            {
                return;
            }

            // With a null tag, the checker behaves exactly like the base checks.
            if (_autoAttributeTag != null)
            {
                // The cast requires the found attribute to be a BooleanAttribute; a different type
                // throws InvalidCastException.
                _autoAttribute = _autoAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _autoAttributeTag, _autoAttributeSelectorString);

                // Example: if the auto attribute is true, enabled becomes false; if it is false,
                // enabled stays true. Visible is left as the base set it.
                enabled = !_autoAttribute.CurrentValue;
            }
        }

        public override bool CheckForConfigure(IDriverAttribute currentAttribute,
                IEnumerable<IDriverAttribute> attributes,
                IEnumerable<IDriverAttribute> changedAttributes,
                IDeviceCapabilities deviceCapabilities)
        {
            if (_autoAttributeTag == null)
            {
                return false;
            }

            _autoAttribute = _autoAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _autoAttributeTag, _autoAttributeSelectorString);

            // While auto is on, changes never trigger a reconfigure, even when the changed set
            // holds the auto attribute.
            if (_autoAttribute.CurrentValue)
            {
                return false;
            }

            // Only the first changed attribute with the auto tag is examined, so a later entry
            // with the same tag but another selector string is not considered.
            var attribute = changedAttributes.FirstOrDefault(attr => attr.Tag.Equals(_autoAttributeTag));
            if (attribute == null)
            {
                return false;
            }

            return AttributeUtility.CompareRfmxSelectorString((IRFmxAttribute) attribute, _autoAttributeSelectorString);
        }
    }
}
