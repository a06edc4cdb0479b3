namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    ///  State checker class for TuningSpeed attribute.
    /// </summary>
    public sealed class TuningSpeedStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an object of the TuningSpeedStateChecker class using the value of AutoTuningSpeed tag string.
        /// </summary>
        public TuningSpeedStateChecker() : base(null)
        {
        }
        /// <summary>
        /// Initializes an object of the TuningSpeedStateChecker class using the AutoTuningSpeed attribute.
        /// </summary>
        /// <param name="autoTuningSpeedAttributeTag">Tag of the AutoTuningSpeed attribute based on which visible and availablity of state is implemented.</param>
        public TuningSpeedStateChecker(string autoTuningSpeedAttributeTag)
            : base(autoTuningSpeedAttributeTag)
        { }
        /// <summary>
        /// Determines availability state value
        /// </summary>
        /// <param name="deviceCapabilities"></param>
        /// <param name="availability">availability state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the tuning speed capability flag alone. The auto tag drives the
            // remaining state logic in the base class.
            availability = deviceCapabilities.SystemCapabilities.TuningSpeedSupported;
        }
    }
}
