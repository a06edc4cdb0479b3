// Stand-in for the host's resource string classes: each entry returns its own name.
namespace NationalInstruments.InstrumentFramework.Resources
{
    public static class Strings
    {
        public static string Simulated => nameof(Simulated);
        public static string Db => nameof(Db);
        public static string HzLabel => nameof(HzLabel);
        public static string PercentLabel => nameof(PercentLabel);
        public static string SecondsLabel => nameof(SecondsLabel);
        public static string NewDriverVersionErrorMessage => nameof(NewDriverVersionErrorMessage);
        public static string True => nameof(True);
        public static string False => nameof(False);
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Resources
{
    public static class Strings
    {
        public static string HowToUpdateBitfileMessage => nameof(HowToUpdateBitfileMessage);
        public static string LoadingCustomBitfileFailedWarningMessage => nameof(LoadingCustomBitfileFailedWarningMessage);
        public static string LoadingCustomBitfileFailedWarningTitle => nameof(LoadingCustomBitfileFailedWarningTitle);
        public static string LoadingCustomBitfileSucceededMessageTitle => nameof(LoadingCustomBitfileSucceededMessageTitle);
        public static string MaximumReferenceLevel => nameof(MaximumReferenceLevel);
        public static string MinimumReferenceLevel => nameof(MinimumReferenceLevel);
        public static string SharedResourceInUseErrorMessageHeader => nameof(SharedResourceInUseErrorMessageHeader);
        public static string SharedResourceInUseErrorTitle => nameof(SharedResourceInUseErrorTitle);
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn.Resources
{
    public static class Strings
    {
        public static string InvalidFrequencyRangeErrorTitle => nameof(InvalidFrequencyRangeErrorTitle);
        public static string InvalidValueErrorTitle => nameof(InvalidValueErrorTitle);
        public static string ListConfigurationNotDisplayedMessage => nameof(ListConfigurationNotDisplayedMessage);
        public static string ListConfigurationNotDisplayedMessageTitle => nameof(ListConfigurationNotDisplayedMessageTitle);
        public static string LoadS2PFile => nameof(LoadS2PFile);
        public static string LCCDisabledWarningDetails => nameof(LCCDisabledWarningDetails);
        public static string LCCDisabledWarningTitle => nameof(LCCDisabledWarningTitle);
        public static string Marker => nameof(Marker);
        public static string MarkerSetToNone => nameof(MarkerSetToNone);
        public static string TraceLabel => nameof(TraceLabel);
        public static string PlaybackDllNotFound => nameof(PlaybackDllNotFound);
        public static string ReadReferenceWaveformFailedMessage => nameof(ReadReferenceWaveformFailedMessage);
        public static string ReferenceWaveformSuccessfullyLoadedMessage => nameof(ReferenceWaveformSuccessfullyLoadedMessage);
        public static string AcquisitionWarningTitle => nameof(AcquisitionWarningTitle);
        public static string AutoLevelFailedMessage => nameof(AutoLevelFailedMessage);
        public static string ExportDriverConfigurationFailed => nameof(ExportDriverConfigurationFailed);
        public static string GrpcServerUnavailableError => nameof(GrpcServerUnavailableError);
        public static string GrpcUnimplementedError => nameof(GrpcUnimplementedError);
        public static string GrpcUnknownError => nameof(GrpcUnknownError);
        public static string IVISimulationNotSupportedError => nameof(IVISimulationNotSupportedError);
        public static string ImportConfigurationHigherVersionMessage => nameof(ImportConfigurationHigherVersionMessage);
        public static string ImportConfigurationVersionMismatchMessage => nameof(ImportConfigurationVersionMismatchMessage);
        public static string InvalidDataSource => nameof(InvalidDataSource);
        public static string LoadS2PFailed => nameof(LoadS2PFailed);
        public static string MonitorModeConnectionErrorMessage => nameof(MonitorModeConnectionErrorMessage);
        public static string MonitorModeConnectionErrorTitle => nameof(MonitorModeConnectionErrorTitle);
        public static string NoPeaksFoundWarningMessage => nameof(NoPeaksFoundWarningMessage);
        public static string NoPeaksFoundWarningTitle => nameof(NoPeaksFoundWarningTitle);
        public static string RFmxSessionCreationErrorMessage => nameof(RFmxSessionCreationErrorMessage);
        public static string RFmxSessionCreationErrorTitle => nameof(RFmxSessionCreationErrorTitle);
        public static string SelfCalValidityCheckWarningTitle => nameof(SelfCalValidityCheckWarningTitle);
        public static string DeembeddingNoTableLoaded => nameof(DeembeddingNoTableLoaded);
        public static string DeembeddingTableLoaded => nameof(DeembeddingTableLoaded);
    }
}
