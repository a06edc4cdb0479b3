using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// StartTriggerTypeAttribute object defines the RFmx attribute used to select the type of trigger used to start a measurement.
    /// Attribute includes a Replace callback to update the Digital Edge Source property if it was not already configured for this 
    /// instrument.
    /// </summary>
    public sealed class StartTriggerTypeAttribute : EnumAttribute<long>
    {
        private readonly EnumAttribute<string> _digitalEdgeSourceAttribute;
        /// <summary>
        /// Creates a new instance of the StartTriggerTypeAttribute class.
        /// </summary>
        public StartTriggerTypeAttribute(IRFmxAttribute digitalEdgeSourceAttribute) :
            base(
                AttributeAccess.ReadWrite,
                UpdateBehavior.QueryInMonitorMode,
                98,
                new InstrSelectorStringBuilder(Internal.InstrAttributes.InstrSelectorString, 98),
                true,
                false,
                "Trigger Type",
                InstrAttributeTag.Start_TriggerType.ToString(),
                "Instr Settings",
                new DefaultStateChecker(),
                ConvertEnumStringPairsToInformationPairs(new Dictionary<long, string>
                    {
                        {0, "None" },
                        {1, "Digital Edge" },
                        {3, "Software" }
                    }),
                0,
                false,
                false)
        {
            // The cast throws unless the given attribute is an EnumAttribute<string>.
            _digitalEdgeSourceAttribute = (EnumAttribute<string>)digitalEdgeSourceAttribute;
            MarkClean();
        }

        /// <inheritdoc />
        public override void Configure(
            InstrumentFramework.IDriverOperations driverOperations,
            IChannelParameters? channelParameter = null)
        {
            // The trigger type is written first, so the edge source is only touched after Digital
            // Edge is configured.
            base.Configure(driverOperations, channelParameter);
            if (CurrentValue == (long)RFmxTriggerType.DigitalEdge)
            {
                // Authorship is read from the driver so that an edge source set elsewhere is kept.
                _digitalEdgeSourceAttribute.QueryAuthorship((InstrumentFramework.RFSigAn.IDriverOperations)driverOperations);
                if (!_digitalEdgeSourceAttribute.IsAuthored)
                {
                    // Only an unauthored source gets this default, and it is written to the driver
                    // at once.
                    _digitalEdgeSourceAttribute.CurrentValue = "PXI_Trig0";
                    _digitalEdgeSourceAttribute.Configure(driverOperations);
                }
            }
        }
    }
}
