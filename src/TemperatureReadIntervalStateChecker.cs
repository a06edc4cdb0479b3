namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State Checker class for temperature interval capability
    /// </summary>
    public sealed class TemperatureReadIntervalStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an object of the TemperatureReadIntervalStateChecker class using the value of AutoTemperatureIntervalRead tag string.
        /// </summary>
        public TemperatureReadIntervalStateChecker() : base(null)
        {

        }
        /// <summary>
        /// Initializes an object of the TemperatureReadIntervalStateChecker class using the AutoTemperatureIntervalRead attribute.
        /// </summary>
        /// <param name="autoTemperatureIntervalReadAttributeTag">Tag of the AutoTemperatureIntervalRead attribute based on which visible and availablity of state is implemented.</param>
        public TemperatureReadIntervalStateChecker(string autoTemperatureIntervalReadAttributeTag)
            : base(autoTemperatureIntervalReadAttributeTag)
        { }

        /// <summary>
        /// Determines availability state value
        /// </summary>
        /// <param name="deviceCapabilities"></param>
        /// <param name="availability"></param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability follows the device's temperature read interval capability flag alone.
            // The attribute values play no part here.
            availability = deviceCapabilities.SystemCapabilities.TemperatureReadIntervalSupported;
        }
    }
}
