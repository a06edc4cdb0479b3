namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the RBW attribute
    /// </summary>
    public sealed class RBWStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an instance of the RBWStateChecker class
        /// </summary>
        public RBWStateChecker(string autoRBWTag) : base(autoRBWTag)
        {
        }
    }
}
