/*
 * Reports the selected port as the port name in the wrapped port attribute's current value,
 * without consulting the driver operations argument.
 */
using NationalInstruments.InstrumentFramework.RF;

namespace NationalInstruments.InstrumentFramework.RFmx.Vna.Internal
{
    internal sealed class VnaSelectedPortQueryStrategy : ISelectedPortQueryStrategy
    {
        private readonly IEnumAttribute<Port> _portNameAttribute;

        public VnaSelectedPortQueryStrategy(IEnumAttribute<Port> portNameAttribute)
        {
            _portNameAttribute = portNameAttribute;
        }

        public string GetSelectedPort(IDriverOperations driverOperations)
        {
            return _portNameAttribute.CurrentValue.PortName;
        }
    }
}
