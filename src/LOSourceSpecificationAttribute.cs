using Newtonsoft.Json;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using NationalInstruments.Semiconductor.Specifications.Complex;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This attribute controls whether LO1 and LO2 sources are set separately or they are the same.
    /// This is by default only available in LO instrument attribute group.
    /// </summary>
    public class LOSourceSpecificationAttribute : EnumAttribute<long>
    {
        /// <summary>
        /// Also the default value, so a newly created attribute treats both LOs as sharing one
        /// source.
        /// </summary>
        internal static readonly long AllLOs = 0;
        internal static readonly long IndependentPerLO = 1;

        private static readonly Dictionary<long, string> _supportedEnumValuePairs = new Dictionary<long, string>
        {
            { AllLOs, "All LOs" },
            { IndependentPerLO, "Independent per LO" }
        };

        /// <summary>
        /// Found on first use by CacheAttributes, then kept for the life of this object.
        /// </summary>
        private EnumAttribute<string> _lo1SourceAttribute;
        private EnumAttribute<string> _lo2SourceAttribute;
        private readonly IEnumAttribute<string> _commonLoSourceAttribute;

        /// <summary>
        /// Initializes a new instance of the <see cref="LOSourceSpecificationAttribute"/> class.
        /// </summary>
        /// <param name="commonLoSourceAttribute">commonLoSourceAttribute.</param>
        public LOSourceSpecificationAttribute(IEnumAttribute<string> commonLoSourceAttribute)
            : base(AttributeAccess.Normal,
                  UpdateBehavior.StateAttribute,
                  0,
                  new EmptySelectorStringBuilder(),
                  false,
                  false,
                  "LO Source Specification",
                  InstrAttributeTag.LO_LOSourceSpecification.ToString(),
                  "Instr Settings",
                  new RepeatedLOStateChecker(),
                  EnumAttribute<long>.ConvertEnumStringPairsToInformationPairs(_supportedEnumValuePairs),
                  AllLOs,
                  availableInMonitorMode: false)
        {
            _commonLoSourceAttribute = commonLoSourceAttribute;
            MarkClean();
        }

        /// <summary>
        /// Check whether a configure is needed after this attribute has been changed.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        /// <param name="changedAttributes">The attributes that have changed since the last configure.</param>
        /// <param name="deviceCapabilities">The device capabilities of the pxi hardware attached.</param>
        /// <param name="driverOperations">The driver operation used to make configure.</param>
        public override void CheckForConfigure(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // When this attribute changed to all LOs, make the LO2 source follow the LO1 source.
            CacheAttributes(attributes);
            // Acts only when this attribute itself changed to All LOs; a change to a source
            // attribute alone does not line them up again.
            if (changedAttributes.Any(attribute => attribute.Tag.Equals(Tag)) && CurrentValue == AllLOs)
            {
                var lo1Source = _lo1SourceAttribute.CurrentValue;
                var lo2Source = _lo2SourceAttribute.CurrentValue;
                if (lo1Source != lo2Source)
                {
                    // LO1 is treated as the source of truth, so LO2 is overwritten and written to
                    // the driver at once.
                    _lo2SourceAttribute.CurrentValue = lo1Source;
                    _lo2SourceAttribute.Configure(driverOperations);
                    // The common source is updated in memory only and not configured here.
                    _commonLoSourceAttribute.CurrentValue = lo1Source;
                }
            }
        }

        /// <summary>
        /// Queries whether the LO1 and LO2 sources differ.
        /// </summary>
        /// <param name="driverOperations">An instance of <see cref="IDriverOperations"/> used to access RFmx.</param>
        /// <param name="channelParameter">An instance of <see cref="IChannelParameters"/> containing channel specific parameters to be used in the query.</param>
        public override void Query(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!Available)
            {
                return;
            }

            // lo1Source is equal to lo2Source when we are in CommonLOMode
            var lo1SelectorString = CommonLOSourceAttribute.StringBuilderForLO1.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);
            var lo2SelectorString = CommonLOSourceAttribute.StringBuilderForLO2.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);
            string lo1Source;
            driverOperations.GetDesiredStringAttribute(lo1SelectorString, CommonLOSourceAttribute.LOSourceIdentifier, out lo1Source);
            string lo2Source;
            driverOperations.GetDesiredStringAttribute(lo2SelectorString, CommonLOSourceAttribute.LOSourceIdentifier, out lo2Source);
            // The value is only ever moved to Independent; equal sources leave the current value
            // as it is and never switch it back to All LOs.
            if (lo1Source != lo2Source)
            {
                CurrentValue = IndependentPerLO;
            }
        }

        /// <summary>
        /// Caches attributes inside the driver state.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        private void CacheAttributes(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            // The casts throw if the attribute found under the LO source tag is not an
            // EnumAttribute<string>.
            _lo1SourceAttribute = _lo1SourceAttribute ?? (EnumAttribute<string>)attributes.GetAttributeFromTagAndSelectorString(CommonLOSourceAttribute.LOSourceTag, CommonLOSourceAttribute.StringBuilderForLO1.BaseSelectorStringDictionary);
            _lo2SourceAttribute = _lo2SourceAttribute ?? (EnumAttribute<string>)attributes.GetAttributeFromTagAndSelectorString(CommonLOSourceAttribute.LOSourceTag, CommonLOSourceAttribute.StringBuilderForLO2.BaseSelectorStringDictionary);
        }
    }
}
