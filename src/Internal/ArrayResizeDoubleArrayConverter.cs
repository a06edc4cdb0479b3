/*
 * Reads and writes a double-array attribute whose returned length is set by a second double-array
 * attribute given at construction. Writes pass the array through unchanged. Both reads fetch the
 * value and, when the size attribute is available, resize it to that attribute's current length.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    public class ArrayResizeDoubleArrayConverter : IAttributeDataConverter<double[]>
    {
        private readonly DoubleArrayAttribute _arraySizeDependentAttribute;

        public ArrayResizeDoubleArrayConverter(DoubleArrayAttribute arraySizeDependentAttribute)
        {
            _arraySizeDependentAttribute = arraySizeDependentAttribute;
        }

        public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, double[] value)
        {
            driverOperations.SetDoubleArrayAttribute(selectorString, attributeID, value);
        }

        public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
        {
            // The value is fetched first and the size attribute queried afterward;
            // GetDesiredAttributeValue queries in the opposite order, using an unvalidated query.
            driverOperations.GetDoubleArrayAttribute(selectorString, attributeID, ref value);
            _arraySizeDependentAttribute.Query(driverOperations, null);
            if (_arraySizeDependentAttribute.Available)
            {
                // Array.Resize truncates or pads with zeros: a 10-element read with a 4-element
                // size attribute keeps the first 4 values, and with a 12-element one it gains two
                // trailing zeros.
                System.Array.Resize(ref value, _arraySizeDependentAttribute.CurrentValue.Length);
            }
        }

        public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
        {
            _arraySizeDependentAttribute.QueryUnvalidated(driverOperations);
            driverOperations.GetDesiredDoubleArrayAttribute(selectorString, attributeID, ref value);
            if (_arraySizeDependentAttribute.Available)
            {
                System.Array.Resize(ref value, _arraySizeDependentAttribute.CurrentValue.Length);
            }
        }
    }
}
