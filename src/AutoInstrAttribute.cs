/*
 * Instrument-level auto flag: a boolean that is true while the dependent RFmx InstrMX property is
 * not user-authored. Configure with true resets that property so the driver sets it. Query derives
 * the flag from the property's authorship. QueryUnvalidated runs the same Query, so both paths
 * give the same result.
 */
using NationalInstruments.RFmx.InstrMX;

using System.Collections.Generic;

using ID = NationalInstruments.RFmx.InstrMX.RFmxInstrMXPropertyId;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class AutoInstrAttribute : BooleanAttribute
    {
        private const string InstrSelectorString = "";
        private readonly ID _dependentAttributeId;

        /// <summary>
        /// Unlike AutoAttribute, the selector string builder here also receives the dependent
        /// property's numeric id.
        /// </summary>
        public AutoInstrAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, IDictionary<string, int> selectorString, string label, string tag, string grouping, IStateChecker stateChecker, ID dependentAttributeId, bool value)
            : base(controllerModeAccess, updateBehavior, AttributeIdentifiers.None, new InstrSelectorStringBuilder(selectorString, (int)dependentAttributeId), false, false, label, tag, grouping, stateChecker, value, false)
        {
            _dependentAttributeId = dependentAttributeId;
            MarkClean();
        }

        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (CurrentValue)
            {
                // The reset uses the configure-action selector. AutoAttribute resets with the
                // query-action selector instead.
                var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);
                ((IDriverOperationsInternal)driverOperations).ResetAttribute(
                    SelectorStringDictionary.Keys,
                    selectorString,
                    (int)_dependentAttributeId);
            }
        }

        public override void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // Returns with no change when unavailable or when authorship cannot be read, so the
            // last known value stays.
            if (!Available)
            {
                return;
            }

            RFmxInstrMXAttributeAuthor authorship;
            var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.AuthorshipActions);
            if (!driverOperations.TryGetAttributeAuthorship(
                        selectorString,
                         (int)_dependentAttributeId,
                        out authorship))
            {
                return;
            }

            // Any authorship other than User counts as auto, so the flag is true for every
            // non-user author.
            if (authorship == RFmxInstrMXAttributeAuthor.User)
            {
                CurrentValue = false;
            }
            else
            {
                CurrentValue = true;
            }
        }

        public override void QueryUnvalidated(InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            this.Query(driverOperations);
        }
    }
}
