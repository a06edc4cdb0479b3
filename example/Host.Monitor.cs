/*
 * Holds the host's monitor-mode state and adds the commands that drive it: a debug session handle,
 * one filter object that the filter, poll and read commands share, and the last monitor mode set
 * or queried. Debugging re-casts _operations on every use, so once monitor-client replaces
 * _operations, every later command acts on the new client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.RFmx.InstrMX;

namespace Example
{
    /// <summary>Monitor and debug mode: a monitoring client on the device, its monitor mode and its snapshots.</summary>
    public sealed partial class Host
    {
        /// <summary>
        /// Only Filter changes this object; poll and read pass the same instance, so settings
        /// persist between commands.
        /// </summary>
        private readonly MonitorModeFilter _monitorModeFilter = new MonitorModeFilter();
        /// <summary>
        /// Starts Off; ConfigureMonitorMode updates it after a successful call and QueryMonitorMode
        /// overwrites it through ref.
        /// </summary>
        private MonitorMode _monitorMode = MonitorMode.Off;
        /// <summary>
        /// Null until the first debug-session open; a later open replaces it.
        /// </summary>
        private RFmxInstrMX _debugSession;

        /// <summary>
        /// The explicit cast throws InvalidCastException if the current operations object lacks the
        /// debug interface.
        /// </summary>
        private NationalInstruments.InstrumentFramework.Debug.IDriverOperations Debugging => (NationalInstruments.InstrumentFramework.Debug.IDriverOperations)_operations;

        static partial void AddMonitorCommands(Dictionary<string, Action<Host, string[]>> commands)
        {
            // Any word other than 'open' ends the session.
            commands.Add("debug-session", (host, args) => host.DebugSession(args[0] == "open"));
            commands.Add("monitor-client", (host, args) => host.CreateMonitorClient());
            commands.Add("monitor", (host, args) => host.ConfigureMonitorMode(OnOff(args[0])));
            commands.Add("monitor-status", (host, args) => host.QueryMonitorMode());
            // OnOff turns the word into a monitor mode for the privilege request, and the result
            // is printed as returned.
            commands.Add("debug-privilege", (host, args) => host._output.WriteLine($"debug privilege granted: {host.Debugging.TryRequestDebuggingPrivilege(OnOff(args[0]))}"));
            commands.Add("poll", (host, args) => host.Print("polled", () => host.Debugging.PollForMonitorModeSnapshots(host._monitorModeFilter)));
            commands.Add("read", (host, args) => host.StartMonitorModeRead());
            commands.Add("end-read", (host, args) => host.Print("read ended", () => host.Debugging.EndMonitorModeRead()));
            commands.Add("stop-monitoring", (host, args) => host.Print("monitoring stopped", () => host.Debugging.StopMonitoring()));
            commands.Add("device-changed", (host, args) => host._output.WriteLine($"device state changed: {host.Debugging.DeviceStateChanged()}"));
            commands.Add("unregister", (host, args) => host.UnregisterForMonitoringSnapshots());
            commands.Add("filter", (host, args) => host.Filter(args[0], args[1]));
        }

        /// <summary>
        /// 'on' selects DebugHardware and 'off' selects Off; the comparison is case-sensitive and
        /// any other word throws.
        /// </summary>
        private static MonitorMode OnOff(string value) =>
            value == "on" ? MonitorMode.DebugHardware : value == "off" ? MonitorMode.Off : throw new ArgumentException($"'{value}' is neither on nor off");

        /// <summary>A user's program opens (or ends) a high-priority session on the device: the debug session a monitoring client watches.</summary>
        private void DebugSession(bool open)
        {
            if (open)
            {
                _debugSession = RFmxInstrMX.BeginProgramSession(_device.DeviceName);
            }
            else
            {
                _debugSession.EndProgramSession();
            }

            _output.WriteLine($"debug session {(open ? "opened" : "ended")} on {_device.DeviceName}");
        }

        /// <summary>A second driver-operations object on the same device; the commands that follow act on it.</summary>
        private void CreateMonitorClient()
        {
            // The new object replaces _operations; the previous one is not closed here, and the
            // attribute list built earlier stays in use.
            _operations = (NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations)_factory.CreateDriverOperations(_deviceManager, _notifications, false);
            _output.WriteLine($"monitoring client on {_device.DeviceName}");
        }

        private void ConfigureMonitorMode(MonitorMode monitorMode)
        {
            // The monitor mode is set for every source the device reports.
            Debugging.ConfigureMonitorMode(monitorMode, _device.SourceIdentificationInformations.Select(information => information.Source));
            _monitorMode = monitorMode;
            _output.WriteLine($"monitor mode {monitorMode}");
        }

        private void QueryMonitorMode()
        {
            // Passing the field by ref lets the driver overwrite the stored mode, which is then
            // combined with the debug status to describe the instrument's debug state.
            Debugging.QueryMonitorMode(ref _monitorMode, out var debugStatus);
            _output.WriteLine($"monitor mode {_monitorMode}, debug status {debugStatus}, {MonitorModeUtility.GetInstrumentDebugState(_monitorMode, debugStatus)}");
        }

        /// <summary>What the host does when a monitoring client ends (after its close): the device's snapshot interest goes unless a session of the host is still on it.</summary>
        private void UnregisterForMonitoringSnapshots()
        {
            Debugging.UnregisterForMonitoringSnapshots(GrpcDeviceServerIdentifier.Default, _device.DeviceName);
            // Interest is checked afterwards with an empty first argument and the device name.
            _output.WriteLine($"snapshot interest in {_device.DeviceName}: {RFmxInstrMX.HasSnapshotInterest(string.Empty, _device.DeviceName)}");
        }

        /// <summary>Switches one of the monitor filters on with a value, or off.</summary>
        private void Filter(string kind, string value)
        {
            // Any value but 'off' turns the filter on with that value; 'off' turns it off and also
            // stores 'off' as the value, which Show hides.
            var on = value != "off";
            var filter = _monitorModeFilter;
            switch (kind)
            {
                case "port":
                    (filter.PortFilterEnabled, filter.PortFilterValue) = (on, value);
                    break;
                case "mode":
                    (filter.ModeFilterEnabled, filter.ModeFilterValue) = (on, value);
                    break;
                case "measurement":
                    (filter.MeasurementFilterEnabled, filter.MeasurementFilterValue) = (on, value);
                    break;
                default:
                    throw new ArgumentException($"'{kind}' is not port, mode or measurement");
            }

            // Disabled filters print as 'off' whatever their stored value.
            string Show(bool enabled, string text) => enabled ? text : "off";
            _output.WriteLine($"filter port {Show(filter.PortFilterEnabled, filter.PortFilterValue)}, mode {Show(filter.ModeFilterEnabled, filter.ModeFilterValue)}, " +
                $"measurement {Show(filter.MeasurementFilterEnabled, filter.MeasurementFilterValue)}");
        }

        private void StartMonitorModeRead()
        {
            // validated is printed only when a read has started.
            var reading = Debugging.TryStartMonitorModeRead(_monitorModeFilter, out var validated);
            _output.WriteLine(reading ? $"reading snapshot (validated {validated})" : "no snapshot to read");
        }
    }
}
