using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// A selected path driver attribute.
    /// </summary>
    public class SelectedPathAttribute : EnumAttribute<string>
    {
        // The SelectedPath attribute needs a default value, so this dummy string is used when no path is selected.
        private const string DummyDefaultPathName = "NoPathSelected";

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedPathAttribute"/> class.
        /// </summary>
        /// <param name="identifier">Identifies the requested attribute by its label.</param>
        /// <param name="selectorStringBuilder">A selector string attribute builder, containing information for the configuration and retrieval of device attributes.</param>
        /// <param name="tag">The attribute tag - the label for the attribute.</param>
        /// <param name="pathLabel">This path label is rfmx specific value that refers to the port on the device the path is routed through internally.
        /// The format is @iq0eXX in this implementation, where XX is the signal path. This pathlabel is derived from the RfPort in RFmx API.</param>
        /// <param name="stateChecker">State checker instance to update the attribute state.</param>
        public SelectedPathAttribute(int identifier, ISelectorStringBuilder selectorStringBuilder, string tag, string pathLabel, IStateChecker stateChecker)
            : base(AttributeAccess.ReadWrite, UpdateBehavior.OnlyWhenChanged, identifier, selectorStringBuilder, true, false, pathLabel, tag, string.Empty,
                new CompositeStateChecker(stateChecker, new NonDefaultValueEnumStateChecker<string>(tag, DummyDefaultPathName), new FeatureToggleBasedAvailabilityStateChecker("InstrumentFramework.RFSigAn.FeatureToggle.RFmxSM2Features")),
                supportedEnumValuePairs: ConvertEnumStringPairsToInformationPairs(new Dictionary<string, string>() { { DummyDefaultPathName, DummyDefaultPathName } }),
                DummyDefaultPathName, true, true)
        {
        }

        /// <summary>
        /// Configures the device with the CurrentValue from this driver attribute.
        /// </summary>
        /// <param name="driverOperations">The driver operations.</param>
        /// <param name="channelParameter">The optional channel parameter.</param>
        public override void Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // Don't configure if there is nothing to configure.
            if (string.IsNullOrEmpty(CurrentValue) || CurrentValue == DummyDefaultPathName)
            {
                return;
            }

            base.Configure(driverOperations, channelParameter);
        }

        /// <inheritdoc/>
        public override void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            Query(driverOperations, true);
        }

        /// <inheritdoc/>
        public override void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
            Query(driverOperations, false);
        }

        /// <summary>
        /// Resets the current value to a default value acceptable by the enum pair values.
        /// </summary>
        public override void ResetValueToDefault()
        {
            var defaultPathDictionary = new Dictionary<string, string>{{ DummyDefaultPathName, DummyDefaultPathName }};

            // The choices are reset to the placeholder alone before the base reset, so the default
            // is always a supported value.
            UpdateSupportedEnumValuePairsAndValue(defaultPathDictionary, DummyDefaultPathName);
            base.ResetValueToDefault();
        }

        private void Query(InstrumentFramework.IDriverOperations driverOperations, bool isValidated)
        {
            if (!Available)
            {
                return;
            }

            string[] availablePaths = new string[0];
            ((IDriverOperationsInternal)driverOperations).GetAvailablePaths(ref availablePaths);

            // With no paths from the driver the previous choices and value are kept unchanged.
            if (availablePaths.Length == 0)
            {
                return;
            }

            try
            {
                string selectorString;
                string currentPath = string.Empty;
                if (isValidated)
                {
                    selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperations)driverOperations, SelectorStringUtility.QueryActions);
                    ((IDriverOperationsInternal)driverOperations).GetStringAttribute(selectorString, Identifier, out currentPath);
                }
                else
                {
                    selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperations)driverOperations, SelectorStringUtility.QueryDesiredActions);
                    ((IDriverOperationsInternal)driverOperations).GetDesiredStringAttribute(selectorString, Identifier, out currentPath);
                }

                // A current path the driver did not list is still added, so the value being set is
                // always among the choices.
                if (!availablePaths.Contains(currentPath))
                {
                    availablePaths = availablePaths.Append(currentPath).ToArray();
                }

                // Make sure the enum dictionary contains all available paths
                var pathDictionary = availablePaths.ToDictionary(availablePath => availablePath, availablePath => availablePath);

                // Duplicate entries in availablePaths would make ToDictionary throw, and that
                // exception goes through the monitor mode filter below.
                UpdateSupportedEnumValuePairsAndValue(pathDictionary, currentPath);
            }
            catch (Exception exception)
            {
                if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(exception).HasFlag(Debug.MonitorModeExceptionFlags.Dump))
                {
                    throw;
                }
            }
        }
    }
}
