using Newtonsoft.Json;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This attribute controls the visibility/availability of other attributes based on powers set at configure.
    /// </summary>
    public class LimitedConfigurationChangeAttribute : EnumAttribute<long>
    {
        /// <summary>
        /// Has no grouping, and starts at 0, which is the value that makes Configure raise the
        /// warning.
        /// </summary>
        internal LimitedConfigurationChangeAttribute(int identifier, ISelectorStringBuilder selectorStringBuilder, bool configureToRFmx, Dictionary<long, string> supportedEnumValuePairs, IStateChecker stateChecker)
            : base(AttributeAccess.Normal,
                   UpdateBehavior.StateAttribute,
                   identifier,
                   selectorStringBuilder,
                   configureToRFmx,
                   false,
                   "Limited Configuration Change",
                   LimitedConfigurationChangeAttributeTag,
                   string.Empty,
                   stateChecker,
                   EnumAttribute<long>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs),
                   0L,
                   availableInMonitorMode: true)
        { MarkClean(); }

        /// <summary>
        /// Gets the string tag used to identify the limited configuration change attribute.
        /// </summary>
        public static string LimitedConfigurationChangeAttributeTag => "Limited_Configuration_Change";

        /// <inheritdoc/>
        public override void Configure(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // If we are configuring with Limited Configuration Change disabled, then add a warning.
            base.Configure(driverOperations, channelParameter);
            // Checked after the base configure, so a base configure that throws raises no warning;
            // a value of 0 raises the warning on every configure.
            if (CurrentValue == 0L)
            {
                driverOperations.AddDriverWarningNotification(
                    Strings.LCCDisabledWarningTitle,
                    Strings.LCCDisabledWarningDetails);
            }
        }

        /// <inheritdoc/>
        public override IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            return CreateEnumViewModelAttribute(attributeUpdateStrategy, parent, Label, EnumControlType.ComboBox);
        }
    }
}
