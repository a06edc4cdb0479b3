namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State Checker class for thermal correction temperature resolution capability
    /// </summary>
    public sealed class ThermalCorrectionTemperatureResolutionStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an object of the ThermalCorrectionTemperatureResolutionStateChecker class using the value of  tag string.
        /// </summary>
        public ThermalCorrectionTemperatureResolutionStateChecker()
            : base(null)
        { }

        /// <summary>
        ///  Initializes an object of the ThermalCorrectionTemperatureResolutionStateChecker class.
        /// </summary>
        /// <param name="autoThermalCorrectionTemperatureResolutionAttributeTag">
        /// Tag of the AutoThermalCorrectionTemperatureResolution attribute based on which visible and availablity of state is implemented.
        /// </param> 
        public ThermalCorrectionTemperatureResolutionStateChecker(string autoThermalCorrectionTemperatureResolutionAttributeTag)
            : base(autoThermalCorrectionTemperatureResolutionAttributeTag)
        { }

        /// <summary>
        /// Determines availability state value
        /// </summary>
        /// <param name="deviceCapabilities"></param>
        /// <param name="availability"></param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the thermal correction temperature resolution capability flag
            // alone. The attribute values are not consulted.
            availability = deviceCapabilities.SystemCapabilities.ThermalCorrectionTemperatureResolutionSupported;
        }
    }
}
