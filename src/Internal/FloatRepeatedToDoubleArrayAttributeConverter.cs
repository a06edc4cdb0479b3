using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// This class converts a double array value to a repeated float attribute on the driver and vice versa. The operations
    /// on this class need the index value of the repeated float attribute to perform its operations.
    /// </summary>
    public class FloatRepeatedToDoubleArrayAttributeConverter : IAttributeDataConverter<double[]>
    {
        /// <summary>
        /// Name of the index field within the selector dictionary; its value is overwritten for
        /// each element read.
        /// </summary>
        private readonly string _selectorStringSpecifier;
        private readonly int _countAttributeIdentifier;
        /// <summary>
        /// Selector values that address the count attribute; the same entries are copied into
        /// _selectorStringDictionary.
        /// </summary>
        private readonly IDictionary<string, int> _countAttributeSelectorString;
        private readonly IDictionary<string, int> _selectorStringDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatRepeatedToDoubleArrayAttributeConverter" /> class.
        /// </summary>
        /// <param name="selectorStringSpecifier">The specifier in the selector string for the repeated attribute.</param>
        /// <param name="countAttributeIdentifier">The attribute id of the attribute indicating the count of the repeated attribute.</param>
        /// <param name="countAttributeSelectorString">The selector string for the attribute indicating the count of the repeated attribute.</param>
        public FloatRepeatedToDoubleArrayAttributeConverter(string selectorStringSpecifier, int countAttributeIdentifier, IDictionary<string, int> countAttributeSelectorString)
        {
            _selectorStringSpecifier = selectorStringSpecifier;
            _countAttributeIdentifier = countAttributeIdentifier;
            _countAttributeSelectorString = countAttributeSelectorString;
            // A copy, so indexing never alters the caller's dictionary; if selectorStringSpecifier
            // is already a key, the initializer's Add throws.
            _selectorStringDictionary = new Dictionary<string, int>(countAttributeSelectorString) { { selectorStringSpecifier, 0 } };
        }

        /// <summary>
        /// Sets the Attribute value to the hardware.
        /// </summary>
        /// <param name="driverOperations">The reference to the driver operations interface.</param>
        /// <param name="selectorString">The selector string corresponding to the attribute.</param>
        /// <param name="attributeID">The attribute ID corresponding to the attribute value.</param>
        /// <param name="value">The value corresponding to the attribute to be set on the hardware.</param>
        public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, double[] value)
        {
        }

        /// <summary>
        /// Gets the Attribute value from the hardware.
        /// </summary>
        /// <param name="driverOperations">The reference to the driver operations interface.</param>
        /// <param name="selectorString">The selector string corresponding to the attribute.</param>
        /// <param name="attributeID">The attribute ID corresponding to the attribute value.</param>
        /// <param name="value">The value corresponding to the attribute to be get from the hardware.</param>
        public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
        {
            // The element count is read first; a count of 0 yields an empty array and no
            // per-element reads.
            long result = 0;
            // The selector string passed in is not used; both the count and the elements are
            // addressed through the stored dictionaries.
            ((IDriverOperationsInternal)driverOperations).GetSelectorString(_countAttributeSelectorString, out string attributeSelectorString, SelectorStringUtility.QueryActions);
            driverOperations.GetIntegerAttribute(attributeSelectorString, _countAttributeIdentifier, out result);

            // The caller's array is replaced, not filled, so its previous length has no effect.
            value = new double[result];

            for (int i = 0; i < result; i++)
            {
                float floatValue;
                // Mutates shared instance state, so concurrent calls on one converter can
                // interleave indices.
                _selectorStringDictionary[_selectorStringSpecifier] = i;
                ((IDriverOperationsInternal)driverOperations).GetSelectorString(_selectorStringDictionary, out attributeSelectorString, SelectorStringUtility.QueryActions);
                driverOperations.GetFloatAttribute(attributeSelectorString, attributeID, out floatValue);
                // Each float is widened to double, which is exact.
                value[i] = floatValue;
            }
        }

        /// <summary>
        /// Gets the desired attribute value from the hardware.
        /// </summary>
        /// <param name="driverOperations">The reference to the driver operations interface.</param>
        /// <param name="selectorString">The selector string corresponding to the attribute.</param>
        /// <param name="attributeID">The attribute ID corresponding to the attribute value.</param>
        /// <param name="value">The value corresponding to the attribute to be get from the hardware.</param>
        public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref double[] value)
        {
            long result = 0;
            // Same as GetAttributeValue but reads the desired values with QueryDesiredActions.
            ((IDriverOperationsInternal)driverOperations).GetSelectorString(_countAttributeSelectorString, out string? attributeSelectorString, SelectorStringUtility.QueryDesiredActions);
            driverOperations.GetDesiredIntegerAttribute(attributeSelectorString!, _countAttributeIdentifier, out result);

            value = new double[result];

            for (int i = 0; i < result; i++)
            {
                float floatValue;
                _selectorStringDictionary[_selectorStringSpecifier] = i;
                ((IDriverOperationsInternal)driverOperations).GetSelectorString(_selectorStringDictionary, out attributeSelectorString, SelectorStringUtility.QueryDesiredActions);
                driverOperations.GetDesiredFloatAttribute(attributeSelectorString!, attributeID, out floatValue);
                value[i] = floatValue;
            }
        }
    }
}
