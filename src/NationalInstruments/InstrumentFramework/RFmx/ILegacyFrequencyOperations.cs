namespace NationalInstruments.InstrumentFramework.RFmx
{
    /// <summary>
    /// Defines the contract between a measurement and the analyzer live feature related to frequency
    /// dependent attributes.
    /// </summary>
    public interface ILegacyFrequencyOperations
    {
        /// <summary>
        /// The attribute is used to get the number of subblocks for XModular measurements.
        /// </summary>
        int NumberOfSubblockAttributeId { get; }

        /// <summary>
        /// The attributes are used to determine which measurement specific attributes are swept when
        /// the RF In - Center Frequency attribute is changed.
        /// </summary>
        System.Collections.Generic.IEnumerable<int> LegacyPerSubblockAttributeIds { get; }
    }
}
