using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    /// <summary>
    /// Amplitude capabilities of IAmplitudeCapabilities with RFmx capabilities base interface
    /// </summary>
    internal sealed class AmplitudeCapabilities : IAmplitudeCapabilities
    {
        /// <summary>
        /// Initializes an object of the Amplitude Capabilities class based on RFAttenuationSupported,
        /// MechAttenuationSupported, MixerLevelSupported, MixerLevelOffsetSupported, RFAttenuationStepSizeSupported,
        /// IFOutputPowerLevelOffsetSupported, AmplitudeSettlingSupported, CommonModeLevelSupported, ReferenceLevelUnits,
        /// ReferenceLevelHeadroomSupported, DeembeddingSupported and VectorDeembeddingSupported properties.
        /// </summary>
        /// <param name="rfAttenuationSupported">True if device supports RF attenuation, else false.</param>
        /// <param name="mechAttenuationSupported">True if device supports Mechanical attenuation, else false.</param>
        /// <param name="mixerLevelSupported">True if device supports Mixer level, else false.</param>
        /// <param name="mixerLevelOffsetSupported">True if device supports Mixer level offset, else false.</param>
        /// <param name="rfAttenuationStepSizeSupported">True if device supports RF attenuation step size, else false.</param>
        /// <param name="ifOutputPowerLevelOffsetSupported">True if device supports IF output power level offset, else false.</param>
        /// <param name="amplitudeSettlingSupported">True if device supports amplitude settling, else false.</param>
        /// <param name="commonModeLevelSupported">Reserved for future use.</param>
        /// <param name="referenceLevelUnits">Units of the reference level capability.</param>
        /// <param name="referenceLevelHeadroomSupported">True if device supports Reference level headroom, else false.</param>
        /// <param name="deembeddingSupported">True if device supports deembedding, else false.</param>
        /// <param name="vectorDeembeddingSupported">True if device supports Vector Deembedding, else false.</param>
        internal AmplitudeCapabilities(bool rfAttenuationSupported,
                                       bool mechAttenuationSupported,
                                       bool mixerLevelSupported,
                                       bool mixerLevelOffsetSupported,
                                       bool rfAttenuationStepSizeSupported,
                                       bool ifOutputPowerLevelOffsetSupported,
                                       bool amplitudeSettlingSupported,
                                       bool commonModeLevelSupported,
                                       string referenceLevelUnits,
                                       bool referenceLevelHeadroomSupported,
                                       bool deembeddingSupported,
                                       bool vectorDeembeddingSupported)
        {
            // Every flag is fixed at construction. The private setters are not used anywhere else
            // in this class.
            RFAttenuationSupported = rfAttenuationSupported;
            MechAttenuationSupported = mechAttenuationSupported;
            MixerLevelSupported = mixerLevelSupported;
            MixerLevelOffsetSupported = mixerLevelOffsetSupported;
            RFAttenuationStepSizeSupported = rfAttenuationStepSizeSupported;
            IFOutputPowerLevelOffsetSupported = ifOutputPowerLevelOffsetSupported;
            // AmplitudeSettlingSupported is set directly from the matching argument. The
            // constructor takes many booleans in sequence, so arguments passed in the wrong order
            // compile without error.
            AmplitudeSettlingSupported = amplitudeSettlingSupported;
            // CommonModeLevelSupported is documented as reserved but is stored exactly as passed.
            CommonModeLevelSupported = commonModeLevelSupported;
            // Stored as a string and passed by ReferenceLevelUnitsChecker to
            // PowerUnitsUtility.GetUnitsForPowerUnitsStringValue to pick units, so its text must
            // be one that method recognises.
            ReferenceLevelUnits = referenceLevelUnits;
            ReferenceLevelHeadroomSupported = referenceLevelHeadroomSupported;
            // DeembeddingSupported and VectorDeembeddingSupported are separate flags. Vector
            // deembedding availability reads only the second.
            DeembeddingSupported = deembeddingSupported;
            // VectorDeembeddingEnabledStateChecker reads this flag for availability.
            VectorDeembeddingSupported = vectorDeembeddingSupported;
        }

        /// <summary>
        /// Gets whether RF attenuation Supported
        /// </summary>
        public bool RFAttenuationSupported { get; private set; }

        /// <summary>
        /// Gets whether Mechanical attenuation Supported
        /// </summary>
        public bool MechAttenuationSupported { get; private set; }

        /// <summary>
        /// Gets whether Mixer Level Supported
        /// </summary>
        public bool MixerLevelSupported { get; private set; }

        /// <summary>
        /// Gets whether Mixer level offset Supported
        /// </summary>
        public bool MixerLevelOffsetSupported { get; private set; }

        /// <summary>
        /// Gets whether RF attenuation Step size Supported
        /// </summary>
        public bool RFAttenuationStepSizeSupported { get; private set; }

        /// <summary>
        /// Gets whether IF output power level offset Supported
        /// </summary>
        public bool IFOutputPowerLevelOffsetSupported { get; private set; }

        /// <summary>
        /// Gets whether Amplitude settling Supported
        /// </summary>
        public bool AmplitudeSettlingSupported { get; private set; }

        /// <summary>
        /// Gets whether Common mode level Supported
        /// </summary>
        public bool CommonModeLevelSupported { get; private set; }

        /// <summary>
        /// Gets units of the reference level capability
        /// </summary>
        public string ReferenceLevelUnits { get; private set; }

        /// <summary>
        /// Gets whether Reference level headroom Supported
        /// </summary>
        public bool ReferenceLevelHeadroomSupported { get; private set; }

        /// <summary>
        /// Gets whether Deembedding Supported
        /// </summary>
        public bool DeembeddingSupported { get; private set; }

        /// <summary>
        /// Gets whether Vector Deembedding Supported
        /// </summary>
        public bool VectorDeembeddingSupported { get; private set; }
    }
}
