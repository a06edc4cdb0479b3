using NationalInstruments.InstrumentFramework.RF;
using System.Collections.Generic;
using System.Linq;
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// SignalNameEnumAttribute uses the Signals property from the RFmxDriverOperations to initialize the enum values and labels.
    /// </summary>
    public class SignalNameEnumAttribute : InstrumentFramework.RFSigAn.EnumAttribute<string>, InstrumentFramework.RFSigAn.IDriverAttribute
    {
        /// <summary>
        /// Attribute tag for Signal_Names attribute
        /// </summary>
        public static string SignalNamesAttributeTag => "Signal_Names";
        /// <summary>
        /// Creates a new instance of the SignalNameEnumAttribute class.
        /// </summary>
        /// <param name="supportedEnumValuePairs">Initializes enum values and labels</param>
        /// <param name="value">Initial value for this attribute</param>
        public SignalNameEnumAttribute(
            IDictionary<string, IEnumValueInformation> supportedEnumValuePairs,
            string value) : base(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.QueryInMonitorMode,
                new HelpSource("RFSigAn." + SignalNamesAttributeTag),
                supportedEnumValuePairs,
                value,
                true)
        {
            // This attribute should have no label in the UI.
            Label = string.Empty;
            //Since there is no label, there are no blank lines in the grid.
            Tag = SignalNamesAttributeTag;
            // The constructor-set Label and Tag should not count as user changes.
            MarkClean();
        }

        /// <inheritdoc />
        public int Identifier { get; private set; }

        /// <inheritdoc />
        public string Tag { get; private set; }

        /// <inheritdoc />
        public string Grouping { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, int> SelectorString { get; private set; }

        /// <inheritdoc />
        public bool ConfigureToRFmx { get; private set; }

        /// <inheritdoc />
        public string SerializationKey => throw new NotSupportedException();

        /// <inheritdoc />
        public bool IsAuthored => false;

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        private IStateChecker StateChecker { get; set; }

        /// <inheritdoc />
        public void Configure(
            InstrumentFramework.IDriverOperations driverOperations,
            IChannelParameters? channelParameters)
        {
            // RFmx does not have a channel selector for the driver tags that use signals
            // So we no-select that channel from the driver session that we are configuring
            ((IDriverOperationsInternal)driverOperations).ChangeSignalConfigurationName(CurrentValue);
        }

        /// <inheritdoc />
        public void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters? channelParameter = null)
        {
            if (!Available)
            {
                return;
            }

            var driverOperationsInternal = (IDriverOperationsInternal)driverOperations;

            IEnumerable<string> signalNames = driverOperationsInternal.GetAllSignalConfigurationNamesForActiveMode();

            // Every name starting with "default@" collapses to "", so duplicates are removed
            // before the dictionary is built.
            signalNames = signalNames.Select(signalName => GetSignalDisplayName(signalName)).Distinct();

            string activeSignalName = driverOperationsInternal.GetActiveSignalName();

            activeSignalName = GetSignalDisplayName(activeSignalName);

            // The active name must be mapped the same way so it matches a key in the new choices.
            UpdateSupportedEnumValuePairsAndValue(signalNames.ToDictionary(signalName => signalName, signalName => signalName), activeSignalName);
        }

        /// <inheritdoc />
        public virtual void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
            Query(driverOperations);
        }

        /// <inheritdoc />
        public void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
        }

        /// <inheritdoc />
        public void CheckState(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            bool applicable = false;
            bool configurable = false;

            // Shown only when there is a real choice: several signals, or one that is not the
            // default.
            if (SupportedEnumValueInformationPairs.Count > 1)
            {
                applicable = true;
                configurable = true;
            }
            else if (SupportedEnumValueInformationPairs.Count == 1 && CurrentValue != "")
            {
                applicable = true;
                configurable = true;
            }
            this.UpdateState(applicable, configurable);
        }

        /// <inheritdoc />
        public void ResetAttribute()
        {
            throw new System.NotSupportedException();
        }

        /// <inheritdoc />
        public void CheckForConfigure(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        /// <inheritdoc />
        public IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return new List<InstrumentFramework.RFSigAn.IDriverAttribute> { this };
        }

        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new System.NotSupportedException();
        }

        private string GetSignalDisplayName(string signalName)
        {
            // Ordinal, case-sensitive prefix test.
            if (signalName.StartsWith("default@", StringComparison.Ordinal))
            {
                return "";
            }
            return signalName;
        }
    }
}
