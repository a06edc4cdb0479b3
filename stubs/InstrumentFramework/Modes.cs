// Stand-in for the host framework's signal-analyzer mode contract, session/measurement contracts, pin map, de-embedding and calibration parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NationalInstruments.RFmx.InstrMX;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>A saved state that an attribute owner hands back to the host.</summary>
    public interface IMemento
    {
    }

    /// <summary>The pin map loaded in the host: its file and the instrument connections it names.</summary>
    public interface IPinMapService
    {
        bool FileIsValid { get; }

        bool IsActive { get; }

        string FilePath { get; }

        IEnumerable<IConnection> Connections { get; }
    }

    /// <summary>The host's pin map service: it holds the connections the host gives it; with none, no pin map is loaded.</summary>
    public sealed class PinMapService : IPinMapService
    {
        private readonly List<IConnection> _connections = new List<IConnection>();

        public bool FileIsValid => _connections.Count > 0;

        public bool IsActive => _connections.Count > 0;

        /// <summary>No pin map file: a relative de-embedding path is relative to the current folder.</summary>
        public string FilePath => string.Empty;

        public IEnumerable<IConnection> Connections => _connections;

        public void AddConnection(string pinName, int[] siteNumbers, string instrumentName, string portName, string deembeddingFilePath)
            => _connections.Add(new Connection(new Pin(pinName), siteNumbers, instrumentName, portName, deembeddingFilePath, string.Empty));

        private sealed record Pin(string Name) : IPin;

        private sealed record Connection(IPin Pin, int[] SiteNumbers, string InstrumentName, string PortName, string DeembeddingFilePath,
            string DeembeddingOrientation) : IConnection;
    }
}

namespace NationalInstruments.Semiconductor.Specifications
{
    public interface IPin
    {
        string Name { get; }
    }

    /// <summary>One pin-map connection: a pin on some sites wired to an instrument port.</summary>
    public interface IConnection
    {
        IPin Pin { get; }

        int[] SiteNumbers { get; }

        string InstrumentName { get; }

        string PortName { get; }

        string DeembeddingFilePath { get; }

        /// <summary>The orientation text of the pin map ("Normal" or "Reversed"); empty means Normal.</summary>
        string DeembeddingOrientation { get; }
    }
}

