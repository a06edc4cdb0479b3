/*
 * Stores a double-array attribute as a float array in the driver: writes narrow each element to
 * float and reads widen each one back to double. Values therefore round-trip only to float
 * precision.
 */
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class DoubleArrayToFloatArrayAttributeDataConverter : IAttributeDataConverter<double[]>
    {
        public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, double[] value)
        {
            // Narrowing rounds each element: 0.1 reads back as about 0.100000001.
            float[] floats = Array.ConvertAll(value, input => (float)input);
            driverOperations.SetFloatArrayAttribute(selectorString, attributeID, floats);
        }

        public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
        {
            float[] floats = null;
            // Array.ConvertAll throws ArgumentNullException if the driver call leaves the array
            // null.
            driverOperations.GetFloatArrayAttribute(selectorString, attributeID, ref floats);
            // A new array replaces the caller's reference rather than being filled in place.
            value = Array.ConvertAll(floats, input => (double)input);
        }

        public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
        {
            float[] floats = null;
            driverOperations.GetDesiredFloatArrayAttribute(selectorString, attributeID, ref floats);
            value = Array.ConvertAll(floats, input => (double)input);
        }
    }
}
