/*
 * Provides two composition-exported RFmx driver factories that differ in offline devices and demo
 * mode. Composition sets Host and imports every mode factory with its metadata into ModeFactories.
 * Initialize then copies into ModeFactoriesWithRequiredRuntimes only those factories whose runtime
 * package meets its minimum version. Every mode lookup reads only that filtered list, so
 * Initialize has to run after composition and before any lookup. CheckDriverRequirements applies
 * the same installed-runtime test on its own and throws when no factory passes.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using NationalInstruments.InstrumentFramework;
    using NationalInstruments.Composition;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFmx;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.RFmx.InstrMX;
    
    /// <summary>
    /// Exported with a last export argument of false; the sibling class below is exported with
    /// true, and the two differ only in demo mode and in how offline devices get capabilities.
    /// </summary>
    [PartMetadata("ExportIdentifier", "{3170249E-B18B-4F31-9809-46A18E56C8F0}")]
    [ExportDriverFactory("NationalInstruments.InstrumentFramework.RFSigAn", "RFmx", false)]
    public sealed class DriverFactory : NationalInstruments.InstrumentFramework.RFmx.RFSigAn.BaseDriverFactory, NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactories, NationalInstruments.InstrumentFramework.RFSigAn.IDriverFactory, IDriverFactory
    {
        /// <summary>
        /// Matches CreateDeviceCapabilities below, which builds a system API accessor for every
        /// device regardless of its presence.
        /// </summary>
        private const bool SupportsOfflineDevices = false;
        
        [Import()]
        public NationalInstruments.Composition.ICompositionHost Host { get; set; }
        
        /// <summary>
        /// Holds every mode factory found by composition, installed or not. Lazy defers creating a
        /// factory until Value is read, while Metadata can be read without creating it.
        /// </summary>
        [ImportMany()]
        public IEnumerable<Lazy<NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactory, NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactoryInformation>> ModeFactories { get; set; }
        
        /// <summary>
        /// Holds the subset of ModeFactories whose runtime passed the installed-version check. Only
        /// Initialize fills it, so it is empty until that call, and every lookup below reads only
        /// this list.
        /// </summary>
        public List<Lazy<NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactory, NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactoryInformation>> ModeFactoriesWithRequiredRuntimes { get; set; } = new List<Lazy<NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactory, NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactoryInformation>>();
        
        public IEnumerable<string> AvailableModes
        {
            get
            {
                // Distinct folds names repeated across factories, so two factories both named X
                // give one X. ToArray takes a snapshot, so later additions to the list do not
                // change an array already returned.
                return ModeFactoriesWithRequiredRuntimes.Select(factory => factory.Metadata.ModeName).Distinct().ToArray();
            }
        }
        
        public override NationalInstruments.InstrumentFramework.IDriverOperations CreateDriverOperations(NationalInstruments.InstrumentFramework.IDeviceManager deviceManager, NationalInstruments.InstrumentFramework.IInstrumentNotificationCollection notificationCollection, bool shouldCreateHighPrioritySessions)
        {
            // The as cast hands over DriverUtility as ISessionOperations, and passes null if the
            // utility does not implement that interface.
            return new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.DriverOperations(this, deviceManager, notificationCollection, DriverUtility as NationalInstruments.InstrumentFramework.ISessionOperations);
        }
        
        public override NationalInstruments.InstrumentFramework.IExceptionTranslator CreateDriverExceptionTranslator()
        {
            return new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.DriverExceptionTranslator();
        }
        
        public override IDriverUtility DriverUtility { get; } = new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.DriverUtility();

        /// <summary>
        /// Ignores driverName, packageName, minimumVersion and the registry locations, and tests
        /// each mode factory's own metadata against the passed host instead. With factories A (not
        /// installed) and B (installed), it returns at B. With none installed, or none imported,
        /// the loop ends and it throws.
        /// </summary>
        public override void CheckDriverRequirements(ICompositionHost host, string driverName, string packageName, string minimumVersion, IEnumerable<string> registryLocationsForVersion)
        {
            foreach (var factory in ModeFactories)
            {
                var currentMinimumSupportedDriverVersion = factory.Metadata.MinimumVersion;
                var isRuntimeInstalled = PackageManagerHelper.IsMinimumDriverInstalled(host, factory.Metadata.ModeName,factory.Metadata.PackageName , currentMinimumSupportedDriverVersion, factory.Metadata.RegistryLocations);
                if (isRuntimeInstalled)
                {
                    return;
                }
            }
            // Reports the minimum version of the first imported factory, whichever factory was
            // closest to being installed.
            throw new MinimumDriverVersionException("RFmx", GetMinimumSupportedVersion());
        }

        /// <summary>
        /// First throws InvalidOperationException when no usable factory has this exact name,
        /// including any call made before Initialize. Reading Value creates the factory the first
        /// time.
        /// </summary>
        public IModeFactory GetModeFactory(string currentMode) => ModeFactoriesWithRequiredRuntimes.First(factory => factory.Metadata.ModeName.Equals(currentMode)).Value;

        public IEnumerable<string> GetAvailableModes() => AvailableModes;

        /// <summary>
        /// Falls back to the enum's ToString when no usable factory has this ID; when several
        /// match, the first in list order wins.
        /// </summary>
        public string GetModeFactoryName(RFmxInstrMXPersonalities modeID)
        {
            if (!ModeFactoriesWithRequiredRuntimes.Any(factory => factory.Metadata.ModeID.Equals(modeID)))
            {
                return modeID.ToString();
            }
            return ModeFactoriesWithRequiredRuntimes.First(factory => factory.Metadata.ModeID.Equals(modeID)).Metadata.ModeName;
        }

        /// <summary>
        /// Returns the enum's zero value for names that have no usable factory; Equals makes the
        /// match case-sensitive.
        /// </summary>
        public RFmxInstrMXPersonalities GetModeFactoryID(string modeName)
        {
            if (!ModeFactoriesWithRequiredRuntimes.Any(factory => factory.Metadata.ModeName.Equals(modeName)))
            {
                return 0;
            }
            return ModeFactoriesWithRequiredRuntimes.First(factory => factory.Metadata.ModeName.Equals(modeName)).Metadata.ModeID;
        }

        public string GetModeFactoryDisplayName(string modeName)
        {
            // FirstOrDefault yields null when no Lazy matches, and the method then returns the
            // input name unchanged as its display name.
            var factory = ModeFactoriesWithRequiredRuntimes.FirstOrDefault(modeFactory => modeFactory.Metadata.ModeName.Equals(modeName));
            if (factory == null)
            {
                return modeName;
            }
            return factory.Metadata.ModeDisplayName;
        }

        public string GetModeFactoryShortDisplayName(string modeName)
        {
            // Uses the same fallback to the input name as GetModeFactoryDisplayName.
            var factory = ModeFactoriesWithRequiredRuntimes.FirstOrDefault(modeFactory => modeFactory.Metadata.ModeName.Equals(modeName));
            if (factory == null)
            {
                return modeName;
            }
            return factory.Metadata.ModeShortDisplayName;
        }

        /// <summary>
        /// Appends to the list without clearing it, so a second call adds the installed factories
        /// again. AvailableModes hides the repeats through Distinct, but lookups still return the
        /// first match.
        /// </summary>
        public void Initialize() => InitializeModeFactoriesWithRequiredRuntimes();
        
        protected override NationalInstruments.InstrumentFramework.IDeviceCapabilities CreateDeviceCapabilities(NationalInstruments.InstrumentFramework.IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation)
        {
            // The accessor is built from the device name for every device, unlike the
            // InstrumentStudio factory, which builds it only for online devices.
            var systemApiAccessor = new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.SystemAPIAccessor(deviceCreationInformation.DeviceName);
            return new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.DeviceCapabilities(deviceManager, systemApiAccessor, deviceCreationInformation, this);
        }

        private void InitializeModeFactoriesWithRequiredRuntimes()
        {
            foreach (var factory in ModeFactories)
            {
                // Uses the imported Host property, whereas CheckDriverRequirements uses the host
                // passed in to it.
                var isRuntimeInstalled = PackageManagerHelper.IsMinimumDriverInstalled(Host, factory.Metadata.ModeName, factory.Metadata.PackageName, factory.Metadata.MinimumVersion, factory.Metadata.RegistryLocations);
                if (isRuntimeInstalled)
                {
                    ModeFactoriesWithRequiredRuntimes.Add(factory);
                }
            }
        }

        private string GetMinimumSupportedVersion()
        {
            // Returns an empty string when nothing was imported, so the exception still gets a
            // version text.
            var factory = ModeFactories.FirstOrDefault();
            return factory == null ? string.Empty : factory.Metadata.MinimumVersion;
        }
    }
    
    /// <summary>
    /// DriverFactory class for InstrumentStudio
    /// </summary>
    [PartMetadata("RequiredFeatureToggle", "TaskPanels.EnableRFSigAnInInstrumentStudio")]
    [ExportDriverFactory("NationalInstruments.InstrumentFramework.RFSigAn", "RFmx", true)]
    public sealed class DriverFactoryForInstrumentStudio : NationalInstruments.InstrumentFramework.RFmx.RFSigAn.BaseDriverFactory, NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactories, NationalInstruments.InstrumentFramework.RFSigAn.IDriverFactory, IDriverFactory
    {
        /// <summary>
        /// Matches CreateDeviceCapabilities below, which handles devices that are not online by
        /// passing no system API accessor.
        /// </summary>
        private const bool SupportsOfflineDevices = true;
        
        [Import()]
        public NationalInstruments.Composition.ICompositionHost Host { get; set; }
        
        [ImportMany()]
        public IEnumerable<Lazy<NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactory, NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactoryInformation>> ModeFactories { get; set; }
        
        public List<Lazy<NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactory, NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactoryInformation>> ModeFactoriesWithRequiredRuntimes { get; set; } = new List<Lazy<NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactory, NationalInstruments.InstrumentFramework.RFmx.Mode.IModeFactoryInformation>>();
        
        /// <summary>
        /// Follows the same Distinct and snapshot rules as in DriverFactory.
        /// </summary>
        public IEnumerable<string> AvailableModes
        {
            get
            {
                return ModeFactoriesWithRequiredRuntimes.Select(factory => factory.Metadata.ModeName).Distinct().ToArray();
            }
        }
        public override NationalInstruments.InstrumentFramework.IDriverOperations CreateDriverOperations(NationalInstruments.InstrumentFramework.IDeviceManager deviceManager, NationalInstruments.InstrumentFramework.IInstrumentNotificationCollection notificationCollection, bool shouldCreateHighPrioritySessions)
        {
            return new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.DriverOperations(this, deviceManager, notificationCollection, DriverUtility as NationalInstruments.InstrumentFramework.ISessionOperations);
        }
        
        public override NationalInstruments.InstrumentFramework.IExceptionTranslator CreateDriverExceptionTranslator()
        {
            return new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.DriverExceptionTranslator();
        }
        
        public override IDriverUtility DriverUtility { get; } = new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.DriverUtility();

        /// <summary>
        /// Always reports a demo device. The product ID comes from
        /// GetProductIdentifierPreferenceForDemoMode, called with typeof(DriverFactory) rather than
        /// this class's type and with 31121ul. The name is the shared demo-mode constant.
        /// </summary>
        public override bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId)
        {
            productId = GetProductIdentifierPreferenceForDemoMode(typeof(DriverFactory), 31121ul);
            deviceName = Constants.DeviceNameForDemoMode;
            return true;
        }

        /// <summary>
        /// Follows the same rule as DriverFactory: it returns at the first mode factory whose
        /// runtime is installed on the passed host, and otherwise throws with the first factory's
        /// minimum version.
        /// </summary>
        public override void CheckDriverRequirements(ICompositionHost host, string driverName, string packageName, string minimumVersion, IEnumerable<string> registryLocationsForVersion)
        {
                foreach (var factory in ModeFactories)
                {
                    var currentMinimumSupportedDriverVersion = factory.Metadata.MinimumVersion;
                    var isRuntimeInstalled = PackageManagerHelper.IsMinimumDriverInstalled(host, factory.Metadata.ModeName, factory.Metadata.PackageName, currentMinimumSupportedDriverVersion, factory.Metadata.RegistryLocations);
                    if (isRuntimeInstalled)
                    {
                        return;
                    }
                }
                throw new MinimumDriverVersionException("RFmx", GetMinimumSupportedVersion());
        }

        /// <summary>
        /// Throws when no usable factory has this name, so callers should first pick a name from
        /// GetAvailableModes.
        /// </summary>
        public IModeFactory GetModeFactory(string currentMode) => ModeFactoriesWithRequiredRuntimes.First(factory => factory.Metadata.ModeName.Equals(currentMode)).Value;

        public IEnumerable<string> GetAvailableModes() => AvailableModes;

        /// <summary>
        /// Unknown IDs fall back to the enum's ToString, and the first match wins.
        /// </summary>
        public string GetModeFactoryName(RFmxInstrMXPersonalities modeID)
        {
            if (!ModeFactoriesWithRequiredRuntimes.Any(factory => factory.Metadata.ModeID.Equals(modeID)))
            {
                return modeID.ToString();
            }
            return ModeFactoriesWithRequiredRuntimes.First(factory => factory.Metadata.ModeID.Equals(modeID)).Metadata.ModeName;
        }

        /// <summary>
        /// Unknown names map to the enum's zero value.
        /// </summary>
        public RFmxInstrMXPersonalities GetModeFactoryID(string modeName)
        {
            if (!ModeFactoriesWithRequiredRuntimes.Any(factory => factory.Metadata.ModeName.Equals(modeName)))
            {
                return 0;
            }
            return ModeFactoriesWithRequiredRuntimes.First(factory => factory.Metadata.ModeName.Equals(modeName)).Metadata.ModeID;
        }

        public string GetModeFactoryDisplayName(string modeName)
        {
            // A missing factory makes the method return the input name unchanged.
            var factory = ModeFactoriesWithRequiredRuntimes.FirstOrDefault(modeFactory => modeFactory.Metadata.ModeName.Equals(modeName));
            if (factory == null)
            {
                return modeName;
            }
            return factory.Metadata.ModeDisplayName;
        }

        public string GetModeFactoryShortDisplayName(string modeName)
        {
            // Uses the same input-name fallback for the short display name.
            var factory = ModeFactoriesWithRequiredRuntimes.FirstOrDefault(modeFactory => modeFactory.Metadata.ModeName.Equals(modeName));
            if (factory == null)
            {
                return modeName;
            }
            return factory.Metadata.ModeShortDisplayName;
        }

        /// <summary>
        /// Must run once after composition sets Host and ModeFactories; repeated calls append the
        /// installed factories again.
        /// </summary>
        public void Initialize() => InitializeModeFactoriesWithRequiredRuntimes();

        protected override NationalInstruments.InstrumentFramework.IDeviceCapabilities CreateDeviceCapabilities(NationalInstruments.InstrumentFramework.IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation)
        {
            // Stays null unless the device is Online, so DeviceCapabilities receives null for
            // every other presence, such as an offline device.
            ISystemAPIAccessor systemApiAccessor = null;
            if (deviceCreationInformation.DevicePresence == DevicePresence.Online)
            {
                systemApiAccessor = new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.SystemAPIAccessor(deviceCreationInformation.DeviceName);
            }
            return new NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal.DeviceCapabilities(deviceManager, systemApiAccessor, deviceCreationInformation, this);
        }

        private void InitializeModeFactoriesWithRequiredRuntimes()
        {
            foreach (var factory in ModeFactories)
            {
                // Uses the imported Host property rather than a passed host, so Host must already
                // be set when Initialize is called.
                var isRuntimeInstalled = PackageManagerHelper.IsMinimumDriverInstalled(Host, factory.Metadata.ModeName, factory.Metadata.PackageName, factory.Metadata.MinimumVersion, factory.Metadata.RegistryLocations);
                if (isRuntimeInstalled)
                {
                    ModeFactoriesWithRequiredRuntimes.Add(factory);
                }
            }
        }

        private string GetMinimumSupportedVersion()
        {
            var factory = ModeFactories.FirstOrDefault();
            // Returns an empty string when no mode factories were imported.
            return factory == null ? string.Empty : factory.Metadata.MinimumVersion;
        }
    }
}
