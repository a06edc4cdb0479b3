namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    /// <summary>
    /// Provides information about a mode.
    /// </summary>
    public interface IModeFactoryInformation
    {
        /// <summary>
        /// The name of the mode.
        /// </summary>
        /// <remarks>
        /// The name should match the name in RFmx so existing scripts are backwards-compatible.
        /// E.g. "NR"
        /// </remarks>
        string ModeName { get; }

        /// <summary>
        /// The display name of the mode.
        /// </summary>
        /// <remarks>
        /// The name should be descriptive. E.g. "5G NR"
        /// </remarks>
        string ModeDisplayName { get; }

        /// <summary>
        /// The RFMX personality ID of the mode.
        /// </summary>
        NationalInstruments.RFmx.InstrMX.RFmxInstrMXPersonalities ModeID { get; }

        /// <summary>
        /// The short name of the mode.
        /// </summary>
        /// <remarks>
        /// The name should match the name in RFmx so existing scripts are backwards-compatible.
        /// E.g. "NR"
        /// </remarks>
        string ModeShortDisplayName { get; }

        /// <summary>
        /// The minimum version of the RFmx software package that supports this mode.
        /// </summary>
        string MinimumVersion { get; }

        /// <summary>
        /// The package name to which this mode belongs.
        /// </summary>
        string PackageName { get; }

        /// <summary>
        /// A collection of names of registry entries that indicate that this mode is installed.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> RegistryLocations { get; }

        /// <summary>
        /// A collection of names of instrument models that support this mode.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> SupportedInstruments { get; }

        /// <summary>
        /// Defines the weight of this mode. Modes are sorted by weight in the user interface.
        /// </summary>
        double Weight { get; }

        /// <summary>
        /// A value indicating whether this mode is supported in the grpc remote device cases (where SupportedBuses attribute in the driver metadata is empty).
        /// </summary>
        bool SupportsRemoteDevices { get; }
    }
}
