using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    /// <summary>
    /// Represents a factory that creates mode operations collection, mode attributes and markers for all the SFP modes.
    /// </summary>
    public interface IModeFactory
    {
        /// <summary>
        /// Gets the dictionary of measurement enabled attribute Id by measurement name.
        /// This can help users when selectively enabling measurements on the instrument
        /// For example, MEASUREMENT_ENABLED -> ModulationAccuracy.
        /// Callers of drivers should call the <seealso cref="IModeOperations.GetAttributeIdentifier"/> to construct
        /// a compatible string which incorporates the signal configuration identifier
        /// </summary>
        IDictionary<string, int> MeasurementEnabledAttributeIdentifiersByName { get; }

        /// <summary>
        /// Gets a value indicating whether the mode supports capturing of the raw IQ data.
        /// </summary>
        /// <value>
        /// <c>true</c> if the mode supports capturing of the raw IQ data; otherwise, <c>false</c>.
        /// </value>
        bool IsCaptureRawIQDataSupported { get; }

        /// <summary>
        /// Gets a value indicating whether the mode supports importing of the generation configuration from a recipe (wfm) file.
        /// </summary>
        /// <value>
        /// <c>true</c> if the mode supports importing of the generation configuration from a recipe (wfm) file; otherwise, <c>false</c>.
        /// </value>
        bool IsImportGenerationConfigurationFileSupported { get; }

        /// <summary>
        /// Gets a value indicating whether the mode supports enabling display of all traces.
        /// </summary>
        /// <value>
        /// <c>true</c> if the mode supports enabling display of all traces; otherwise, <c>false</c>.
        /// </value>
        bool IsForceAllTracesEnabledSupported { get; }

        /// <summary>
        /// Gets the RFmxAttributeInfo for the selectedPort attribute.
        /// </summary>
        /// <value>
        /// The RFmxAttributeInfo for the selectedPort attribute.
        /// </value>
        RFmxAttributeInfo SelectedPortAttributeInfo { get; }

        /// <summary>
        /// Gets the RFmxAttributeInfo for the file path attribute that corresponds to the deembedding file.
        /// </summary>
        /// <value>
        /// The RFmxAttributeInfo for the file path attribute that corresponds to the deembedding file.
        /// </value>
        RFmxAttributeInfo DeembeddingFilePathAttributeInfo { get; }

        /// <summary>
        /// Gets the RFmxAttributeInfo for the LimitedConfigurationChange attribute.
        /// </summary>
        /// <value>
        /// The RFmxAttributeInfo for the LimitedConfigurationChange attribute.
        /// </value>
        RFmxEnumAttributeInfo LimitedConfigurationChangeAttributeInfo { get; }

        /// <summary>
        /// Creates the mode operations.
        /// </summary>
        /// <returns>A reference to a <see cref="IModeOperations"/>.</returns>
        IModeOperations CreateModeOperations();

        /// <summary>
        /// Creates the mode attributes.
        /// </summary>
        /// <param name="attributeCreationInfo">The attribute creation info.</param>
        /// <returns>IEnumerable&lt;IRFSigAnAttribute&gt;.</returns>
        IEnumerable<IDriverAttribute> CreateModeAttributes(AttributeCreationInfo attributeCreationInfo);

        /// <summary>
        /// Creates the mode repeated attributes collections.
        /// </summary>
        /// <param name="modeAttributes">The mode attributes.</param>
        /// <returns>A <see cref="IEnumerable{T}"/> of repeated attribute collections.</returns>
        IEnumerable<IRepeatedAttributesCollection> CreateModeRepeatedAttributesCollections(IEnumerable<IDriverAttribute> modeAttributes);

        /// <summary>
        /// Creates the mode marker collection.
        /// </summary>
        /// <returns>A reference to a <see cref="IMarkerCollection"/>.</returns>
        IMarkerCollection CreateModeMarkerCollection();

        /// <summary>
        /// Creates the measurements.
        /// </summary>
        /// <param name="modeAttributes">The mode attributes.</param>
        /// <param name="modeMarkerCollection">The mode marker collection.</param>
        /// <param name="attributeCreationInfo">The attribute creation info.</param>
        /// <returns>A reference to a <see cref="IMeasurement"/>.</returns>
        IEnumerable<IMeasurement> CreateMeasurements(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection, AttributeCreationInfo attributeCreationInfo);

        /// <summary>
        /// Creates the settings panel.
        /// </summary>
        /// <returns>IModeSettingsPanel.</returns>
        IModeSettingsPanel CreateSettingsPanel();

        /// <summary>
        /// Gets the attributes that override driver default.
        /// </summary>
        /// <param name="modeAttributesByTag">The attributes by tag.</param>
        /// <param name="modeRepeatedAttributesCollectionsByIndexTag">The mode repeated attributes collections by index tag.</param>
        /// <returns>an IEnumerable of <see cref="IDriverAttribute"/>.</returns>
        IEnumerable<IDriverAttribute> GetAttributesThatOverrideDriverDefault(IDictionary<string, IDriverAttribute> modeAttributesByTag, IDictionary<string, IRepeatedAttributesCollection> modeRepeatedAttributesCollectionsByIndexTag);

        /// <summary>
        /// Gets the attributes that need to be queried in error state.
        /// </summary>
        /// <param name="modeAttributesByTag">The mode attributes by tag.</param>
        /// <param name="attributes">The attributes.</param>
        /// <returns>an IEnumerable of <see cref="IDriverAttribute"/>.</returns>
        IEnumerable<IDriverAttribute> GetAttributesThatNeedToBeQueriedInErroredState(IDictionary<string, IDriverAttribute> modeAttributesByTag, IEnumerable<IDriverAttribute> attributes);

        /// <summary>
        /// Gets the data capture configuration attributes tag.
        /// </summary>
        /// <returns>IEnumerable&lt;System.String&gt;.</returns>
        IEnumerable<string> GetDataCaptureConfigurationAttributesTag();

        /// <summary>
        /// Gets an enumerable of strings that denotes the supported measurements for the current Mode(RUN-TIME).
        /// </summary>
        /// <returns>A sequence of strings.</returns>
        IEnumerable<string> GetSupportedMeasurements();

        /// <summary>
        /// Gets the SFP only attribute tags that participate in exchange configuration.
        /// </summary>
        /// <returns>An enumerable of SFP attribute tags</returns>
        IEnumerable<string> GetSFPOnlyAttributeTagsThatParticipateInExchangeConfiguration() => Enumerable.Empty<string>();

        /// <summary>
        /// Resets the UI only attributes.
        /// </summary>
        /// <param name="modeAttributesByTag">Dictionary of Driver Attributes indexed by their string tags.</param>
        /// <param name="attributeResetReason">Attribute Reset Reason.</param>        
        void ResetUIOnlyAttributes(IDictionary<string, IDriverAttribute> modeAttributesByTag, AttributeResetReason attributeResetReason)
        {
        }
    }
}
