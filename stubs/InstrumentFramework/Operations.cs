// Stand-in for the host framework's driver-operations contracts and the types they pass.
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>The host's devices: their capabilities by name or by source.</summary>
    public interface IDeviceManager
    {
        IDeviceCapabilities GetDeviceCapabilities(string deviceName);

        IDeviceCapabilities GetDeviceCapabilitiesForSource(SourceIdentificationInformation source);

        void GetModelNamesForSource(string source, out string deviceModelName, out string accessoryModelName);
    }

    /// <summary>The host's plain device manager: the devices it created, by name.</summary>
    public sealed class DeviceManager : IDeviceManager
    {
        private readonly Dictionary<string, IDeviceCapabilities> _devices = new Dictionary<string, IDeviceCapabilities>();

        public void Add(string deviceName, IDeviceCapabilities deviceCapabilities) => _devices[deviceName] = deviceCapabilities;

        public IDeviceCapabilities GetDeviceCapabilities(string deviceName) => _devices[deviceName];

        public IDeviceCapabilities GetDeviceCapabilitiesForSource(SourceIdentificationInformation source) => GetDeviceCapabilities(source.Source.GetDeviceNameFromChannelSource());

        public void GetModelNamesForSource(string source, out string deviceModelName, out string accessoryModelName)
        {
            deviceModelName = (GetDeviceCapabilities(source.GetDeviceNameFromChannelSource()) as RFSigAn.IDeviceCapabilities)?.ProductName ?? string.Empty;
            accessoryModelName = string.Empty;
        }
    }

    /// <summary>What the host asks of a driver's operations for one task.</summary>
    public interface IDriverOperations
    {
        IDeviceManager DeviceManager { get; }

        ISessionParameters SessionParameters { get; }

        void Initialize(string taskName, bool reset);

        void Start();

        void Stop();

        void ValidateConfiguration();

        void ClearConfiguration(string taskName);

        void Close();

        void Abort();

        void ImportConfiguration(string configuration);

        void ExportConfiguration(string name, out string configuration, out string configurationFormat);

        void ExportConfigurationFile(string directoryName, string filePrefix);
    }

    public abstract class BaseDriverOperations : IDriverOperations
    {
        public abstract IDeviceManager DeviceManager { get; }

        public abstract ISessionParameters SessionParameters { get; }

        public abstract void Initialize(string taskName, bool reset);

        public abstract void Start();

        public abstract void Stop();

        public abstract void ValidateConfiguration();

        public abstract void ClearConfiguration(string taskName);

        public abstract void Close();

        public abstract void Abort();

        public abstract void ImportConfiguration(string configuration);

        public abstract void ExportConfiguration(string name, out string configuration, out string configurationFormat);

        public abstract void ExportConfigurationFile(string directoryName, string filePrefix);

        /// <summary>The path of a new configuration file: the name in the directory, numbered when taken.</summary>
        protected string GetExportConfigurationFilePath(string directoryName, string fileName, string extension)
        {
            var path = System.IO.Path.Combine(directoryName, fileName + extension);
            for (var index = 1; System.IO.File.Exists(path); index++)
            {
                path = System.IO.Path.Combine(directoryName, $"{fileName} ({index}){extension}");
            }

            return path;
        }
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>What the host asks of a signal analyzer's operations.</summary>
    public partial interface IDriverOperations : InstrumentFramework.IDriverOperations
    {
        void InitializeSessionIfNecessaryForStandaloneMode(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<SourceIdentificationInformation> sourceIdentificationInformations, MICapabilities.Common.Internal.SessionType preferredSessionType, DataSource dataSource);

        void EnableModeWithDefaultSignal(string mode);

        void UpdateMode(string currentMode);

        void Initiate();

        void CheckMeasurementStatus(out MeasurementStatus measurementStatus);

        void WaitForAcquisitionComplete(double timeout, out bool completed);

        void ResetSession();
    }
}

namespace NationalInstruments.InstrumentFramework.Debug
{
    public partial interface IDriverOperations
    {
    }

    /// <summary>What the debug state machine asks of its owner.</summary>
    public interface IDebugStateOperations
    {
        bool DoesHighPrioritySessionExist();
    }
}

namespace NationalInstruments.InstrumentFramework.RF
{
    public enum PortConnectionType
    {
        SingleSite,
        Muxed,
        MuxedDebugRequired,
        Terminated,
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Calibration
{
    public partial interface ISelfCalOperations
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RF
{
    public enum SParameterOrientation
    {
        Normal,
        Reversed,
    }

    /// <summary>An instrument port, with the de-embedding that a pin map gives it; equal by value.</summary>
    public sealed record Port(string PortName, string DisplayAliasWithoutSite, string DisplayAlias, string DeembeddingFilePath,
        string DeembeddingTableName, SParameterOrientation DeembeddingOrientation, PortConnectionType PortConnectionType)
    {
        public Port(string portName)
            : this(portName, portName, portName, string.Empty, string.Empty, SParameterOrientation.Normal, PortConnectionType.SingleSite)
        {
        }

        public override string ToString() => DisplayAlias;
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>A trace of (x, y) points with their axis units.</summary>
    public class PointWaveform
    {
        public PointWaveform(double[] xValues, double[] yValues, string channelName = "")
        {
            XValues = xValues;
            YValues = yValues;
            ChannelName = channelName;
        }

        public double[] XValues { get; }

        public double[] YValues { get; }

        public string ChannelName { get; }

        public int SampleCount => YValues.Length;

        public IUnits XUnits { get; private set; }

        public IUnits YUnits { get; private set; }

        public void UpdateUnits(IUnits xUnits, IUnits yUnits)
        {
            XUnits = xUnits;
            YUnits = yUnits;
        }
    }
}
