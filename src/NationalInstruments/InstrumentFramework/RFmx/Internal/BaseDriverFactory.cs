/*
 * Base driver factory for an RFmx instrument that collects imported mode factories and answers
 * mode queries for that instrument. Initialize copies the mode factories whose driver requirements
 * are met, and which may run on the target server, into ModeFactoriesWithRequiredRuntimes.
 * AvailableModes and the lookup methods read only that list, so they find nothing until Initialize
 * has run. CheckDriverRequirements instead scans every imported mode factory. It stops at the
 * first one that supports this instrument and whose requirements are met.
 */
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal;
using NationalInstruments.RFmx.InstrMX;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DevicePresence = NationalInstruments.InstrumentFramework.DevicePresence;

namespace NationalInstruments.InstrumentFramework.RFmx.Internal
{
    internal abstract class BaseDriverFactory : NationalInstruments.InstrumentFramework.BaseDriverFactory, IModeFactories, NationalInstruments.InstrumentFramework.RFSigAn.IDriverFactory, IDriverFactory
    {
        protected const bool SupportsOfflineDevices = true;   // Performance optimization for generically meeting requirements in offline mode.
        protected const string MinimumDriverVersionForReleasedFeatures = "23.8";
        protected const string MinimumDriverVersionForRFmx240Features = "24.0";

        /// <summary>
        /// Matched against each mode factory's SupportedInstruments metadata and against a device's
        /// SupportedSoftFrontPanels.
        /// </summary>
        protected abstract string InstrumentName { get; }

        [Import]
        public ICompositionHost Host { get; set; }

        [ImportMany]
        public IEnumerable<Lazy<IModeFactory, IModeFactoryInformation>> ModeFactories { get; set; }

        /// <summary>
        /// Starts empty and is filled only by Initialize, which skips factories already in the
        /// list.
        /// </summary>
        public List<Lazy<IModeFactory, IModeFactoryInformation>> ModeFactoriesWithRequiredRuntimes { get; set; } = new List<Lazy<IModeFactory, IModeFactoryInformation>>();

        public IEnumerable<string> AvailableModes
        {
            get
            {
                // For example, two factories for this instrument with weights 2 and 1 give the
                // weight-1 mode name first.
                return ModeFactoriesWithRequiredRuntimes                                           // Check that all ModeFactories have their run time layers loaded
                    .Where(factory => factory.Metadata.SupportedInstruments.Contains(InstrumentName))   // Filter on instruments supported
                    .OrderBy(factory => factory.Metadata.Weight)                                        // Sort the list based on SFP weight
                    .Select(factory => factory.Metadata.ModeName)                                       // Extract the mode names
                    .Distinct()                                                                         // Filter duplicates
                    .ToArray();
            }
        }

        /// <summary>
        /// Returns "24.0" when the RFmx 24.0 feature toggle is on, otherwise "23.8".
        /// </summary>
        public static string MinimumDriverVersion
        {
            get
            {
                if (IFRFSigAnFeatureToggles.AreRFmx240FeaturesEnabled)
                {
                    return MinimumDriverVersionForRFmx240Features;
                }
                else
                {
                    return MinimumDriverVersionForReleasedFeatures;
                }
            }
        }

        public override IExceptionTranslator CreateDriverExceptionTranslator()
        {
            return new DriverExceptionTranslator();
        }

		/// <summary>
		/// Checks requirements through each mode factory's own package name, minimum version and
		/// registry locations, querying the given server.
		/// </summary>
		public override void CheckDriverRequirements(
            ICompositionHost host, 
            string driverName, 
            string packageName, 
            string minimumVersion, 
            IEnumerable<string> registryLocationsForVersion,
            GrpcDeviceServerIdentifier server)
        {
            foreach (var modeFactory in ModeFactories)   // Check all mode factories
            {
                if (modeFactory.Metadata.SupportedInstruments.Contains(InstrumentName)
                    && AreDriverRequirementsMet(
                        host, 
                        server, 
                        modeFactory.Metadata.PackageName, 
                        modeFactory.Metadata.MinimumVersion, 
                        modeFactory.Metadata.RegistryLocations))
                {
                    // One factory that supports this instrument and meets its requirements is
                    // enough for the whole driver to pass.
                    return;
                }
            }

            // The reported version is that of the first imported factory, whichever instrument it
            // supports.
            throw new MinimumDriverVersionException(Constants.DriverName, GetMinimumSupportedVersion(), server);
        }


        /// <summary>
        /// First throws InvalidOperationException when no factory has this exact mode name, which
        /// includes any call before Initialize.
        /// </summary>
        public IModeFactory GetModeFactory(string currentMode)
        {
            return ModeFactoriesWithRequiredRuntimes
                .First(factory => factory.Metadata.ModeName.Equals(currentMode)).Value;
        }

