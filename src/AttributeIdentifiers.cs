namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Attribute identifiers that name no driver property.
    /// </summary>
    public static class AttributeIdentifiers
    {
        /// <summary>
        /// The identifier of an attribute that the driver does not hold.
        /// </summary>
        public const int None = Constants.NoOpIdentifier;
    }
}
