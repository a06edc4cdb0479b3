/*
 * Static settings shared across the RFSigAn layer: driver option strings, default signal and
 * result names, fetch timeouts, lookup tables for trigger sources, limited-configuration-change
 * modes and reference-level units, and lists of driver error codes. ExceptionExtensions finds
 * several of these error-code lists as substrings of exception messages. Members written with =>
 * build a new collection on every read, so a caller may change what it gets without affecting
 * anyone else. Members written with { get; } = are created once and the same instance is shared by
 * every reader.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class Constants
    {
        /// <summary>
        /// Built once, when the type is first used, by joining the Simulated resource string with
        /// "RFSA".
        /// </summary>
        public static string DeviceNameForDemoMode { get; } = Strings.Simulated + "RFSA";
        public const string InstrumentFolder = "Instr Settings";
        /// <summary>
        /// Differs from OptionStringForStandAlone only in SessionAccess, which is 1 here and 0
        /// there.
        /// </summary>
        public const string OptionStringForDebug = "RFmxSetup=SpecialClient:1; SessionAccess:1";
        public const string OptionStringForStandAlone = "RFmxSetup=SpecialClient:1; SessionAccess:0";
        /// <summary>
        /// Each key maps to itself. The default trigger entry uses the const value, so PXI_Trig0
        /// sits between PFI1 and PXI_Trig1 even though it is declared further down.
        /// </summary>
        public static Dictionary<string, string> DigitalEdgeSourceValuesDictionary => new Dictionary<string, string>
        {
            {"PFI0", "PFI0"},
            {"PFI1", "PFI1"},
            {DigitalEdgeSourceDefaultValue, DigitalEdgeSourceDefaultValue},
            {"PXI_Trig1", "PXI_Trig1"},
            {"PXI_Trig2", "PXI_Trig2"},
            {"PXI_Trig3", "PXI_Trig3"},
            {"PXI_Trig4", "PXI_Trig4"},
            {"PXI_Trig5", "PXI_Trig5"},
            {"PXI_Trig6", "PXI_Trig6"},
            {"PXI_Trig7", "PXI_Trig7"},
            {"PXI_STAR", "PXI_STAR"},
            {"PXIe_DStarB", "PXIe_DStarB"},
            {"TimerEvent", "TimerEvent"}
        };
        /// <summary>
        /// The {0} slot, and {1} in the simulation strings below, are composite-format placeholders
        /// that callers fill in before passing the string to the driver.
        /// </summary>
        public const string OptionStringForStandAloneWithBitfile = "RFmxSetup=SpecialClient:1; SessionAccess:0; Bitfile:{0}";
        public const string OptionStringForSimulation = "Simulate=1, RFmxSetup=Model:{0}";
        public const string OptionStringForSimulationWithAdditionalSetup = "Simulate=1, RFmxSetup=Model:{0};{1}";
        public const string OptionStringForAnalysisFromFile = "AnalysisOnly=1";
        public const string DefaultSignalName = "";
        public const string DefaultSignalSpecifier = "default@";
        public const string DefaultResultName = "";
        public const string DefaultResultSpecifier = "**Result";
        public const string DigitalEdgeSourceDefaultValue = "PXI_Trig0";
        public const double FetchTimeout = 2.0;
        // First time sync to complete must be much smaller than sync to complete for RFmxSA to return the expected error codes.
        public const double FetchTimeOutForFirstTimeSync = 0.1;
        public const string IQPowerEdgeSourceDefaultValue = "0";
        /// <summary>
        /// These two separators match the layout of the option strings above, such as
        /// "SpecialClient:1; SessionAccess:1".
        /// </summary>
        public const string OptionStringValueSeparator = ":";
        public const string OptionStringPropertySeparator = "; ";
        public const string DefaultCalibrationPlane = "";
        public const string DefaultTable = "";
        public const long LimitedConfigurationChangeDisabledValue = 0;

        /// <summary>
        /// Key 0 is tied to LimitedConfigurationChangeDisabledValue, so changing that const also
        /// changes the "Disabled" key.
        /// </summary>
        public static Dictionary<long, string> DefaultLimitedConfigurationChangeAttributeSupportedEnumValuePairs => new Dictionary<long, string>
        {
            { LimitedConfigurationChangeDisabledValue, "Disabled"},
            { 1, "No Change" },
            { 2, "Frequency" },
            { 3, "Reference Level"},
            { 4, "Freq and Ref Level"},
            { 5, "Selected Ports, Freq and Ref Level"},
        };

        public const string RFSigAnHelpSourceIdentifier = "RFSigAn.";
        public const int SelfCalValidityCheckWarningCode = 377906;
        public const ulong DefaultProductIdForDemoMode = 31121;

        /// <summary>
        /// These are arrays built once and shared, unlike the IList members below, which build a
        /// new list on every read.
        /// </summary>
        public static IEnumerable<string> DriverErrorCodesForInvalidValue { get; } = new[] { "-1074135024" };
        public static IEnumerable<string> DriverErrorCodesForInvalidFrequencyRange { get; } = new[] { "-380433" };
        /// <summary>
        /// "-379906" also appears in DriverErrorCodesForDebugDisabled, so a message holding that
        /// code makes both IsSessionInvalid and IsDebugDisabled return true.
        /// </summary>
        public static IList<string> DriverErrorCodesForInvalidSession => new List<string> { "-379900", "-379906", "-379902", "-380593", "-380598", "-380489" };
        public static IList<string> DriverErrorCodesForDebugDisabled => new List<string> { "-379906" };
        public static IList<string> DriverErrorCodesForMeasurementTimeout => new List<string> { "-380401" };
        public static IList<string> DriverErrorCodesForInsuffecientPrivilege => new List<string> { "-379904" };
        public static IList<string> DriverErrorCodesForUnavailableTrace => new List<string> { "-380408", "-379321", "-379353" };
        public static IList<string> DriverErrorCodesForMeasurementAbort => new List<string> { "-380432" };
        public static Dictionary<string, IList<string>> EmptyAttributeTagsByGroupDictionary => new Dictionary<string, IList<string>>();

        public const int MeasurementModeCalibrateValue = 1;
        public static IEnumerable<string> DriverErrorCodesForSharedResourceInUse { get; } = new[] { "-1074097852" };
        /// <summary>
        /// A single shared instance, so any change made to it is seen by every later reader.
        /// </summary>
        public static Dictionary<string, long> ReferenceLevelUnitToInstrMXPowerUnitMapping { get; } = new Dictionary<string, long>
        {
            { "dBm", 0 },
            { "dBW", 2 },
            { "dBV", 3 },
            { "dBmV", 4 },
            { "dBuV", 5 },
            { "W", 6 },
            { "Volts", 7 },
            { "Volts Squared", 8 },
            { "VoltsPeakToPeak", 10 },
        };
        public const string ChannelName = "";
        public const string JsonKeyPropertyDelimiter = ".";
        public const string RFmxConfigFileExtension = ".rfmxconfig";
        /// <summary>
        /// default of int is 0.
        /// </summary>
        public const int NoOpIdentifier = default;
    }
}
