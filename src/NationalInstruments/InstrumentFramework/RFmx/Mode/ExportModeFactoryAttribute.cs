using System;
using System.ComponentModel.Composition;
using NationalInstruments.InstrumentFramework.RFmx.Internal;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    /// <summary>
    /// Exports a factory server for the mode factory.
    /// </summary>
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportModeFactoryAttribute : ExportAttribute, IModeFactoryInformation
    {
        /// <summary>
        /// Initializes a new instance of the ExportModeFactoryAttribute class.
        /// </summary>
        /// <param name="modeName">Mode name</param>
        /// <param name="modeID">mode  ID</param>
        /// <param name="modeDisplayName">mode display name</param>
        /// <param name="modeShortDisplayName">mode short display name</param>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="registryLocation">mode registry location</param>
        /// <param name="supportedInstrument">Supported instrument name</param>
        /// <param name="weight">Calculation order weight</param>
        /// <param name="supportsRemoteDevices">Whether the mode supports remote devices</param>
        public ExportModeFactoryAttribute(string modeName, RFmxInstrMXPersonalities modeID, string modeDisplayName, string modeShortDisplayName, string packageName, string registryLocation, string supportedInstrument, double weight, bool supportsRemoteDevices)
            : this(modeName, modeID, modeDisplayName, modeShortDisplayName, packageName, new string[] { registryLocation }, new string[] { supportedInstrument }, weight, supportsRemoteDevices)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExportModeFactoryAttribute class.
        /// </summary>
        public ExportModeFactoryAttribute(string modeName, RFmxInstrMXPersonalities modeID, string modeDisplayName, string modeShortDisplayName, string packageName, string[] registryLocations, string[] supportedInstruments, double weight, bool supportsRemoteDevices)
           : base(typeof(IModeFactory))
        {
            // Each property here becomes MEF export metadata read through IModeFactoryInformation.
            // A property added without a matching interface member is not available to importers.
            ModeName = modeName;
            ModeID = modeID;
            ModeDisplayName = modeDisplayName;
            ModeShortDisplayName = modeShortDisplayName;
            PackageName = packageName;
            // With the single-value constructor this holds a one-element array.
            RegistryLocations = registryLocations;
            SupportedInstruments = supportedInstruments;
            // Weight sets the order in which modes process a convert stack.
            Weight = weight;
            SupportsRemoteDevices = supportsRemoteDevices;
        }

        /// <summary>
        /// Gets the mode name
        /// </summary>
        public string ModeName { get; }

        /// <summary>
        /// Gets the mode display name.
        /// </summary>
        public string ModeDisplayName { get; }

        /// <summary>
        /// Gets the mode short display name.
        /// </summary>
        public string ModeShortDisplayName { get; }

        /// <summary>
        /// Gets the mode ID.
        /// </summary>
        public RFmxInstrMXPersonalities ModeID { get; }

        /// <summary>
        /// Gets the minimum version
        /// </summary>
        public string MinimumVersion
        {
            // This is the same for every mode, because it always comes from BaseDriverFactory and
            // not from a constructor argument.
            get { return RFmx.Internal.BaseDriverFactory.MinimumDriverVersion; }
        }

        /// <summary>
        /// Gets the name of the Package containing mode information
        /// </summary>
        public string PackageName { get; }

        /// <summary>
        /// Gets the registry locations.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> RegistryLocations { get; }

        /// <summary>
        /// Gets the supported instruments.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> SupportedInstruments { get; }

        /// <summary>
        /// Gets the weight. Use to determine the order in which modes will be
        /// used for processing a convert stack
        /// </summary>
        public double Weight { get; }

        /// <summary>
        /// Gets a Boolean value indicating whether the mode supports remote devices
        /// </summary>
        public bool SupportsRemoteDevices { get; }
    }
}