namespace NationalInstruments.InstrumentFramework.RF
{
    /// <summary>Names and looks up the site/pin aliases and de-embedding data of pin-map connections.</summary>
    public static class PinSiteUtility
    {
        public static IEnumerable<IConnection> GetConnectionsMatchingPortAndInstrumentName(string portName, string instrumentName, IPinMapService pinMapService)
        {
            if (pinMapService == null || !pinMapService.FileIsValid || pinMapService.Connections == null)
            {
                return Enumerable.Empty<IConnection>();
            }
            return pinMapService.Connections
                .Where(connection => string.Equals(connection.PortName, portName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(connection.InstrumentName, instrumentName, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        public static string CreateSitePinAliasForConnection(IConnection connection)
        {
            return $"Site{string.Join(",", connection.SiteNumbers)}/{connection.Pin.Name}";
        }

        public static string CreateDisplayAliasForConnections(IEnumerable<string> aliases)
        {
            return string.Join(", ", aliases.Distinct());
        }

        public static string CreateDeembeddingTableNameWithSFPNamingScheme(string pinName, string siteNumber)
        {
            return $"{pinName}_Site{siteNumber}";
        }

        public static SParameterOrientation GetSParameterOrientationFromConnection(IConnection connection)
        {
            return Enum.TryParse(connection.DeembeddingOrientation, true, out SParameterOrientation orientation)
                ? orientation
                : SParameterOrientation.Normal;
        }

        /// <summary>A relative path in the pin map is relative to the pin map file's folder.</summary>
        public static string GetDeembeddingFullFilePath(string deembeddingFilePath, IPinMapService pinMapService)
        {
            if (string.IsNullOrEmpty(deembeddingFilePath) || Path.IsPathRooted(deembeddingFilePath))
            {
                return deembeddingFilePath;
            }
            string pinMapFolder = string.IsNullOrEmpty(pinMapService?.FilePath) ? string.Empty : Path.GetDirectoryName(Path.GetFullPath(pinMapService.FilePath));
            return Path.GetFullPath(Path.Combine(pinMapFolder, deembeddingFilePath));
        }
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Deembedding
{
    public enum InterpolationType
    {
        Nearest,
        Linear,
        Spline,
        High,
    }

    public enum LinearInterpolationFormat
    {
        RectilinearCartesian,
        PolarMagnitudeAndPhase,
        PolarMagnitudeDBAndPhase,
    }

    /// <summary>What to load into an external attenuation table from an S2P file, in the driver's terms.</summary>
    public sealed class DeembeddingParameters
    {
        public DeembeddingParameters(
            string deembeddingFileFullPath,
            string port,
            string deembeddingCalibrationPlaneName,
            string deembeddingTableName,
            bool activeDeembeddingTable,
            RF.SParameterOrientation sParameterOrientation,
            InterpolationType interpolationType,
            LinearInterpolationFormat linInterpolationFormat,
            bool isInterpolationTypeSupported = true)
        {
            S2pFilePath = deembeddingFileFullPath;
            Port = port;
            CalibrationPlaneName = deembeddingCalibrationPlaneName;
            TableName = deembeddingTableName;
            ActiveDeembeddingTable = activeDeembeddingTable;
            SParameterOrientation = ToDriverOrientation(sParameterOrientation);
            InterpolationType = interpolationType;
            LinearInterpolationFormat = ToDriverFormat(linInterpolationFormat);
            IsInterpolationTypeSupported = isInterpolationTypeSupported;
        }

        public string S2pFilePath { get; }

        public string Port { get; }

        public string CalibrationPlaneName { get; }

        public string TableName { get; }

        public bool ActiveDeembeddingTable { get; }

        public RFmxInstrMXSParameterOrientation SParameterOrientation { get; }

        public InterpolationType InterpolationType { get; }

        public RFmxInstrMXLinearInterpolationFormat LinearInterpolationFormat { get; }

        public bool IsInterpolationTypeSupported { get; }

        private static RFmxInstrMXSParameterOrientation ToDriverOrientation(RF.SParameterOrientation orientation)
        {
            return orientation == RF.SParameterOrientation.Reversed
                ? RFmxInstrMXSParameterOrientation.Port2TowardsDut
                : RFmxInstrMXSParameterOrientation.Port1TowardsDut;
        }

        private static RFmxInstrMXLinearInterpolationFormat ToDriverFormat(Deembedding.LinearInterpolationFormat format)
        {
            switch (format)
            {
                case Deembedding.LinearInterpolationFormat.PolarMagnitudeAndPhase:
                    return RFmxInstrMXLinearInterpolationFormat.MagnitudeAndPhase;
                case Deembedding.LinearInterpolationFormat.PolarMagnitudeDBAndPhase:
                    return RFmxInstrMXLinearInterpolationFormat.MagnitudeDBAndPhase;
                default:
                    return RFmxInstrMXLinearInterpolationFormat.RealAndImaginary;
            }
        }
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Calibration
{
    /// <summary>The self-calibration steps the user chose to omit.</summary>
    public sealed class SelfCalStepsToOmitParameters
    {
        public bool PreselectorAlignment { get; set; }

        public bool GainReference { get; set; }

        public bool IFFlatness { get; set; }

        public bool DigitizerSelfCalSupported { get; set; }

        public bool LOSelfCalSupported { get; set; }

        public bool AmplitudeAccuracy { get; set; }

        public bool ResidualLOPower { get; set; }

        public bool ImageSuppression { get; set; }

        public bool SynthesizerAlignment { get; set; }

        public bool DCOffset { get; set; }
    }

    /// <summary>The frequency and power range of a ranged self-calibration.</summary>
    public sealed class SelfCalRangeParameters
    {
        public SelfCalRangeParameters(double minimumFrequency, double maximumFrequency, double minimumPowerLevel, double maximumPowerLevel)
        {
            MinimumFrequency = minimumFrequency;
            MaximumFrequency = maximumFrequency;
            MinimumPowerLevel = minimumPowerLevel;
            MaximumPowerLevel = maximumPowerLevel;
        }

        public double MinimumFrequency { get; }

        public double MaximumFrequency { get; }

        public double MinimumPowerLevel { get; }

        public double MaximumPowerLevel { get; }
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Attributes
{
    /// <summary>The custom-bitfile setting: one host preference per instrument model.</summary>
    public static class BitfileAttribute
    {
        public static string GetPreferenceName(string modelName)
        {
            return $"CustomBitfile.{modelName}";
        }
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>The attribute lists, panels and measurements the host asks of an instrument, by mode.</summary>
    public interface IModeManager
    {
        IEnumerable<string> SupportedModes { get; }

        string DefaultMode { get; }

        IEnumerable<IDriverAttribute> CreateModeAttributes(string mode, AttributeCreationInfo attributeCreationInfo);

        IEnumerable<string> GetDataCaptureConfigurationAttributesTag(string mode);

        IEnumerable<IRepeatedAttributesCollection> CreateModeRepeatedAttributesCollections(string mode, IEnumerable<IDriverAttribute> modeAttributes);

        IMarkerCollection CreateModeMarkerCollection(string mode);

        IModeSettingsPanel CreateModeSettingsPanel(string mode);

        IEnumerable<IMeasurement> CreateMeasurements(string mode, IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection, AttributeCreationInfo attributeCreationInfo);

        IEnumerable<IDriverAttribute> GetAttributesThatOverrideDriverDefault(string mode, IDictionary<string, IDriverAttribute> modeAttributesByTag, IDictionary<string, IRepeatedAttributesCollection> modeRepeatedAttributesCollectionsByIndexTag);

        IEnumerable<IDriverAttribute> GetAttributesThatNeedToBeQueriedInErroredState(string mode, IDictionary<string, IDriverAttribute> modeAttributesByTag, IEnumerable<IDriverAttribute> attributes);

        IEnumerable<IDriverAttribute> GetSFPOnlyAttributesThatParticipateInExchangeConfiguration(string mode, IDictionary<string, IDriverAttribute> modeAttributesByTag);

        void ResetUIOnlyAttributes(string mode, IDictionary<string, IDriverAttribute> modeAttributesByTag, AttributeResetReason attributeResetReason);

        IEnumerable<InstrumentFramework.IAttribute> GetAttributesInvalidatingConfiguration(string mode, IDictionary<string, IDriverAttribute> modeAttributesByTag);

        string GetModeDisplayName(string mode);

        string GetModeShortDisplayName(string mode);

        IEnumerable<string> GetSupportedMeasurements(string mode);

        bool IsCaptureRawIQDataSupported(string mode);

        bool IsImportGenerationConfigurationFileSupported(string mode);

        string GetSelectedPortAttributeTag(string mode);

        bool IsSelectedPortSupported(string mode);

        bool IsForceAllTracesEnabledSupported(string mode);
    }

    public interface IMeasurement
    {
        string Name { get; }
    }

    public interface IMarkerCollection
    {
    }

    /// <summary>What the host hands to the code that creates attributes.</summary>
    public sealed class AttributeCreationInfo
    {
        public AttributeCreationInfo(IPinMapService pinMapService)
        {
            PinMapService = pinMapService;
        }

        public IPinMapService PinMapService { get; }
    }

    /// <summary>Why the host resets the UI-only attributes of a mode.</summary>
    public enum AttributeResetReason
    {
        ResetSession,
        ImportConfiguration,
    }

    /// <summary>Which monitored snapshots the host wants to see.</summary>
    public interface IMonitorModeFilter
    {
        bool PortFilterEnabled { get; }

        string PortFilterValue { get; }

        bool ModeFilterEnabled { get; }

        string ModeFilterValue { get; }

        bool MeasurementFilterEnabled { get; }

        string MeasurementFilterValue { get; }
    }

    public enum DataSource
    {
        Hardware,
        File,
    }

    public enum MeasurementStatus
    {
        NotDone,
        InProgress,
        Complete,
    }

    public enum SignalConfigurationType
    {
        None,
        SingleSignal,
        List,
    }

    /// <summary>A mode's spectral emission mask type (the member that a state checker names).</summary>
    public enum StandardMaskType
    {
        ThirdGppUserDefinedWithinBsUpper,
    }

    /// <summary>A mode's occupied-bandwidth measurement method (the member that a state checker names).</summary>
    public enum OBWMeasurementMethod
    {
        Sequential,
    }

    /// <summary>What the open session holds: the active signal or list and the loaded modes.</summary>
    public interface ISessionConfiguration
    {
        SignalConfigurationType ActiveSignalConfigurationType { get; }

        string ActiveSignalModeName { get; }

        IEnumerable<string> LoadedModeNames { get; }

        bool SignalExists { get; }

        bool ListExists { get; }
    }

    /// <summary>A debug participant tried to change the mode before monitor mode was on.</summary>
    public class StartInMonitorModeUponLaunchException : Exception
    {
        public StartInMonitorModeUponLaunchException()
        {
        }
    }

    /// <summary>A configuration file was written by a version the driver cannot read.</summary>
    public class FileVersionMismatchException : Exception
    {
        public FileVersionMismatchException(string message)
            : base(message)
        {
        }
    }

    /// <summary>A commit found the configuration invalid although the driver reported no error.</summary>
    public class InvalidateConfigurationOnNoErrorException : Exception
    {
        public InvalidateConfigurationOnNoErrorException()
        {
        }
    }
}
