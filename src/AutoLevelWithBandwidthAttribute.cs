/*
 * Auto-level trigger that sends the current measurement bandwidth attribute's value to the driver
 * in place of the 0.0 the base class passes. It inherits the interval, the empty query methods and
 * the self-clearing behavior.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class AutoLevelWithBandwidthAttribute : AutoLevelAttribute
    {
        private readonly IDoubleAttribute _measurementBandwidthAttribute;

        public AutoLevelWithBandwidthAttribute(string tag, IStateChecker stateChecker, IDoubleAttribute measurementIntervalAttribute, IDoubleAttribute measurementBandwidthAttribute)
            : base(tag, stateChecker, measurementIntervalAttribute)
        {
            _measurementBandwidthAttribute = measurementBandwidthAttribute;
        }

        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (CurrentValue)
            {
                try
                {
                    // Calls AutoLevel on IDriverOperations directly, where the base casts to
                    // IDriverOperationsInternal. The flag is still cleared in finally whatever the
                    // outcome.
                    driverOperations.AutoLevel(
                        MeasurementIntervalAttribute.CurrentValue,
                        _measurementBandwidthAttribute.CurrentValue);
                }
                finally
                {
                    CurrentValue = false;
                }
            }
        }
    }
}
