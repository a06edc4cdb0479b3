namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The converter contract between data formats
    /// </summary>
    /// <typeparam name="TDataType">The pass in data type</typeparam>
    public interface IAttributeDataConverter<TDataType>
    {
        /// <summary>
        /// Set the value to a specific attribute of a selector string.
        /// </summary>
        /// <param name="driverOperations">The instance of the driver.</param>
        /// <param name="selectorString">The selector string.</param>
        /// <param name="attributeID">The attribute identifier.</param>
        /// <param name="value">The value to set.</param>
        void SetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, TDataType value);

        /// <summary>
        /// Get the value of a specific attribute of a selector string.
        /// </summary>
        /// <param name="driverOperations">The instance of the driver.</param>
        /// <param name="selectorString">The selector string.</param>
        /// <param name="attributeID">The attribute identifier.</param>
        /// <param name="value">The value to get (pass by reference)</param>
        void GetAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref TDataType value);

        /// <summary>
        /// Get the desired value of a specific attribute of a selector string.
        /// </summary>
        /// <param name="driverOperations">The instance of the driver.</param>
        /// <param name="selectorString">The selector string.</param>
        /// <param name="attributeID">The attribute identifier.</param>
        /// <param name="value">The value to get (pass by reference)</param>
        void GetDesiredAttributeValue(IDriverOperations driverOperations, string selectorString, int attributeID, ref TDataType value);
    }
}
