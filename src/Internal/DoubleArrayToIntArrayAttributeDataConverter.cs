/*
 * Stores a double-array attribute as an int array in the driver: writes cast each element to int
 * and reads widen each one back to double.
 */
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class DoubleArrayToIntArrayAttributeDataConverter : IAttributeDataConverter<double[]>
    {
        public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, double[] value)
        {
            // The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2; fractions are
            // lost on write.
            int[] ints = Array.ConvertAll(value, input => (int)input);
            driverOperations.SetIntArrayAttribute(selectorString, attributeID, ints);
        }

        public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
        {
            int[] ints = null;
            // Array.ConvertAll throws ArgumentNullException if the driver call leaves the array
            // null.
            driverOperations.GetIntArrayAttribute(selectorString, attributeID, ref ints);
            // A new array replaces the caller's reference rather than being filled in place.
            value = Array.ConvertAll(ints, input => (double)input);
        }

        public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
        {
            int[] ints = null;
            driverOperations.GetDesiredIntArrayAttribute(selectorString, attributeID, ref ints);
            value = Array.ConvertAll(ints, input => (double)input);
        }
    }
}
