/*
 * Exposes the advance trigger type as a long-valued enum attribute with the choices None (0),
 * Digital Edge (1) and Software (3), defaulting to None. Configure writes the type first. When
 * Digital Edge is selected, it also makes sure the separate digital edge source attribute holds a
 * value.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class AdvanceTriggerTypeAttribute : EnumAttribute<long>
    {
        private readonly EnumAttribute<string> _digitalEdgeSourceAttribute;

        public AdvanceTriggerTypeAttribute(IRFmxAttribute digitalEdgeSourceAttribute)
            : base(AttributeAccess.Serialize,
            UpdateBehavior.RFmxConfigure,
            103,
            new InstrSelectorStringBuilder(Internal.InstrAttributes.InstrSelectorString, 103),
            true,
            false,
            "Trigger Type",
            InstrAttributeTag.Advance_TriggerType.ToString(),
            "Instr Settings",
            new DefaultStateChecker(),
            ConvertEnumStringPairsToInformationPairs(
            new Dictionary<long, string>
            {
                {0L, "None"},
                {1L, "Digital Edge"},
                {3L, "Software"}
            }),
            0L)
        {
            // The cast requires the supplied source attribute to be an EnumAttribute<string>; any
            // other IRFmxAttribute throws InvalidCastException at construction.
            _digitalEdgeSourceAttribute = (EnumAttribute<string>)digitalEdgeSourceAttribute;
            MarkClean();
        }

        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            base.Configure(driverOperations, channelParameter);
            if (CurrentValue == (long)RFmxTriggerType.DigitalEdge)
            {
                _digitalEdgeSourceAttribute.QueryAuthorship(driverOperations);
                // Authorship is refreshed first so a terminal the user chose is kept. Only an
                // unauthored source is set to "PXI_Trig0" and written to the driver right away,
                // after the trigger type itself has been configured.
                if (!_digitalEdgeSourceAttribute.IsAuthored)
                {
                    _digitalEdgeSourceAttribute.CurrentValue = "PXI_Trig0";
                    _digitalEdgeSourceAttribute.Configure(driverOperations);
                }
            }
        }
    }
}
