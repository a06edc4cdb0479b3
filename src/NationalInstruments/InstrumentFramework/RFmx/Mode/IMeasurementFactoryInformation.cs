namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    /// <summary>
    /// Provides information about a measurement in a mode.
    /// </summary>
    public interface IMeasurementFactoryInformation
    {
        /// <summary>
        /// The name of the measurement.
        /// </summary>
        /// <remarks>
        /// The name should match the name in RFmx so existing scripts are backwards-compatible.
        /// E.g. "ACP" 
        /// </remarks>
        string MeasurementName { get; }

        /// <summary>
        /// The mode this measurement is associated with.
        /// </summary>
        string ModeName { get; }
    }
}
