namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    /// <summary>
    /// Factory contract for all measurements.
    /// </summary>
    public interface IMeasurementFactory
    {
        /// <summary>
        /// The measurement name as displayed to the user.
        /// </summary>
        string MeasurementName { get; }

        /// <summary>
        /// The id for the measurement's enabled attribute.
        /// </summary>
        int MeasurementEnabledAttributeIdentifier { get; }

        /// <summary>
        /// Method that creates a new measurement.
        /// </summary>
        /// <param name="modeAttributes">The attributes of the mode.</param> 
        /// <param name="modeMarkerCollection">The marker collection associated with the mode.</param>
        /// <param name="attributeCreationInfo">The information to create an attribute.</param> 
        NationalInstruments.InstrumentFramework.RFSigAn.IMeasurement CreateMeasurement(System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> modeAttributes, NationalInstruments.InstrumentFramework.RFSigAn.IMarkerCollection modeMarkerCollection, NationalInstruments.InstrumentFramework.RFSigAn.AttributeCreationInfo attributeCreationInfo);
    }
}
