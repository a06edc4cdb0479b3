namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This class represents the range of a value.
    /// </summary>
    public class Range
    {
        /// <summary>
        /// Initializes an instance of <see cref="NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Range"/> with minimum and maximum limits
        /// </summary>
        /// <param name="minimum">Lower limit of the range</param>
        /// <param name="maximum">Upper limit of the range</param>
        public Range(long minimum, long maximum)
        {
            // No check is made that minimum is less than or equal to maximum, and both values can
            // be changed later through their setters.
            this.Minimum = minimum;
            this.Maximum = maximum;
        }

        /// <summary>
        /// Lower limit of the range
        /// </summary>
        public long Minimum { get; set; }

        /// <summary>
        /// Upper limit of the range
        /// </summary>
        public long Maximum { get; set; }
    }
}
