namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State Checker class for thermal correction headroom range capability
    /// </summary>
    public sealed class ThermalCorrectionHeadroomRangeStateChecker : AutoAttributeStateChecker
    {

        /// <summary>
        /// Initializes an object of the ThermalCorrectionHeadroomRangeStateChecker class using the value of  tag string.
        /// </summary>
        public ThermalCorrectionHeadroomRangeStateChecker()
            : base(null)
        { }

        /// <summary>
        /// Initializes an object of the ThermalCorrectionHeadroomRangeStateChecker class.
        /// </summary>
        /// <param name="autoThermalCorrectionHeadroomRangeAttributeTag">
        /// Tag of the AutoHeadroomRangeEnabled attribute based on which visible and availablity of state is implemented.
        /// </param>
        public ThermalCorrectionHeadroomRangeStateChecker(string autoThermalCorrectionHeadroomRangeAttributeTag)
            : base(autoThermalCorrectionHeadroomRangeAttributeTag)
        { }

        /// <summary>
        /// Determines availability state value
        /// </summary>
        /// <param name="deviceCapabilities"></param>
        /// <param name="availability"></param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the thermal correction headroom range capability flag alone.
            // State checks tied to the auto tag are left to the base class.
            availability = deviceCapabilities.SystemCapabilities.ThermalCorrectionHeadroomRangeSupported;
        }
    }
}
