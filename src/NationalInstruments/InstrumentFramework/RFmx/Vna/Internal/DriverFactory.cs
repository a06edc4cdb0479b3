/*
 * Plugs the VNA instrument into the RFmx driver framework through a factory that is exported for
 * discovery only when the VNA feature toggle is on. It reuses the RFSigAn driver utility, reports
 * a simulated device for demo mode, and builds driver operations and device capabilities. Those
 * capabilities draw their instrument attributes from the VNA InstrFactory.
 */
using System;
using System.ComponentModel.Composition;
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Discovery;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.InstrumentFramework.RFmx;
using NationalInstruments.InstrumentFramework.RFmx.Internal;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal;

namespace NationalInstruments.InstrumentFramework.RFmx.Vna.Internal
{
    internal static class Constants
    {
        /// <summary>
        /// The simulated device name is the localized simulated prefix followed by VNA.
        /// </summary>
        public static string DeviceNameForDemoMode { get; } = Strings.Simulated + "VNA";
        public const ulong DefaultProductIdForDemoMode = 31432;
    }

    [ExportDriverFactory("NationalInstruments.InstrumentFramework.Vna", "RFmx", true)]
    [PartMetadata("RequiredFeatureToggle", "InstrumentFramework.Vna.FeatureToggle.VnaInstrument")]
    internal sealed class DriverFactory : RFmx.Internal.BaseDriverFactory
    {
        private readonly Lazy<IDriverUtility> _driverUtilityLazy;

        /// <summary>
        /// The Lazy defers building the utility until DriverUtility is first read, so Host is read
        /// at that point rather than during construction. Every later read returns that same
        /// instance.
        /// </summary>
        public DriverFactory()
        {
            // using the RFmx/RFSigAn version, since we don't wish to redefine a DriverUtility for VNA
            _driverUtilityLazy = new Lazy<IDriverUtility>(() => new RFmx.RFSigAn.Internal.DriverUtility("NationalInstruments.InstrumentFramework.Vna", Host));
        }

        protected override string InstrumentName { get; } = "NationalInstruments.InstrumentFramework.Vna";

        public override IDriverUtility DriverUtility
        {
            get { return _driverUtilityLazy.Value; }
        }

        /// <summary>
        /// Always reports demo-mode support. The product id comes from the stored preference for
        /// this factory type, with the constant passed in as the default.
        /// </summary>
        public override bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId)
        {
            productId = GetProductIdentifierPreferenceForDemoMode(typeof(DriverFactory), Constants.DefaultProductIdForDemoMode);
            deviceName = Constants.DeviceNameForDemoMode;

            return true;
        }

        public override IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHighPrioritySessions)
        {
            return new DriverOperations(this, deviceManager, notificationCollection, DriverUtility as ISessionOperations, Host);
        }

        /// <summary>
        /// Device support is validated before the system API accessor is created. Each call gets a
        /// new InstrFactory, which supplies the VNA instrument attributes.
        /// </summary>
        protected override IDeviceCapabilities CreateDeviceCapabilities(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation)
        {
            ValidateDeviceSupport(deviceCreationInformation);
            ISystemAPIAccessor systemApiAccessor = CreateSystemAPIAccessor(deviceCreationInformation);
            return new DeviceCapabilities(deviceManager, systemApiAccessor, deviceCreationInformation, this, new InstrFactory(), Host);
        }
    }
}
