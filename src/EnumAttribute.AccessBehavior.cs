using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public partial class EnumAttribute<TEnumType>
    {
        /// <summary>
        /// Initializes the attribute with an access behavior that is already resolved; the
        /// constructor that takes the controller-mode access resolves it and calls this one.
        /// The initial value is not counted as a change.
        /// </summary>
        public EnumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, int identifier,
            ISelectorStringBuilder selectorStringBuilder, bool configureToRFmx, bool resultOnlyUsage, string label, string tag, string grouping,
            IStateChecker stateChecker, IDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs, TEnumType value,
            bool availableInMonitorMode = true, bool acceptsUserInput = false)
            : base(accessBehavior, updateBehavior, new HelpSource("RFSigAn." + tag), supportedEnumValuePairs, value, availableInMonitorMode)
        {
            Identifier = identifier;
            SelectorStringBuilder = selectorStringBuilder;
            ConfigureToRFmx = configureToRFmx;
            ResultOnlyUsage = resultOnlyUsage;
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            MarkClean();
        }
    }
}
