namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <remarks>
    /// Representation of the current capabilities of the RFmx SpecAn instrument.
    /// </remarks>
    public interface IBandwidthCapabilities
    {
        /// <summary>
        /// Returns whether the IF filter bandwidth setting is supported or not.
        /// </summary>
        bool IFFilterBandwidthSupported { get; }
    }
}
