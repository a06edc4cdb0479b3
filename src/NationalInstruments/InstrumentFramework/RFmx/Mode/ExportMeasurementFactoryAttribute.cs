using System;
using System.ComponentModel.Composition;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    /// <summary>
    /// Exports a factory server for the measurement factory.
    /// </summary>
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportMeasurementFactoryAttribute : ExportAttribute, IMeasurementFactoryInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportMeasurementFactoryAttribute"/> class.
        /// </summary>
        /// <param name="measurementName">A string denoting the measurement name.
        /// Example: The measurement amplitude in ModAcc has an AMPLitude extension .
        /// Hence, acceptable values are Measurement name with out extension, "amplitude" in this case
        /// and also the full measurement name with extension, "amplitude:amplitude"
        /// </param>
        /// <param name="modeName">A string denoting the mode name.
        /// Examples of acceptable values are for RFmxNRUL, it should be "5gnr"
        /// and not "NR_UL" or "NR".
        /// Examples of acceptable values are for RFmxANALYZE, it should be "analyze" and not ANALYSIS.
        /// </param>
        public ExportMeasurementFactoryAttribute(string measurementName, string modeName)
            : base(typeof(IMeasurementFactory))
        {
            // Both names are exposed as MEF metadata, so a factory is matched by these strings.
            // Use the lower-case forms described above.
            MeasurementName = measurementName;
            // The mode name must use the short form, such as "5gnr", for the match to work.
            ModeName = modeName;
        }

        /// <summary>
        /// Gets the measurement name
        /// </summary>
        public string MeasurementName { get; private set; }

        /// <summary>
        /// Gets the mode name
        /// </summary>
        public string ModeName { get; private set; }
    }
}