        public IEnumerable<string> GetAvailableModes() => AvailableModes;

        /// <summary>
        /// Falls back to the enum value's name when no available factory has that ID.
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
        /// Returns the enum's default (zero) value for a mode name with no available factory.
        /// </summary>
        public RFmxInstrMXPersonalities GetModeFactoryID(string modeName)
        {
            if (!ModeFactoriesWithRequiredRuntimes.Any(factory => factory.Metadata.ModeName.Equals(modeName)))
            {
                return default(RFmxInstrMXPersonalities);
            }
            return ModeFactoriesWithRequiredRuntimes.First(factory => factory.Metadata.ModeName.Equals(modeName)).Metadata.ModeID;
        }

        /// <summary>
        /// Falls back to the given mode name when no available factory matches it.
        /// </summary>
        public string GetModeFactoryDisplayName(string modeName)
        {
            var modeFactory = ModeFactoriesWithRequiredRuntimes.FirstOrDefault(factory => factory.Metadata.ModeName.Equals(modeName));
            return modeFactory == null ? modeName : modeFactory.Metadata.ModeDisplayName;
        }

        /// <summary>
        /// Falls back to the given mode name when no available factory matches it.
        /// </summary>
        public string GetModeFactoryShortDisplayName(string modeName)
        {
            var modeFactory = ModeFactoriesWithRequiredRuntimes.FirstOrDefault(factory => factory.Metadata.ModeName.Equals(modeName));
            return modeFactory == null ? modeName : modeFactory.Metadata.ModeShortDisplayName;
        }

        /// <summary>
        /// Must run before the mode lookups. A second call adds only factories that are not yet in
        /// the list.
        /// </summary>
        public void Initialize(GrpcDeviceServerIdentifier server)
        {
            InitializeModeFactoriesWithRequiredRuntimes(server);
        }

        /// <summary>
        /// Returns null for offline devices and for devices on a remote server, so callers must
        /// handle a null accessor.
        /// </summary>
        protected ISystemAPIAccessor CreateSystemAPIAccessor(IDeviceCreationInformation deviceCreationInformation)
        {
            ISystemAPIAccessor systemAPIAccessor = null;
            if (deviceCreationInformation.DevicePresence == DevicePresence.Online && deviceCreationInformation.Server.IsRemote == false)
            {
                systemAPIAccessor = new SystemAPIAccessor(deviceCreationInformation.DeviceName);
            }
            return systemAPIAccessor;
        }

        //The soft front panel defines which instruments this driver factory can create
        //thus before attempting to create an instrument we should validate the request
        protected void ValidateDeviceSupport(IDeviceCreationInformation deviceCreationInformation)
        {
            // Offline devices are not checked, so any offline request passes.
            if (deviceCreationInformation.DevicePresence == DevicePresence.Online)
            {
                var sftp = deviceCreationInformation.SupportedSoftFrontPanels;
                if (!sftp.Contains(InstrumentName))
                {
                    throw new ArgumentException("Device doesn't support this SFP.");
                }
            }
        }

        /// <summary>
        /// A factory is kept when its requirement check passes or that check is disabled by toggle.
        /// It must also be allowed on the server: the server is local, a toggle shows unsupported
        /// remote protocols, or the factory supports remote devices.
        /// </summary>
        private void InitializeModeFactoriesWithRequiredRuntimes(GrpcDeviceServerIdentifier server)
        {
            foreach (var modeFactory in ModeFactories)
            {
                if (IFConvertersFeatureToggles.IsDisableDriverVersionChecksEnabled ||
                    AreDriverRequirementsMet(Host, server, modeFactory.Metadata.PackageName, modeFactory.Metadata.MinimumVersion, modeFactory.Metadata.RegistryLocations))
                {
                    if (!server.IsRemote 
                        || IFConvertersFeatureToggles.IsShowUnsupportedRemoteRFProtocolsEnabled 
                        || modeFactory.Metadata.SupportsRemoteDevices)
                    {
                        if (!ModeFactoriesWithRequiredRuntimes.Contains(modeFactory))
                        {
                            ModeFactoriesWithRequiredRuntimes.Add(modeFactory);
                        }
                    }
                }
            }
        }

        private string GetMinimumSupportedVersion()
        {
            // Returns an empty string when no mode factories were imported.
            var versionRequirement = ModeFactories.FirstOrDefault();
            return versionRequirement == null ? string.Empty : versionRequirement.Metadata.MinimumVersion;
        }
    }
}
