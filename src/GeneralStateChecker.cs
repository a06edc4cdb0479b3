/*
 * Decides visibility with a caller-supplied predicate over attributes looked up by tag. The
 * tag-to-attribute dictionary is built on first use and then cached. When the predicate says
 * visible, the base checks decide both flags; otherwise the setting is hidden but reported as
 * enabled. Every tagged attribute is reported as able to change visibility.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class GeneralStateChecker : BaseEnabledStateChecker
    {
        private readonly IEnumerable<string> _attributeTags;
        private IDictionary<string, IDriverAttribute> _attributeTagDictionary;

        private readonly CheckStatePredicateDelegate _checkStateVisibilityPredicate;

        public GeneralStateChecker(IEnumerable<string> attributeTags, CheckStatePredicateDelegate checkStateVisibilityPredicate)
        {
            _attributeTags = attributeTags;
            _checkStateVisibilityPredicate = checkStateVisibilityPredicate;
        }

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // ToDictionary throws if the tag list contains duplicates. The dictionary ignores the
            // attributes passed in on later calls.
            _attributeTagDictionary = _attributeTagDictionary ?? _attributeTags.ToDictionary(tag => tag, tag => AttributeUtility.GetAttributeFromTag(attributes, tag));

            visible = _checkStateVisibilityPredicate.Invoke(_attributeTagDictionary);
            // A hidden setting is still reported enabled, because the base checks are skipped.
            enabled = true;

            if (visible)
            {
                // The base may turn visible back to false and also sets enabled.
                base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            }
        }

        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _attributeTagDictionary = _attributeTagDictionary ?? _attributeTags.ToDictionary(tag => tag, tag => AttributeUtility.GetAttributeFromTag(attributes, tag));
            // All tagged attributes are returned, even ones the predicate never reads.
            return _attributeTagDictionary.Values;
        }
    }
}
