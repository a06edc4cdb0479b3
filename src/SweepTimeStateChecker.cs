namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Sweep Time state checker class for 5GNRACLR and 5GNRULTxPower measurement.
    /// </summary>
    public sealed class SweepTimeStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an object of the SweepTimeStateChecker class using the autoSweepTimeTag.
        /// </summary>
        /// <param name="autoSweepTimeTag">Tag of the Auto Sweep Time attribute based on visiblity and availablity of SweepTime is implemented.</param>
        public SweepTimeStateChecker(string autoSweepTimeTag)
            : base(autoSweepTimeTag)
        {
        }
    }
}
