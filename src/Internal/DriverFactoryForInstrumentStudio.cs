/*
 * Creates the RFSigAn driver objects for the host, which discovers this factory through its
 * composition export and a feature-toggle part metadata. It reports remote-device support,
 * supplies fixed demo-mode device details, builds driver operations around its shared
 * DriverUtility, and builds device capabilities from a system API accessor made for each device.
 */
using System.ComponentModel.Composition;
using NationalInstruments.InstrumentFramework.RFmx.Internal;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Specifies the factory to use to create engine instances.
    /// </summary>
    [ExportDriverFactory(Constants.RFSigAnInstrumentName, "RFmx", true)]
    [PartMetadata("RequiredFeatureToggle", "TaskPanels.EnableRFSigAnInInstrumentStudio")]
    internal sealed class DriverFactoryForInstrumentStudio : BaseDriverFactory
    {
        public override bool SupportsRemoteDevices { get { return true; } }

        protected override string InstrumentName { get; } = Constants.RFSigAnInstrumentName;

        public override IDriverUtility DriverUtility { get; } = new DriverUtility(Constants.RFSigAnInstrumentName);

        public override bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId)
        {
            // The product-identifier preference is looked up through the DriverFactory type, not
            // this class.
            productId = GetProductIdentifierPreferenceForDemoMode(typeof(DriverFactory), 31121ul);
            deviceName = Constants.DeviceNameForDemoMode;
            // Demo-mode information is always reported as available.
            return true;
        }

        /// <inheritdoc/>
        public override IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHighPrioritySessions)
        {
            // The `as` cast passes null if DriverUtility does not implement ISessionOperations.
            return new DriverOperations(this, deviceManager, notificationCollection, DriverUtility as ISessionOperations);
        }

        protected override IDeviceCapabilities CreateDeviceCapabilities(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation)
        {
            var systemApi = CreateSystemAPIAccessor(deviceCreationInformation);
            // Each capabilities object gets its own new InstrFactory.
            return new DeviceCapabilities(deviceManager, systemApi, deviceCreationInformation, this, new InstrFactory());
        }
    }
}
