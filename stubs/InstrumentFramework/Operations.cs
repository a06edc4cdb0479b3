// Stand-in for the host framework's driver-operations contracts and the types they pass.
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    public interface IDeviceManager
    {
        IDeviceCapabilities GetDeviceCapabilities(string deviceName);
    }

    public interface IDriverOperations
    {
        IDeviceManager DeviceManager { get; }
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public interface IDriverOperations : InstrumentFramework.IDriverOperations
    {
    }
}

namespace NationalInstruments.InstrumentFramework.Debug
{
    public interface IDriverOperations
    {
    }

    public interface IDebugStateOperations
    {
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
    public interface ISelfCalOperations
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
