// Stand-in for the host framework's monitor-mode filter: the host's plain settings of which monitored snapshots to show.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>The filters the host user set; nothing is filtered until one is enabled.</summary>
    public sealed class MonitorModeFilter : IMonitorModeFilter
    {
        public bool PortFilterEnabled { get; set; }

        public string PortFilterValue { get; set; } = string.Empty;

        public bool ModeFilterEnabled { get; set; }

        public string ModeFilterValue { get; set; } = string.Empty;

        public bool MeasurementFilterEnabled { get; set; }

        public string MeasurementFilterValue { get; set; } = string.Empty;
    }
}
