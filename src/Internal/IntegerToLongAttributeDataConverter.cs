namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
#pragma warning disable CA1812 // Avoid uninstantiated internal classes
    /// <summary>
    /// Passes long values straight through to the driver's long attribute calls without conversion.
    /// </summary>
    internal sealed class IntegerToLongAttributeDataConverter : IAttributeDataConverter<long>
#pragma warning restore CA1812
    {
        /// <summary>
        /// Sets the Attribute value to the hardware.
        /// </summary>
        /// <param name="driverOperations">The reference to the driver operations interface.</param>
        /// <param name="selectorString">The selector string corresponding to the attribute.</param>
        /// <param name="attributeID">The attribute ID corresponding to the attribute value.</param>
        /// <param name="value">The value corresponding to the attribute to be set on the hardware.</param>
        public void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, long value)
        {
            // The selector string is used as given, unlike the repeated-float converter which
            // builds its own.
            driverOperations.SetLongAttribute(selectorString, attributeID, value);
        }

        /// <summary>
        /// Gets the Attribute value from the hardware.
        /// </summary>
        /// <param name="driverOperations">The reference to the driver operations interface.</param>
        /// <param name="selectorString">The selector string corresponding to the attribute.</param>
        /// <param name="attributeID">The attribute ID corresponding to the attribute value.</param>
        /// <param name="value">The value corresponding to the attribute to be get from the hardware.</param>
        public void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref long value)
        {
            // The out parameter replaces the ref value entirely; its incoming value is ignored.
            driverOperations.GetLongAttribute(selectorString, attributeID, out value);
        }

        /// <summary>
        /// Gets the desired attribute value from the hardware.
        /// </summary>
        /// <param name="driverOperations">The reference to the driver operations interface.</param>
        /// <param name="selectorString">The selector string corresponding to the attribute.</param>
        /// <param name="attributeID">The attribute ID corresponding to the attribute value.</param>
        /// <param name="value">The value corresponding to the attribute to be get from the hardware.</param>
        public void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref long value)
        {
            // Reads the desired value instead of the current one, so it can differ from
            // GetAttributeValue.
            driverOperations.GetDesiredLongAttribute(selectorString, attributeID, out value);
        }
    }
}
