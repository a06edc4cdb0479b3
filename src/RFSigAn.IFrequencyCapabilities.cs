namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <remarks>
    /// Representation of the current capabilities of the RFmx SpecAn instrument.
    /// </remarks>
    public interface IFrequencyCapabilities
    {
        /// <summary>
        /// Returns whether the down converter frequency offset setting is supported or not.
        /// </summary>
        bool DownconverterFrequencyOffsetSupported { get; }

        /// <summary>
        /// Returns whether the frequency settling setting is supported or not.
        /// </summary>
        bool FrequencySettlingSupported { get; }

        /// <summary>
        /// Returns whether the I/Q down converter frequency offset setting is supported or not.
        /// </summary>
        bool IQFrequencyOffsetSupported { get; }        
    }
}
