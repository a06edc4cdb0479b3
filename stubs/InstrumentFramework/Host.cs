// Stand-in for the host framework's device, session, server, driver-factory, notification and debug contracts (with the plain host-side classes a host fills them with).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>Names a device server: the local one (empty id) or a remote one; equal when the ids are equal.</summary>
    public sealed record GrpcDeviceServerIdentifier(string UniqueId)
    {
        public static GrpcDeviceServerIdentifier Default { get; } = new GrpcDeviceServerIdentifier(string.Empty);

        public bool IsRemote => !string.IsNullOrEmpty(UniqueId);

        public override string ToString() => IsRemote ? UniqueId : "localhost";
    }

    /// <summary>What the host knows about one device server: its status and, when connected, its channel.</summary>
    public sealed class GrpcDeviceServerInfo
    {
        public GrpcDeviceServerInfo(GrpcDeviceServerIdentifier server, ChannelBase channel)
            : this(server, channel, StatusCode.OK)
        {
        }

        private GrpcDeviceServerInfo(GrpcDeviceServerIdentifier server, ChannelBase channel, StatusCode status)
        {
            Server = server;
            Channel = channel;
            Status = status;
        }

        public GrpcDeviceServerIdentifier Server { get; }

        public ChannelBase Channel { get; }

        public StatusCode Status { get; }

        public bool IsConnected => Status == StatusCode.OK;

        public static GrpcDeviceServerInfo CreateDisconnected(GrpcDeviceServerIdentifier server, StatusCode status) => new GrpcDeviceServerInfo(server, null, status);
    }

    public class GrpcDeviceServerException : Exception
    {
        public GrpcDeviceServerException(GrpcDeviceServerInfo info)
            : base($"Device server {info.Server} is not available ({info.Status}).")
        {
            Info = info;
        }

        public GrpcDeviceServerInfo Info { get; }

        public static void ThrowOnError(GrpcDeviceServerInfo info)
        {
            if (!info.IsConnected)
            {
                throw new GrpcDeviceServerException(info);
            }
        }
    }

    public interface IGrpcDeviceServerManager
    {
        bool IsServerConnected(GrpcDeviceServerIdentifier server);

        GrpcDeviceServerInfo GetAlreadyConnectedServerInfo(GrpcDeviceServerIdentifier server);
    }

    /// <summary>The host's servers: only the local server is connected; a remote one is unavailable.</summary>
    public sealed class GrpcDeviceServerManager : IGrpcDeviceServerManager
    {
        public bool IsServerConnected(GrpcDeviceServerIdentifier server) => !server.IsRemote;

        public GrpcDeviceServerInfo GetAlreadyConnectedServerInfo(GrpcDeviceServerIdentifier server)
            => server.IsRemote ? GrpcDeviceServerInfo.CreateDisconnected(server, StatusCode.Unavailable) : new GrpcDeviceServerInfo(server, null);
    }

    /// <summary>One source (device or device channel) on a server, with the device's product id.</summary>
    public sealed class SourceIdentificationInformation
    {
        public SourceIdentificationInformation(string source, ulong productIdentifier, GrpcDeviceServerIdentifier server)
        {
            Source = source;
            ProductIdentifier = productIdentifier;
            Server = server;
        }

        public string Source { get; }

        public ulong ProductIdentifier { get; }

        public GrpcDeviceServerIdentifier Server { get; }
    }

    /// <summary>Whether a device is present; the project spells "present" two ways.</summary>
    public enum DevicePresence
    {
        Offline = 0,
        Online = 1,
        Physical = Online,
    }

    public enum DeviceType
    {
        IviResource,
    }

    public enum BusType
    {
        None,
        PXI,
    }

    /// <summary>What the host passes when it asks a driver factory for a device.</summary>
    public interface IDeviceCreationInformation
    {
        DevicePresence DevicePresence { get; }

        GrpcDeviceServerIdentifier Server { get; }

        string DeviceName { get; }

        IEnumerable<string> SupportedSoftFrontPanels { get; }

        string SerialNumber { get; }

        ulong ProductIdentifier { get; }

        string ChassisOrParentName { get; }

        ulong ChassisNumber { get; }

        ulong ChassisOrParentSlot { get; }
    }

    /// <summary>The host's plain device-creation information.</summary>
    public sealed class DeviceCreationInformation : IDeviceCreationInformation
    {
        public DevicePresence DevicePresence { get; set; }

        public GrpcDeviceServerIdentifier Server { get; set; } = GrpcDeviceServerIdentifier.Default;

        public string DeviceName { get; set; } = string.Empty;

        public IEnumerable<string> SupportedSoftFrontPanels { get; set; } = new List<string>();

        public string SerialNumber { get; set; } = string.Empty;

        public ulong ProductIdentifier { get; set; }

        public string ChassisOrParentName { get; set; } = string.Empty;

        public ulong ChassisNumber { get; set; }

        public ulong ChassisOrParentSlot { get; set; }
    }

    public interface IDeviceDescriptor
    {
        GrpcDeviceServerIdentifier Server { get; }

        string DeviceName { get; }
    }

    public interface IDeviceInformation
    {
    }

    public interface IKeyedEnumValueInformation
    {
    }

    public interface IHelpSource
    {
    }

    public interface ISourceCapabilities
    {
        string Source { get; }

        bool IsSourceInUse { get; }

        uint SlotNumber { get; }

        IEnumerable<string> SupportedFunctions { get; }

        IEnumerable<IKeyedEnumValueInformation> SupportedUIInformation { get; }

        void UpdateSource(string source);
    }

    public interface ISessionParameters
    {
        T GetSessionIdentifier<T>();
    }

    /// <summary>Session parameters that carry one session identifier.</summary>
    public sealed class SessionParameters : ISessionParameters
    {
        private readonly object _sessionIdentifier;

        public SessionParameters(object sessionIdentifier)
        {
            _sessionIdentifier = sessionIdentifier;
        }

        public T GetSessionIdentifier<T>() => (T)_sessionIdentifier;
    }

    /// <summary>Reservation and monitoring questions the host asks a driver; each with and without a server.</summary>
    public interface ISessionOperations
    {
        bool IsSessionReservedByCurrentTask(string sourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool IsSessionReservedByCurrentTask(GrpcDeviceServerIdentifier serverIdentifier, string sourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool IsHighPrioritySessionReservedByCurrentTask(string resourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool IsHighPrioritySessionReservedByCurrentTask(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool IsSessionMonitorable(string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool IsSessionMonitorable(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool IsSessionReservedForSource(string sourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool IsSessionReservedForSource(GrpcDeviceServerIdentifier serverIdentifier, string sourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool DoesHighPrioritySessionExistForSource(string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool DoesHighPrioritySessionExistForSource(GrpcDeviceServerIdentifier serverIdentifier, string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool CanMonitorDevice(string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        bool CanMonitorDevice(GrpcDeviceServerIdentifier serverIdentifier, string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);
    }

    public interface IDriverUtility
    {
        bool CanMonitorDevice(IDeviceDescriptor device);

        bool DoesDriverSupportDebugMode(IEnumerable<IDeviceDescriptor> devices);

        bool IsDevicePersistent(IDeviceDescriptor device);
    }

    public sealed class NullTerminalsInformation
    {
    }

    /// <summary>Base of a driver utility: keeps the instrument name; by default no monitoring, no debug mode, not persistent.</summary>
    public abstract class BaseDriverUtility : IDriverUtility
    {
        protected BaseDriverUtility(string unlocalizedInstrumentName, NullTerminalsInformation terminalsInformation)
        {
            UnlocalizedInstrumentName = unlocalizedInstrumentName;
        }

        public string UnlocalizedInstrumentName { get; }

        public virtual bool CanMonitorDevice(IDeviceDescriptor device) => false;

        public virtual bool DoesDriverSupportDebugMode(IEnumerable<IDeviceDescriptor> devices) => false;

        public virtual bool IsDevicePersistent(IDeviceDescriptor device) => false;
    }

    /// <summary>The metadata of an exported driver factory.</summary>
    public interface IDriverFactoryInformation
    {
        string InstrumentName { get; }

        string DriverName { get; }

        bool SupportsOfflineDevices { get; }
    }

    /// <summary>Exports a driver factory to the host under the IDriverFactory contract, with its metadata.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportDriverFactoryAttribute : ExportAttribute, IDriverFactoryInformation
    {
        public ExportDriverFactoryAttribute(string instrumentName, string driverName, bool supportsOfflineDevices)
            : base(typeof(IDriverFactory))
        {
            InstrumentName = instrumentName;
            DriverName = driverName;
            SupportsOfflineDevices = supportsOfflineDevices;
        }

        public string InstrumentName { get; }

        public string DriverName { get; }

        public bool SupportsOfflineDevices { get; }
    }

    public interface IDriverFactory
    {
        IDriverUtility DriverUtility { get; }

        bool SupportsRemoteDevices { get; }

        bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId);

        void CheckDriverRequirements(ICompositionHost host, string driverName, string packageName, string minimumVersion, IEnumerable<string> registryLocationsForVersion, GrpcDeviceServerIdentifier server);

        IDeviceCapabilities CreateDevice(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation);

        IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHighPrioritySessions);

        IExceptionTranslator CreateDriverExceptionTranslator();
    }

    public class MinimumDriverVersionException : Exception
    {
        public MinimumDriverVersionException(string driverName, string minimumVersion, GrpcDeviceServerIdentifier server)
            : base($"{driverName} {minimumVersion} or later is required on {server}.")
        {
            DriverName = driverName;
            MinimumVersion = minimumVersion;
            Server = server;
        }

        public string DriverName { get; }

        public string MinimumVersion { get; }

        public GrpcDeviceServerIdentifier Server { get; }
    }

    /// <summary>The driver packages installed on each server, as the host knows them; empty until the host fills it.</summary>
    public static class DriverPackageRegistry
    {
        private static readonly ConcurrentDictionary<(string Server, string Package), string> _installedVersions = new ConcurrentDictionary<(string, string), string>();

        public static void SetInstalledVersion(string packageName, string version, GrpcDeviceServerIdentifier server = null)
            => _installedVersions[((server ?? GrpcDeviceServerIdentifier.Default).UniqueId, packageName)] = version;

        /// <summary>True when the package is installed on the server with at least the minimum version (compared as dotted numbers).</summary>
        public static bool IsMinimumVersionInstalled(string packageName, string minimumVersion, GrpcDeviceServerIdentifier server = null)
        {
            if (!_installedVersions.TryGetValue(((server ?? GrpcDeviceServerIdentifier.Default).UniqueId, packageName), out var installed))
            {
                return false;
            }
            if (string.IsNullOrEmpty(minimumVersion))
            {
                return true;
            }
            return Version.TryParse(installed, out var installedVersion) && Version.TryParse(minimumVersion, out var required)
                ? installedVersion >= required
                : string.Equals(installed, minimumVersion, StringComparison.Ordinal);
        }
    }

    /// <summary>Base of a driver factory: the host calls CreateDevice, which hands over to CreateDeviceCapabilities.</summary>
    public abstract class BaseDriverFactory : IDriverFactory
    {
        public abstract IDriverUtility DriverUtility { get; }

        public virtual bool SupportsRemoteDevices => false;

        public abstract bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId);

        public abstract IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHighPrioritySessions);

        public IDeviceCapabilities CreateDevice(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation)
            => CreateDeviceCapabilities(deviceManager, deviceCreationInformation);

        public virtual IExceptionTranslator CreateDriverExceptionTranslator() => null;

        /// <summary>Throws MinimumDriverVersionException unless the given package meets its minimum version on the server.</summary>
        public virtual void CheckDriverRequirements(ICompositionHost host, string driverName, string packageName, string minimumVersion, IEnumerable<string> registryLocationsForVersion, GrpcDeviceServerIdentifier server)
        {
            if (!AreDriverRequirementsMet(host, server, packageName, minimumVersion, registryLocationsForVersion))
            {
                throw new MinimumDriverVersionException(driverName, minimumVersion, server);
            }
        }

        protected abstract IDeviceCapabilities CreateDeviceCapabilities(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation);

        /// <summary>Looks the package up in the host's DriverPackageRegistry; the registry locations are not read.</summary>
        protected bool AreDriverRequirementsMet(ICompositionHost host, GrpcDeviceServerIdentifier server, string packageName, string minimumVersion, IEnumerable<string> registryLocationsForVersion)
            => DriverPackageRegistry.IsMinimumVersionInstalled(packageName, minimumVersion, server);

        /// <summary>The demo-mode product id stored as a preference for the factory type, else the default.</summary>
        protected static ulong GetProductIdentifierPreferenceForDemoMode(Type driverFactoryType, ulong defaultProductIdentifier)
        {
            var stored = PreferencesHelper.GetPreference(null, DemoModeProductIdentifierPreferenceName(driverFactoryType), string.Empty);
            return ulong.TryParse(stored, NumberStyles.Integer, CultureInfo.InvariantCulture, out var productIdentifier) ? productIdentifier : defaultProductIdentifier;
        }

        public static string DemoModeProductIdentifierPreferenceName(Type driverFactoryType) => driverFactoryType.FullName + ".DemoModeProductIdentifier";
    }

    public enum NotificationKind
    {
        Message,
        Warning,
        Error,
    }

    public interface INotification
    {
        NotificationIdentifier Identifier { get; }

        NotificationKind Kind { get; }

        string Title { get; }

        string ShortDescription { get; }

        string LongDescription { get; }
    }

    public sealed class Notification : INotification
    {
        public Notification(NotificationIdentifier identifier, NotificationKind kind, string title, string shortDescription, string longDescription)
        {
            Identifier = identifier;
            Kind = kind;
            Title = title;
            ShortDescription = shortDescription;
            LongDescription = longDescription;
        }

        public NotificationIdentifier Identifier { get; }

        public NotificationKind Kind { get; }

        public string Title { get; }

        public string ShortDescription { get; }

        public string LongDescription { get; }

        public override string ToString() => $"{Kind}: {Title}: {ShortDescription}";
    }

    public interface IInstrumentNotificationCollection : IEnumerable<INotification>
    {
        void Add(INotification notification);

        void Remove(NotificationIdentifier identifier);

        void RemoveAndAdd(NotificationIdentifier identifier, INotification notification);

        void Clear();
    }

    /// <summary>The host's notification list.</summary>
    public sealed class InstrumentNotificationCollection : IInstrumentNotificationCollection
    {
        private readonly List<INotification> _notifications = new List<INotification>();

        public void Add(INotification notification)
        {
            lock (_notifications)
            {
                _notifications.Add(notification);
            }
        }

        public void Remove(NotificationIdentifier identifier)
        {
            lock (_notifications)
            {
                _notifications.RemoveAll(notification => Equals(notification.Identifier, identifier));
            }
        }

        public void RemoveAndAdd(NotificationIdentifier identifier, INotification notification)
        {
            lock (_notifications)
            {
                _notifications.RemoveAll(existing => Equals(existing.Identifier, identifier));
                _notifications.Add(notification);
            }
        }

        public void Clear()
        {
            lock (_notifications)
            {
                _notifications.Clear();
            }
        }

        public IEnumerator<INotification> GetEnumerator()
        {
            lock (_notifications)
            {
                return _notifications.ToList().GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Creates notifications; the caller adds them to its collection.</summary>
    public static class NotificationFactory
    {
        public static INotification AnnounceFromWarning(string title, string description, IInstrumentNotificationCollection notificationCollection, NotificationIdentifier identifier = null)
            => new Notification(identifier, NotificationKind.Warning, title, description, description);

        public static INotification AnnounceMessage(string title, string description, IInstrumentNotificationCollection notificationCollection, NotificationIdentifier identifier = null)
            => new Notification(identifier, NotificationKind.Message, title, description, description);

        public static INotification AnnounceCustomError(string title, string shortMessage, string longMessage, IInstrumentNotificationCollection notificationCollection, NotificationIdentifier identifier)
            => new Notification(identifier, NotificationKind.Error, title, shortMessage, longMessage);
    }

    /// <summary>The debug state from the monitor mode and the debug status.</summary>
    public static class MonitorModeUtility
    {
        public static Debug.InstrumentDebugState GetInstrumentDebugState(MonitorMode monitorMode, DebugStatus debugStatus)
        {
            if (monitorMode.IsWaitingForSessions(debugStatus))
            {
                return Debug.InstrumentDebugState.WaitingForSessions;
            }
            if (monitorMode == MonitorMode.DebugHardware)
            {
                return Debug.InstrumentDebugState.ActiveMonitor;
            }
            return debugStatus == DebugStatus.Enabled ? Debug.InstrumentDebugState.DebugController : Debug.InstrumentDebugState.StandAlone;
        }
    }

    /// <summary>Splits and builds channel source names of the form "device/channel".</summary>
    public static class StringExtensions
    {
        private const char ChannelSeparator = '/';

        public static string GetDeviceNameFromChannelSource(this string source)
        {
            var separator = source.IndexOf(ChannelSeparator);
            return separator < 0 ? source : source.Substring(0, separator);
        }

        public static string GetSourceNameForDeviceNameAndChannelName(this string deviceName, string channelName)
            => string.IsNullOrEmpty(channelName) ? deviceName : deviceName + ChannelSeparator + channelName;
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>A signal-analyzer driver factory: modes become available once Initialize has run for a server.</summary>
    public interface IDriverFactory : InstrumentFramework.IDriverFactory
    {
        IEnumerable<string> AvailableModes { get; }

        void Initialize(GrpcDeviceServerIdentifier server);
    }
}

namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>Whether the panel monitors a debugged device; Enabled is another spelling of DebugHardware.</summary>
    public enum MonitorMode
    {
        Off,
        DebugHardware,
        Enabled = DebugHardware,
    }

    /// <summary>Whether a debug session (a higher-priority program) is on the device; Disabled is another spelling of Off.</summary>
    public enum DebugStatus
    {
        Off,
        Disabled = Off,
        WaitingForSessions,
        Enabled,
    }

    public static class MonitorModeExtensions
    {
        /// <summary>True while monitoring is requested but no debug session is there to monitor.</summary>
        public static bool IsWaitingForSessions(this MonitorMode monitorMode, DebugStatus debugStatus)
            => monitorMode == MonitorMode.DebugHardware && debugStatus != DebugStatus.Enabled;
    }
}

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>The four debug states; On is another spelling of ActiveMonitor.</summary>
    public enum InstrumentDebugState
    {
        StandAlone,
        WaitingForSessions,
        ActiveMonitor,
        On = ActiveMonitor,
        DebugController,
    }

    public interface IDebugStateMachine
    {
        MonitorMode MonitorMode { get; }

        DebugStatus DebugStatus { get; }

        void ChangeMonitorMode(MonitorMode newMonitorMode);
    }

    /// <summary>
    /// Keeps the monitor mode and debug status of one driver-operations owner. On each change the
    /// debug status is Enabled when a debug session (a higher-priority program) is on the owner's
    /// device, else WaitingForSessions while monitoring and Off when not.
    /// </summary>
    public sealed class DebugStateMachine : IDebugStateMachine
    {
        private readonly IDebugStateOperations _owner;

        public DebugStateMachine(IDebugStateOperations owner)
        {
            _owner = owner;
        }

        public MonitorMode MonitorMode { get; private set; } = MonitorMode.Off;

        public DebugStatus DebugStatus { get; private set; } = DebugStatus.Off;

        public void ChangeMonitorMode(MonitorMode newMonitorMode)
        {
            MonitorMode = newMonitorMode;
            if (DoesDebugSessionExist())
            {
                DebugStatus = DebugStatus.Enabled;
            }
            else
            {
                DebugStatus = newMonitorMode == MonitorMode.DebugHardware ? DebugStatus.WaitingForSessions : DebugStatus.Off;
            }
        }

        /// <summary>Whether a higher-priority session is on the owner's device.</summary>
        private bool DoesDebugSessionExist() => _owner.DoesHighPrioritySessionExist();
    }

    public interface IRemoteDebugAttributeAccessor
    {
        bool IsDebugSessionSupported();

        bool IsDebugSessionEnabled();

        bool IsDebugSessionServerOutOfProcess();

        Task SetDebugSessionEnabledAsync(bool newValue);

        Task SetDebugSessionServerOutOfProcessAsync(bool newValue);
    }

    /// <summary>Debug-session settings of a device on a remote server; supported while the server is connected, kept per server and device.</summary>
    public sealed class GrpcStaticDebugAttributeAccessor : IRemoteDebugAttributeAccessor
    {
        private static readonly ConcurrentDictionary<(string Server, string Device), (bool Enabled, bool OutOfProcess)> _settings = new ConcurrentDictionary<(string, string), (bool, bool)>();

        private readonly IGrpcDeviceServerManager _serverManager;
        private readonly GrpcDeviceServerIdentifier _server;
        private readonly (string, string) _key;

        public GrpcStaticDebugAttributeAccessor(IGrpcDeviceServerManager serverManager, GrpcDeviceServerIdentifier server, string deviceName, ulong productIdentifier, string serialNumber)
        {
            _serverManager = serverManager;
            _server = server;
            _key = (server.UniqueId, deviceName);
        }

        public bool IsDebugSessionSupported() => _serverManager.IsServerConnected(_server);

        public bool IsDebugSessionEnabled() => _settings.TryGetValue(_key, out var settings) && settings.Enabled;

        public bool IsDebugSessionServerOutOfProcess() => _settings.TryGetValue(_key, out var settings) && settings.OutOfProcess;

        public Task SetDebugSessionEnabledAsync(bool newValue)
        {
            _settings.AddOrUpdate(_key, (newValue, false), (_, old) => (newValue, old.OutOfProcess));
            return Task.CompletedTask;
        }

        public Task SetDebugSessionServerOutOfProcessAsync(bool newValue)
        {
            _settings.AddOrUpdate(_key, (false, newValue), (_, old) => (old.Enabled, newValue));
            return Task.CompletedTask;
        }
    }

    public interface IDriverValueConverter<TValue, TDriverValue>
    {
        TValue ConvertValueFromDriver(TDriverValue driverValue);

        TDriverValue ConvertValueToDriver(TValue value);
    }

    public static class DriverValueConverterFactory
    {
        /// <summary>A converter that maps by the table both ways; a value missing from the table throws ArgumentException.</summary>
        public static IDriverValueConverter<TValue, TDriverValue> Create<TValue, TDriverValue>(IDictionary<TValue, TDriverValue> valueMap)
            => new MapConverter<TValue, TDriverValue>(valueMap);

        private sealed class MapConverter<TValue, TDriverValue> : IDriverValueConverter<TValue, TDriverValue>
        {
            private readonly Dictionary<TValue, TDriverValue> _map;

            public MapConverter(IDictionary<TValue, TDriverValue> map)
            {
                _map = new Dictionary<TValue, TDriverValue>(map);
            }

            public TValue ConvertValueFromDriver(TDriverValue driverValue)
            {
                foreach (var pair in _map)
                {
                    if (EqualityComparer<TDriverValue>.Default.Equals(pair.Value, driverValue))
                    {
                        return pair.Key;
                    }
                }
                throw new ArgumentException($"The driver value {driverValue} has no mapping.", nameof(driverValue));
            }

            public TDriverValue ConvertValueToDriver(TValue value)
                => _map.TryGetValue(value, out var driverValue) ? driverValue : throw new ArgumentException($"The value {value} has no mapping.", nameof(value));
        }
    }
}

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>Usage logging: entries are kept in a list.</summary>
    public sealed class CeipLogger
    {
        private readonly List<string> _entries = new List<string>();

        public static CeipLogger UnifiedTaskUsageLoggerInstance { get; } = new CeipLogger();

        public IReadOnlyList<string> Entries
        {
            get
            {
                lock (_entries)
                {
                    return _entries.ToList();
                }
            }
        }

        public void LogRemoteDeviceConnection(GrpcDeviceServerIdentifier server, string resourceName, string modelName, bool succeeded)
        {
            lock (_entries)
            {
                _entries.Add($"RemoteDeviceConnection server={server} resource={resourceName} model={modelName} succeeded={succeeded}");
            }
        }
    }
}

namespace NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal
{
    /// <summary>A device name on a server; equal by value.</summary>
    public sealed record DeviceIdentifier(string Name, GrpcDeviceServerIdentifier Server);

    /// <summary>Open-sessions information per device, computed once per cache.</summary>
    public sealed class DeviceIdToSessionInfoCache
    {
        private readonly ConcurrentDictionary<DeviceIdentifier, string> _sessionInfo = new ConcurrentDictionary<DeviceIdentifier, string>();

        public string GetOrAddSessionInfo(DeviceIdentifier deviceIdentifier, Func<DeviceIdentifier, string> getSessionInfo)
            => _sessionInfo.GetOrAdd(deviceIdentifier, getSessionInfo);
    }

    public enum SessionType
    {
        Any,
        Hardware,
        InstrSession,
    }

    public static class SessionTypeExtensions
    {
        public static bool IsHardwareOnly(this SessionType sessionType) => sessionType == SessionType.Hardware;
    }

    /// <summary>Driver sessions by server, source and session type; SessionType.Any matches every type.</summary>
    public sealed class DriverSessionCollection<T>
        where T : class
    {
        private readonly List<(GrpcDeviceServerIdentifier Server, string Source, SessionType Type, T Session)> _sessions = new List<(GrpcDeviceServerIdentifier, string, SessionType, T)>();

        public T this[GrpcDeviceServerIdentifier server, string source, SessionType sessionType]
            => _sessions.FirstOrDefault(entry => Matches(entry, server, source, sessionType)).Session;

        public bool Any(SessionType sessionType) => _sessions.Any(entry => sessionType == SessionType.Any || entry.Type == sessionType);

        public bool ContainsSession(string source, SessionType sessionType, GrpcDeviceServerIdentifier server)
            => _sessions.Any(entry => Matches(entry, server, source, sessionType));

        public void AddSession(string source, SessionType sessionType, T session, GrpcDeviceServerIdentifier server)
        {
            RemoveSession(source, sessionType, server);
            _sessions.Add((server, source, sessionType, session));
        }

        public void RemoveSession(string source, SessionType sessionType, GrpcDeviceServerIdentifier server)
            => _sessions.RemoveAll(entry => Matches(entry, server, source, sessionType));

        public void Clear(string source, GrpcDeviceServerIdentifier server) => RemoveSession(source, SessionType.Any, server);

        private static bool Matches((GrpcDeviceServerIdentifier Server, string Source, SessionType Type, T Session) entry, GrpcDeviceServerIdentifier server, string source, SessionType sessionType)
            => Equals(entry.Server, server) && entry.Source == source && (sessionType == SessionType.Any || entry.Type == sessionType);
    }

    /// <summary>Hands out process-wide unique session identifiers, starting at 1.</summary>
    public sealed class SessionIdentifierGenerator
    {
        private int _lastIdentifier;

        public static SessionIdentifierGenerator Instance { get; } = new SessionIdentifierGenerator();

        public int GetUniqueIdentifier() => Interlocked.Increment(ref _lastIdentifier);
    }

    public interface IJsonParser
    {
        int GetArrayLength(string key);

        T GetValueForKey<T>(string key);

        T TryGetValueForKeyOrDefault<T>(string key, T defaultValue);
    }

    /// <summary>Reads values from a JSON text by key paths such as "generatedBy.version" or "sessions[0]".</summary>
    public sealed class JsonParser : IJsonParser
    {
        private readonly JToken _root;

        public JsonParser(string json)
        {
            _root = JToken.Parse(json);
        }

        public static string CreateQualifiedStringForJson(string key, int index) => $"{key}[{index.ToString(CultureInfo.InvariantCulture)}]";

        public int GetArrayLength(string key) => _root.SelectToken(key) is JArray array ? array.Count : 0;

        public T GetValueForKey<T>(string key)
        {
            var token = _root.SelectToken(key);
            if (token == null)
            {
                throw new KeyNotFoundException($"The JSON has no value for '{key}'.");
            }
            return Convert<T>(token);
        }

        public T TryGetValueForKeyOrDefault<T>(string key, T defaultValue)
        {
            var token = _root.SelectToken(key);
            if (token == null || token.Type == JTokenType.Null)
            {
                return defaultValue;
            }
            try
            {
                return Convert<T>(token);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException || e is Newtonsoft.Json.JsonException)
            {
                return defaultValue;
            }
        }

        private static T Convert<T>(JToken token) => typeof(T) == typeof(object) ? (T)(object)token : token.ToObject<T>();
    }
}
