using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
    {
    /// <summary>
    /// Represents a type that holds the data and behavior for the MeasurementEnabled attribute.
    /// </summary>
    public class MeasurementEnabledAttribute : BooleanAttribute
        {
        /// <summary>
        /// Traces must be enabled only after the measurement itself is configured, so this
        /// identifier is written after the base write.
        /// </summary>
        private readonly int _tracesEnabledAttributeIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementEnabledAttribute"/> class.
        /// </summary>
        /// <param name="controllerModeAccess">Specifies the access permissions.</param>
        /// <param name="updateBehavior">Specifies the advanced options.</param>
        /// <param name="identifier">Specifies the identifier.</param>
        /// <param name="tracesEnabledAttributeIdentifier">Specifies the identifier for tracesEnabled attribute, since tracesEnabled attribute has to be configured after the measurements are configured.</param>
        /// <param name="selectorStringBuilder">Specifies the selector strings for this attribute.</param>
        /// <param name="configureToRFmx">Specifies whether configure to RFmx session.</param>
        /// <param name="resultOnlyUsage">Specifies whether the attribute has result only usage.</param>
        /// <param name="label">Specifies the label to be displayed for this attribute.</param>
        /// <param name="tag">Specifies the tag.</param>
        /// <param name="grouping">Specifies the grouping of attributes.</param>
        /// <param name="stateChecker">Specifies the state checker.</param>
        /// <param name="value">Specifies the initial value.</param>
        public MeasurementEnabledAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            int tracesEnabledAttributeIdentifier,
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            bool value)
            : base(
                controllerModeAccess,
                updateBehavior,
                identifier,
                selectorStringBuilder,
                configureToRFmx,
                resultOnlyUsage,
                label,
                tag,
                grouping,
                stateChecker,
                value,
                true)
            {
            _tracesEnabledAttributeIdentifier = tracesEnabledAttributeIdentifier;
            MarkClean();
            }

        /// <inheritdoc />
        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            // The base write of the measurement-enabled value must come before enabling traces.
            base.Configure(driverOperations);

            var driverOperationsInternal = (IDriverOperationsInternal)driverOperations;

            var configureSelectorString = SelectorStringBuilder.GetSelectorString(driverOperationsInternal, SelectorStringUtility.ConfigureActions);

            // First configure measurementEnabled attribute, then tracesEnabled attribute.
            // This is so, that measurements can first be configured, before disabling sending their data to the device.
            if (CurrentValue)
                {
                // Only turns traces on; disabling the measurement leaves the traces setting
                // untouched.
                driverOperationsInternal.SetBooleanAttribute(configureSelectorString, _tracesEnabledAttributeIdentifier, true);
                }
            }
        }
    }
