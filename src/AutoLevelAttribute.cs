/*
 * Boolean trigger that asks the driver to auto-level over the current measurement interval when it
 * is configured while true, then clears itself. Query, QueryUnvalidated and CheckForConfigure are
 * empty. The value therefore only ever records a pending request.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class AutoLevelAttribute : BooleanAttribute
    {
        public AutoLevelAttribute(string tag, IStateChecker stateChecker, IDoubleAttribute measurementIntervalAttribute)
            : base(AttributeAccess.Serialize, UpdateBehavior.Configure, AttributeIdentifiers.None, new EmptySelectorStringBuilder(), false, false, "Auto Level", tag, string.Empty, stateChecker, false, false)
        {
            MeasurementIntervalAttribute = measurementIntervalAttribute;
        }

        /// <summary>
        /// Read at configure time rather than stored, so the interval used is the one current when
        /// Configure runs. It is shared with the bandwidth-aware subclass.
        /// </summary>
        protected IDoubleAttribute MeasurementIntervalAttribute { get; }

        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (CurrentValue)
            {
                // The finally block clears the flag even if AutoLevel throws, so a failed request
                // is not repeated on the next configure. The bandwidth argument is passed as 0.0.
                try
                {
                    ((IDriverOperationsInternal)driverOperations).AutoLevel(
                        MeasurementIntervalAttribute.CurrentValue,
                        0.0);
                }
                finally
                {
                    CurrentValue = false;
                }
            }
        }

        public override void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
        }

        public override void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public override void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations)
        {
        }
    }
}
