/*
 * Exposes a float driver attribute as a double value: writes narrow the double to float, and both
 * the current and desired reads widen the float back into the ref parameter.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Converts between a double value with a float attribute.
    /// </summary>
    internal sealed class DoubleToFloatAttributeDataConverter : IAttributeDataConverter<double>
    {
        public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, double value)
        {
            // Narrowing rounds to float precision, and doubles beyond float range become infinity.
            driverOperations.SetFloatAttribute(selectorString, attributeID, (float)value);
        }

        public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double value)
        {
            float floatValue;
            driverOperations.GetFloatAttribute(selectorString, attributeID, out floatValue);
            // Widening is exact, so this returns exactly the float the driver holds: 0.1 set
            // earlier reads back as 0.100000001490116.
            value = floatValue;
        }

        public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double value)
        {
            float floatValue;
            driverOperations.GetDesiredFloatAttribute(selectorString, attributeID, out floatValue);
            value = floatValue;
        }
    }
}
