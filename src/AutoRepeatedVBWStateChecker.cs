/*
 * Decides whether a setting is enabled by comparing a boolean auto attribute, found by tag and
 * selector string and cached on first use, with a configured value. The base checks run only when
 * that comparison passes. CheckForConfigure reruns CheckState and asks for a reconfigure only when
 * the result is enabled and some changed attribute matches both the tag and the selector string.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class AutoRepeatedVBWStateChecker : BaseEnabledStateChecker
    {
        private readonly string _autoVBWTag;
        private readonly IDictionary<string, int> _autoVBWSelectorString;
        /// <summary>
        /// This is the auto value for which the setting counts as enabled, so passing false flips
        /// the usual meaning.
        /// </summary>
        private readonly bool _vbwValueDeterminingEnabledState;

        private BooleanAttribute _autoVBWAttribute;

        public AutoRepeatedVBWStateChecker(string autoVBWTag, bool vbwValueDeterminingEnabledState, IDictionary<string, int> autoVBWSelectorString)
        {
            _autoVBWTag = autoVBWTag;
            _autoVBWSelectorString = autoVBWSelectorString;

            _vbwValueDeterminingEnabledState = vbwValueDeterminingEnabledState;
        }

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            _autoVBWAttribute = _autoVBWAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _autoVBWTag, _autoVBWSelectorString);

            // Example: with the configured value false, an auto attribute of false gives enabled
            // true and the base checks run; an auto attribute of true gives false and the base is
            // skipped.
            enabled = _autoVBWAttribute.CurrentValue == _vbwValueDeterminingEnabledState;

            if (enabled)
            {
                // The base may lower enabled, and it also overwrites visible.
                base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            }

            // Replaces any visible value the base produced, so this checker never hides the
            // setting.
            visible = true;
        }

        public override bool CheckForConfigure(IDriverAttribute currentAttribute, IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            // Calling CheckState here also fills the cached auto attribute before the
            // changed-attribute search.
            CheckState(attributes, deviceCapabilities, out _, out var enabled);

            // Tag and selector string must match on the same changed attribute, and any such entry
            // in the set counts.
            return enabled && changedAttributes.FirstOrDefault(
                       attribute => attribute.Tag.Equals(_autoVBWTag) && AttributeUtility.CompareRfmxSelectorString((IRFmxAttribute) attribute, _autoVBWSelectorString)) != null;
        }
    }
}
