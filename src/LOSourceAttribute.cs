using Newtonsoft.Json;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This attribute contains the source that provides the clock which drives the LO in a channel. It is used by instrumentation attribute group to 
    /// manage "LO source" attribute for instrument attribute group aka instrumentation. Clock oscillator generates same clock for both LOs.
    /// The values include these options.
    ///        Values = Onboard clock.
    ///        Values = PXIe_CLK/PXI backplane clock.
    ///        Values = Clock in from front panel.
    /// </summary>
    public sealed class LOSourceAttribute : EnumAttribute<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LOSourceAttribute"/> class.
        /// </summary>
        /// <param name="selectorString">
        /// Contains the base selector string dictionary with lo1 and lo2 selectors.
        /// This dictionary is used to create the selector string builders for lo1 and lo2.
        /// This dictionary should be created in driver code(from instrument group). This sample shows something as below.
        /// Dictionary format is key-valuePair(selectorType,selectorString).
        /// selectorStringDictionary.Add(LOSourceAttribute, CommonLOSourceAttribute.SelectorStringBuilderForCommon.BaseSelectorString);
        /// </param>
        /// <param name="tag">
        /// Contains the tag. This tag is used to create the selector string builders for lo1 and lo2 sources.
        /// This tag should be created in driver code(from instrument group). This sample shows something as below.
        /// string instrAttributeTag = CommonLOSourceAttribute.ClockSourceTag;  //LO_LOSOURCE
        /// Attribute name can be changed in driver without worrying about changing the tag.
        /// </param>
        /// <param name="stateChecker">The state checker.</param>
        public LOSourceAttribute(IDictionary<string, int> selectorString, string tag, IStateChecker stateChecker)
            : base(AttributeAccess.Normal,
                   UpdateBehavior.StateAttribute,
                   _identifier,
                   new InstrSelectorStringBuilder(selectorString, _identifier),
                   true,
                   false,
                   "LO Source",
                   tag,
                   "Instr Settings", // Grouping
                   stateChecker,
                   EnumAttribute<string>.ConvertEnumStringPairsToInformationPairs(CommonLOSourceAttribute.SupportedEnumValuePairs),
                   CommonLOSourceAttribute.DefaultValue,
                   availableInMonitorMode: false) // This attribute should not be available in RFSigAn because this is in instrumentation group.
        {
        }

        /// <summary>
        /// Queries the specified attribute.
        /// </summary>
        /// <param name="driverOperations">IDriverOperations object.</param>
        /// <param name="channelParameter">Channel parameter.</param>
        public override void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // Always reads the desired source, not the coerced one.
            QueryUnvalidated(driverOperations);
        }

        /// <summary>
        /// Also passed to the selector string builder, so the same identifier is used for every
        /// driver call this attribute makes.
        /// </summary>
        private static readonly int _identifier = 59;
    }
}
