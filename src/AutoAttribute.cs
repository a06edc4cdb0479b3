/*
 * Models an "auto" boolean that follows whether a dependent driver attribute is left to the driver
 * or set by the user. Query reads that attribute's authorship and sets the flag true unless the
 * user authored it. Configure with the flag true resets the dependent attribute so the driver
 * chooses it again. CheckState also hides the flag unless the selected result is the active
 * result.
 */
using NationalInstruments.RFmx.InstrMX;

using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class AutoAttribute : BooleanAttribute
    {
        private readonly int _dependentAttributeId;
        private ResultNameEnumAttribute _resultNameAttribute;

        /// <summary>
        /// The attribute has no identifier of its own (AttributeIdentifiers.None). The driver
        /// attribute it controls is named only by dependentAttributeId.
        /// </summary>
        public AutoAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, IDictionary<string, int> selectorString, string label, string tag, string grouping, IStateChecker stateChecker, int dependentAttributeId, bool value)
            : base(controllerModeAccess, updateBehavior, AttributeIdentifiers.None, new DefaultSelectorStringBuilder(selectorString), false, false, label, tag, grouping, stateChecker, value, false)
        {
            _dependentAttributeId = dependentAttributeId;
            MarkClean();
        }

        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // A false value writes nothing, so the dependent attribute keeps whatever the user
            // set. The reset uses the query-action selector string.
            if (CurrentValue)
            {
                var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);
                ((IDriverOperationsInternal)driverOperations).ResetAttribute(
                    SelectorStringDictionary.Keys,
                    selectorString,
                    _dependentAttributeId);
            }
        }

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            base.CheckState(attributes, deviceCapabilities);
            if (Viewable)
            {
                // The lookup by tag runs only while the field is null, so every later visible pass
                // reuses the first result.
                _resultNameAttribute = _resultNameAttribute ?? (ResultNameEnumAttribute)
                    AttributeUtility.GetAttributeFromTag(attributes, ResultNameEnumAttribute.ResultNamesAttributeTag);
                Viewable = _resultNameAttribute.CurrentValue.ResultType == ResultType.ActiveResult;
            }
        }

        public override void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // An unavailable attribute keeps its current value. A failed authorship lookup returns
            // early as well, leaving the flag unchanged.
            if (!Available)
            {
                return;
            }

            RFmxInstrMXAttributeAuthor authorship;
            var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.AuthorshipActions);
            if (!driverOperations.TryGetAttributeAuthorship(
                selectorString,
                _dependentAttributeId,
                out authorship))
            {
                return;
            }

            CurrentValue = authorship != RFmxInstrMXAttributeAuthor.User;
        }
    }
}
