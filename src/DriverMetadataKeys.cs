namespace NationalInstruments.InstrumentFramework.RFmx.Configuration
{
    /// <summary>
    /// Metadata keys of the driver's MEF exports.
    /// </summary>
    public static class DriverMetadataKeys
    {
        /// <summary>
        /// The name of the driver an export belongs to.
        /// </summary>
        public const string DriverName = nameof(DriverName);
    }
}
