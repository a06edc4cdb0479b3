/*
 * Describes one RFSigAn device to the framework: identity, chassis placement, static capability
 * tables, simulation settings and debug-session control. The constructor takes identity from the
 * system API for a local physical device and from creation information otherwise. It then looks up
 * static capabilities by product identifier and associated model names, and most capability
 * properties forward to that lookup. The device exposes one source, and each debug-session call
 * goes through a newly built accessor chosen by whether the server is remote.
 */
using NationalInstruments.ExtensibleSignalAnalyzerSwitch;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;
using NationalInstruments.InstrumentFramework.RF.Calibration;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class DeviceCapabilities : InstrumentFramework.RFSigAn.IDeviceCapabilities, IRemoteDebugAttributeAccessor
    {
        private readonly IInstrFactory _instrFactory;
        private readonly IModeFactories _modeFactories;
        private readonly StaticCapabilitiesFactory _staticCapabilitiesFactory;
        private readonly IRFmxStaticCapabilities _staticCapabilities;
        private readonly Guid _currentDeviceGuid;
        private readonly ISourceCapabilities _sourceCapabilities;
        private readonly IGrpcDeviceServerManager _grpcDeviceServerManager;

        public DeviceCapabilities(IDeviceManager deviceManager, ISystemAPIAccessor systemAPIAccessor, IDeviceCreationInformation deviceCreationInformation, IModeFactories modeFactories, IInstrFactory instrFactory, Composition.ICompositionHost host)
        {
            _currentDeviceGuid = systemAPIAccessor?.DeviceGuid ?? Guid.Empty;
            ProductCategory = 0;
            DeviceName = deviceCreationInformation.DeviceName;

            // Without a system API accessor, the pin-map matching name falls back to the device
            // name.
            DeviceForPinMapMatching = systemAPIAccessor?.DeviceForPinMapMatching ?? deviceCreationInformation.DeviceName;
            // Built once from the device name at construction.
            _sourceCapabilities = new SourceCapabilities(this.DeviceName);

            _modeFactories = modeFactories;
            // Created before SetDeviceAttributes, because the creation-information path uses the
            // factory to look up the product name.
            _staticCapabilitiesFactory = new StaticCapabilitiesFactory();

            // Must run before the capability lookup below, which reads the ProductIdentifier that
            // this call sets.
            SetDeviceAttributes(systemAPIAccessor, deviceCreationInformation);

            // Without a system API accessor the default info is used, and the lookup receives an
            // empty model-name list.
            var deviceInfo = systemAPIAccessor?.DeviceInfo ?? CreateDefaultDeviceInfo(deviceCreationInformation);

            _staticCapabilities = _staticCapabilitiesFactory.GetCapabilities(ProductIdentifier, deviceInfo.AssociatedModelNames);
            Server = deviceCreationInformation.Server;
            _instrFactory = instrFactory;
            _grpcDeviceServerManager = host.GetSharedExportedValue<IGrpcDeviceServerManager>();
        }

        public string DeviceName { get; private set; }

        public string DeviceForPinMapMatching { get; private set; }

        public string SerialNumber { get; private set; }

        public string ProductName { get; private set; }

        public ulong ProductIdentifier { get; private set; }

        public ulong ProductCategory { get; private set; }

        public BusType BusType { get; private set; }

        public string ChassisOrParentName { get; private set; }

        public ulong ChassisNumber { get; private set; }

        public ulong ChassisOrParentSlot { get; private set; }

        /// <summary>
        /// Builds a new one-element list on each read, holding the single source from the source
        /// capabilities.
        /// </summary>
        public IEnumerable<string> Sources => new List<string> { _sourceCapabilities.Source };

        public ulong DeviceSlot => 0;

        public DeviceType DeviceType => DeviceType.IviResource;

        public bool IsDeviceSupported => true;

        /// <summary>
        /// With one source this returns that source; a null source becomes the empty string.
        /// </summary>
        public string DefaultSource => Sources.FirstOrDefault() ?? string.Empty;

        public bool DebugControlSupported
        {
            get { return true; }
        }

        public bool MonitorModeSupported
        {
            get { return false; }
        }

        public bool DeembeddingSupported
        {
            get { return _staticCapabilities.AmplitudeCapabilities.DeembeddingSupported; }
        }

        public IFrequencyCapabilities FrequencyCapabilities
        {
            get { return _staticCapabilities.FrequencyCapabilities; }
        }

        public IAmplitudeCapabilities AmplitudeCapabilities
        {
            get { return _staticCapabilities.AmplitudeCapabilities; }
        }

        public IBandwidthCapabilities BandwidthCapabilities
        {
            get { return _staticCapabilities.BandwidthCapabilities; }
        }

        public ISystemCapabilities SystemCapabilities
        {
            get { return _staticCapabilities.SystemCapabilities; }
        }

        public ISelfCalCapabilities SelfCalCapabilities
        {
            get { return _staticCapabilities.SelfCalCapabilities; }
        }

        public IMultiPointNoiseCalibrationCapabilities MultiPointNoiseCalibrationCapabilities
        {
            get { return _staticCapabilities.MultiPointNoiseCalibrationCapabilities; }
        }

        /// <summary>
        /// Builds a new list on each read, with one entry per source stamped with this device's
        /// product identifier and server.
        /// </summary>
        public IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations
        {
            get
            {
                var sourceIdentificationInformation = new List<SourceIdentificationInformation>();
                foreach (var source in Sources)
                {
                    var sourceInfo = new SourceIdentificationInformation(
                        source,
                        ProductIdentifier,
                        this.Server);
                    sourceIdentificationInformation.Add(sourceInfo);
                }
                return sourceIdentificationInformation;
            }
        }

        public string ModelNameForSimulation
        {
            get
            {
                // Captures the alphanumeric run after the first hyphen: "AB-12C" gives "12C". A
                // name with no hyphen gives the empty string, because a failed match has an empty
                // group value.
                var regex = new Regex(@"-([A-Za-z0-9]*)");
                return regex.Match(ProductName).Groups[1].Value;
            }
        }

        public string CustomBitfilesFolderName
        {
            get
            {
                // Falls back to the product name when the static capabilities give no folder name.
                if (string.IsNullOrEmpty(_staticCapabilities.CustomBitfilesFolderName))
                {
                    return ProductName;
                }
                return _staticCapabilities.CustomBitfilesFolderName;
            }
        }

        public bool IviSimulationSupported
        {
            get { return _staticCapabilities.IviSimulationSupported; }
        }

        public string SimulationSetup
        {
            get { return _staticCapabilities.SimulationSetup; }
        }

        public string UniqueIdentifier => _staticCapabilities.ProductID;

        public GrpcDeviceServerIdentifier Server { get; }

        public static BusType DetermineBusType(string productName)
        {
            // Any name containing "PXI", which includes every "PXIe" name, maps to PXI; all others
            // map to None.
            if (productName.Contains("PXI") || productName.Contains("PXIe"))
            {
                return BusType.PXI;
            }

            return BusType.None;
        }

        public static string GetOverriddenProductName(string productName, DeviceInfo deviceInfo)
        {
            // Rewrites substrings of the product name. "3622" becomes "5833" when any associated
            // model name contains "5584", and "5831" otherwise. Then "3621" and "3623" are
            // rewritten, and every "NI" is removed and leading spaces trimmed. Example: "NI
            // PXIe-3621" becomes "PXIe-5830".
            productName = deviceInfo.AssociatedModelNames.Any(device => device.Contains("5584"))
                ? productName.Replace("3622", "5833")
                : productName.Replace("3622", "5831");
            productName = productName.Replace("3621", "5830");
            productName = productName.Replace("3623", "5832");
            return productName.Replace("NI", string.Empty).TrimStart();
        }

        public void UpdateName(string newName)
        {
            // Normally we should throw "NotImplementedException" here.
            // But, for demo mode, simulated devices are created with the clone constructor,
            // which calls UpdateName internally.  So, this just does nothing.  This is safer than
            // throwing an exception later and is functionally not harmful.
        }

        public void UpdateChassisOrParentName(string newChassisOrParentName)
        {
            ChassisOrParentName = newChassisOrParentName;
        }

        public void UpdateChassisNumber(ulong newNumber)
        {
            ChassisNumber = newNumber;
        }

        public IModeManager CreateModeManager()
        {
            // Returns a new mode manager on each call, sharing this device's mode and instrument
            // factories.
            return new ModeManager(_modeFactories, _instrFactory);
        }

        public IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation)
        {
            return new HelpSource();
        }

        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSources, bool returnAllSourcesForSingleChannel)
        {
            // Always offers the single source "0", whatever sources are active.
            return new List<string> { "0" };
        }

        public bool IsDeviceCompatible(string otherDevice)
        {
            return true;
        }

        public void GetModelNamesForSource(SourceIdentificationInformation source, out string deviceModelName, out string accessoryModelName)
        {
            deviceModelName = ProductName;
            accessoryModelName = string.Empty;
        }

        public bool SupportsMultipleChannels(SourceIdentificationInformation source)
        {
            return false;
        }

        public ISourceCapabilities CapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation)
        {
            return _sourceCapabilities;
        }

        public void UpdateDeviceName(string newDeviceName)
        {
            DeviceName = newDeviceName;
        }

        public bool CanExpandAcrossChassis(IDeviceInformation otherDeviceInformation)
        {
            return false;
        }

        public bool IsDebugSessionEnabled()
        {
            // Each debug-session member builds a new accessor through
            // CreateRemoteDebugAttributeAccessor and delegates to it.
            return CreateRemoteDebugAttributeAccessor().IsDebugSessionEnabled();
        }

        public bool IsDebugSessionServerOutOfProcess()
        {
            return CreateRemoteDebugAttributeAccessor().IsDebugSessionServerOutOfProcess();
        }

        public bool IsDebugSessionSupported()
        {
            return CreateRemoteDebugAttributeAccessor().IsDebugSessionSupported();
        }

        public async Task SetDebugSessionEnabledAsync(bool newValue)
        {
            await CreateRemoteDebugAttributeAccessor().SetDebugSessionEnabledAsync(newValue);
        }

        public async Task SetDebugSessionServerOutOfProcessAsync(bool newValue)
        {
            await CreateRemoteDebugAttributeAccessor().SetDebugSessionServerOutOfProcessAsync(newValue);
        }

        private void SetDeviceAttributes(ISystemAPIAccessor systemAPIAccessor, IDeviceCreationInformation deviceCreationInformation)
        {
            // The system API is used only for a physical device on a local server when an accessor
            // is present; non-physical or remote devices take identity from creation information.
            if (deviceCreationInformation.DevicePresence == DevicePresence.Physical &&
                !deviceCreationInformation.Server.IsRemote &&
                systemAPIAccessor != null)
            {
                SetDeviceAttributesFromSystemAPI(systemAPIAccessor);
            }
            else
            {
                SetDeviceAttributesFromDeviceCreationInformation(deviceCreationInformation);
            }

            // Chassis placement always comes from creation information, whichever path filled in
            // the identity.
            SetChassisAttributesFromDeviceCreationInformation(deviceCreationInformation);
        }

        private void SetDeviceAttributesFromSystemAPI(ISystemAPIAccessor systemAPIAccessor)
        {
            SerialNumber = systemAPIAccessor.SerialNumber;
            ProductName = systemAPIAccessor.ProductName;
            ProductIdentifier = systemAPIAccessor.ProductIdentifier;
            BusType = systemAPIAccessor.BusType;
        }

        private void SetChassisAttributesFromDeviceCreationInformation(IDeviceCreationInformation deviceCreationInformation)
        {
            ChassisOrParentName = deviceCreationInformation.ChassisOrParentName;
            ChassisNumber = deviceCreationInformation.ChassisNumber;
            ChassisOrParentSlot = deviceCreationInformation.ChassisOrParentSlot;
        }

        private void SetDeviceAttributesFromDeviceCreationInformation(IDeviceCreationInformation deviceCreationInformation)
        {
            SerialNumber = deviceCreationInformation.SerialNumber;
            ProductIdentifier = deviceCreationInformation.ProductIdentifier;
            var deviceInfo = this.CreateDefaultDeviceInfo(deviceCreationInformation);
            // The name is looked up from static capabilities, rewritten by
            // GetOverriddenProductName, and then used to derive the bus type. The default device
            // info here has no associated model names, so on this path "3622" always maps to
            // "5831".
            ProductName = _staticCapabilitiesFactory.GetCapabilities(ProductIdentifier, deviceInfo.AssociatedModelNames).Name;
            ProductName = GetOverriddenProductName(ProductName, deviceInfo);
            BusType = DetermineBusType(ProductName);
        }

        private DeviceInfo CreateDefaultDeviceInfo(IDeviceCreationInformation deviceCreationInformation)
        {
            return new DeviceInfo(deviceCreationInformation.DeviceName, Guid.Empty);
        }

        private IRemoteDebugAttributeAccessor CreateRemoteDebugAttributeAccessor()
        {
            // A remote server gets a gRPC accessor carrying the server manager and the device's
            // name, product identifier and serial number; a local server gets a system API
            // accessor keyed by the device GUID captured at construction.
            return Server.IsRemote
                ? new GrpcStaticDebugAttributeAccessor(_grpcDeviceServerManager, Server, DeviceName, ProductIdentifier, SerialNumber)
                : (IRemoteDebugAttributeAccessor)new SystemApiStaticDebugAttributeAccessor(_currentDeviceGuid);
        }
    }
}
