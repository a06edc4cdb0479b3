// Stand-in for the host framework's debug driver-operations contract: the monitor and debug members the host calls.
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.Debug
{
    public partial interface IDriverOperations
    {
        void ConfigureMonitorMode(MonitorMode newMonitorMode, IEnumerable<string> activeSources);

        void QueryMonitorMode(ref MonitorMode newMonitorMode, out DebugStatus debugStatus);

        bool TryRequestDebuggingPrivilege(MonitorMode debugPrivilege);

        void PollForMonitorModeSnapshots(IMonitorModeFilter monitorModeFilter);

        bool TryStartMonitorModeRead(IMonitorModeFilter monitorModeFilter, out bool validated);

        void EndMonitorModeRead();

        void StopMonitoring();

        bool DeviceStateChanged();

        void UnregisterForMonitoringSnapshots(GrpcDeviceServerIdentifier serverIdentifier, string resourceName);
    }
}
