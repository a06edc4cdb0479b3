// Stand-in for the host framework's core contracts (units, formatting, capabilities, errors and
// notifications): the members that the plug-in calls or implements.
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>How a double is shown; the project uses several spellings of the same modes.</summary>
    public enum DoubleFormattingMode
    {
        SignificantDigits = 0,
        FixedDigits = SignificantDigits,
        DigitsAfterDecimal = 1,
        NumberOfDigits = DigitsAfterDecimal,
        UseDecimalPlaces = DigitsAfterDecimal,
        Decimal = DigitsAfterDecimal,
        SmartDigits = 2,
        SmartPrecision = SmartDigits,
        Automatic = SmartDigits,
    }

    public enum MetricValueFormat
    {
        Nominal,
        FloorWithPlusSign,
    }

    public interface IUnits
    {
        Units BaseUnits { get; }

        string UnitsLabel { get; }

        string FormattedUnits { get; }
    }

    /// <summary>A device's capabilities, as the attribute state checkers read them.</summary>
    public interface IDeviceCapabilities
    {
        RFSigAn.IAmplitudeCapabilities AmplitudeCapabilities { get; }

        RFSigAn.IBandwidthCapabilities BandwidthCapabilities { get; }

        RFSigAn.IFrequencyCapabilities FrequencyCapabilities { get; }

        RFSigAn.ISystemCapabilities SystemCapabilities { get; }

        RFSigAn.IMultiPointNoiseCalibrationCapabilities MultiPointNoiseCalibrationCapabilities { get; }
    }

    public interface IInstrumentInformation
    {
    }

    public interface IErrorInformation
    {
        string Title { get; }

        string ShortDescription { get; }

        string LongDescription { get; }

        int Code { get; }
    }

    public delegate IErrorInformation TranslateErrorDelegate(Exception error, string title, IInstrumentInformation instrumentInformation);

    public interface IExceptionTranslator
    {
        TranslateErrorDelegate ErrorDelegate { get; }

        bool CanTranslate(Exception error);

        NotificationIdentifier NotificationIdentifier(Exception error);
    }

    /// <summary>Names one kind of notification; equal when the names are equal.</summary>
    public sealed record NotificationIdentifier(string Name)
    {
        public static NotificationIdentifier AcquisitionWarning { get; } = new NotificationIdentifier(nameof(AcquisitionWarning));

        public static NotificationIdentifier DriverWarning { get; } = new NotificationIdentifier(nameof(DriverWarning));

        public static NotificationIdentifier DriverMessage { get; } = new NotificationIdentifier(nameof(DriverMessage));
    }

    public static class Notifications
    {
        public static NotificationIdentifier DriverExceptionNotificationID { get; } = new NotificationIdentifier(nameof(DriverExceptionNotificationID));
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>A signal analyzer's capabilities, as the host and the plug-in read them.</summary>
    public interface IDeviceCapabilities : InstrumentFramework.IDeviceCapabilities
    {
        string DeviceName { get; }

        string ProductName { get; }

        ulong ProductIdentifier { get; }

        string DeviceForPinMapMatching { get; }

        bool IviSimulationSupported { get; }

        string ModelNameForSimulation { get; }

        string SimulationSetup { get; }

        RF.Calibration.ISelfCalCapabilities SelfCalCapabilities { get; }

        IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations { get; }

        IModeManager CreateModeManager();
    }

    public interface IMeasurementResultsFormatter
    {
    }
}

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// What a driver error means while monitoring. The names that attribute code tests before it
    /// rethrows all stand for the retry bit that the error classification sets.
    /// </summary>
    [Flags]
    public enum MonitorModeExceptionFlags
    {
        None = 0,
        ForceRetry = 1,
        ForceReset = 2,
        IsSessionInvalidException = 4,
        IsResourceReservedException = 8,
        Dump = ForceRetry,
        Fatal = ForceRetry,
        IgnoreException = ForceRetry,
        QueryRethrow = ForceRetry,
        RethrowException = ForceRetry,
        ThrowException = ForceRetry,
        TemporarilyUnavailable = ForceRetry,
        AttributeUnavailable = ForceRetry,
    }

    public class DebugControllerModeNotSupportedException : Exception
    {
        public DebugControllerModeNotSupportedException(string message) : base(message)
        {
        }
    }
}
