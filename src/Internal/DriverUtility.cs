/*
 * Answers session and monitoring queries for RFmx signal-analyzer devices, either on the local
 * machine or on a gRPC device server. Each overload that takes only a name forwards to its
 * counterpart with GrpcDeviceServerIdentifier.Default. The reservation checks combine two sources:
 * sessions this process holds in the GlobalHardwareSessionManager singleton, and the open-sessions
 * information string reported by the driver, which SessionInformationUtility inspects for a
 * high-priority session. That string is fetched after the server is registered with the manager,
 * optionally through a per-device cache. Monitoring also requires that a debug session can
 * actually be opened and closed.
 */
using NationalInstruments.Composition;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;
using NationalInstruments.InstrumentFramework.RFmx.Internal;
using NationalInstruments.RFmx.InstrMX;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CA1812 // Avoid uninstantiated internal classes
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class DriverUtility : BaseDriverUtility, ISessionOperations
    {
        private readonly IGrpcDeviceServerManager _grpcDeviceServerManager;

        public DriverUtility(string unlocalizedInstrumentName, ICompositionHost host) : base(unlocalizedInstrumentName, new NullTerminalsInformation())
        {
            // The server manager is kept for RegisterServer, which uses it to look up connection
            // info for a remote server before that server's first session query.
            _grpcDeviceServerManager = host.GetSharedExportedValue<IGrpcDeviceServerManager>();
        }

        public override bool CanMonitorDevice(IDeviceDescriptor device)
        {
            // Forwards the descriptor's own server and name, so no session-info cache is used on
            // this path.
            return CanMonitorDevice(device.Server, device.DeviceName);
        }

        public override bool DoesDriverSupportDebugMode(IEnumerable<IDeviceDescriptor>? devices)
        {
            return true;
        }

        public override bool IsDevicePersistent(IDeviceDescriptor device)
        {
            return true;
        }

        public bool IsSessionReservedByCurrentTask(string sourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            return IsSessionReservedByCurrentTask(GrpcDeviceServerIdentifier.Default, sourceName, sessionParameters, deviceIdToSessionInfoCache);
        }

        public bool IsSessionReservedByCurrentTask(GrpcDeviceServerIdentifier serverIdentifier, string sourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            string resourceName = sourceName.GetDeviceNameFromChannelSource();
            // True only when this process holds a session for the resource whose identifier equals
            // the one in sessionParameters; a session of another type on the same resource gives
            // false.
            return GlobalHardwareSessionManager.Instance.DoesSessionExist(serverIdentifier, resourceName, sessionParameters.GetSessionIdentifier<int>());
        }

        public bool IsHighPrioritySessionReservedByCurrentTask(string resourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            return IsHighPrioritySessionReservedByCurrentTask(GrpcDeviceServerIdentifier.Default, resourceName, sessionParameters, deviceIdToSessionInfoCache);
        }

        public bool IsHighPrioritySessionReservedByCurrentTask(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // No high-priority reservation is reported for this driver, whatever the arguments.
            return false;
        }

        public bool IsSessionMonitorable(string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            return IsSessionMonitorable(GrpcDeviceServerIdentifier.Default, resourceName, deviceIdToSessionInfoCache);
        }

        public bool IsSessionMonitorable(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            return true;
        }

        public bool IsSessionReservedForSource(string sourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            return IsSessionReservedForSource(GrpcDeviceServerIdentifier.Default, sourceName, deviceIdToSessionInfoCache);
        }

        public bool IsSessionReservedForSource(GrpcDeviceServerIdentifier serverIdentifier, string sourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            string resourceName = sourceName.GetDeviceNameFromChannelSource();
            string? sessionsInformation = GetOpenSessionsInformation(serverIdentifier, resourceName, deviceIdToSessionInfoCache);
            bool doesSessionExist = GlobalHardwareSessionManager.Instance.DoesSessionExist(serverIdentifier, resourceName);
            // Both lookups run on every call, and either one makes the result true: any session
            // this process holds for the resource (of any identifier), or a high-priority session
            // found in the driver's information.
            return doesSessionExist || SessionInformationUtility.DoesHighPrioritySessionExist(sessionsInformation);
        }

        public bool DoesHighPrioritySessionExistForSource(string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            return DoesHighPrioritySessionExistForSource(GrpcDeviceServerIdentifier.Default, deviceName, deviceIdToSessionInfoCache);
        }

        public bool DoesHighPrioritySessionExistForSource(GrpcDeviceServerIdentifier serverIdentifier, string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            string? sessionsInformation = GetOpenSessionsInformation(serverIdentifier, deviceName, deviceIdToSessionInfoCache);
            return SessionInformationUtility.DoesHighPrioritySessionExist(sessionsInformation);
        }

        public bool CanMonitorDevice(string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            return CanMonitorDevice(GrpcDeviceServerIdentifier.Default, deviceName, deviceIdToSessionInfoCache);
        }

        public bool CanMonitorDevice(GrpcDeviceServerIdentifier serverIdentifier, string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            string? sessionsInformation = GetOpenSessionsInformation(serverIdentifier, deviceName, deviceIdToSessionInfoCache);
            // The && short-circuits, so the debug session is only tried once a high-priority
            // session is already reported.
            return SessionInformationUtility.DoesHighPrioritySessionExist(sessionsInformation) && CanOpenDebugSession(serverIdentifier, deviceName);
        }

        /// <summary>
        /// Gets the exact option string that will be sent to InitializeSession/InitializeWithChannel.
        /// </summary>
        /// <param name="deviceName">Name of the instrument</param>
        /// <param name="optionString">based source name or the option string edited by the users (in initialize VI or driver API).</param>
        /// <returns>The option string, with the channel appended for devices that need it.</returns>
        public static string GetOptionStringWithChannel(string deviceName, string optionString)
        {
            // Only names containing 5860 get the channel option; e.g. "Dev5860" with "A:1" yields
            // "A:1; channel:0", and other names return the option string unchanged.
            if (deviceName.Contains("5860"))
            {
                optionString += "; channel:0";
            }

            return optionString;
        }

        private static bool CanOpenDebugSession(GrpcDeviceServerIdentifier serverIdentifier, string deviceName)
        {
            try
            {
                const string optionString = "RFmxSetup=SpecialClient:1; SessionAccess:1";
                // With a 5860 name this becomes "RFmxSetup=SpecialClient:1; SessionAccess:1;
                // channel:0".
                string fullOptionString = GetOptionStringWithChannel(deviceName, optionString);
                RFmxInstrMX device = serverIdentifier.IsRemote
                    ? RFmxInstrMX.GetSession(serverIdentifier.UniqueId, deviceName, fullOptionString)
                    : RFmxInstrMX.GetSession(deviceName, fullOptionString);

                // The session is only a probe, so it is closed at once; whether it opened is what
                // decides the result.
                device.Close();

                return true;
            }
            catch (Exception)
            {
                // Any failure to open or close, whatever its type, is reported as false instead of
                // being propagated.
                return false;
            }
        }

        private string GetOpenSessionsInformation(GrpcDeviceServerIdentifier serverIdentifier, string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache)
        {
            // Without a cache, every call queries the manager directly.
            if (deviceIdToSessionInfoCache is null)
            {
                return GetOpenSessionsInformation(serverIdentifier, deviceName);
            }

            // The cache key uses the unmodified name and server, so names that differ only after a
            // comma get separate entries even though they resolve to the same query.
            return deviceIdToSessionInfoCache.GetOrAddSessionInfo(new DeviceIdentifier(deviceName, serverIdentifier),
                deviceId => GetOpenSessionsInformation(deviceId.Server, deviceId.Name));
        }

        private string GetOpenSessionsInformation(GrpcDeviceServerIdentifier serverIdentifier, string deviceName)
        {
            // Only the part before the first comma is queried; e.g. "DevA,DevB" becomes "DevA",
            // and a name without a comma is kept whole.
            deviceName = deviceName.Split(',').First();

            if (deviceName.Contains("5860"))
            {
                // Because device resource needs a channel number when we call GetOpenSessionsInformation
                deviceName += "/0";
            }

            // Registering first ensures the server's session dictionary exists and, for a remote
            // server, that its gRPC channel is wired into RFmx. RegisterServer returns early once
            // the server is registered, and it can throw for a disconnected remote server.
            GlobalHardwareSessionManager.Instance.RegisterServer(serverIdentifier, _grpcDeviceServerManager);
            string? sessionsInformation;
            GlobalHardwareSessionManager.Instance.GetOpenSessionsInformation(serverIdentifier, deviceName, out sessionsInformation);

            // This is an empty string when the driver call failed with a caught exception, because
            // the manager substitutes one.
            return sessionsInformation;
        }
    }
}
#pragma warning restore CA1812 // Avoid uninstantiated internal classes
