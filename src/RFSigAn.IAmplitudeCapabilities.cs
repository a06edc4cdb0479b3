namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <remarks>
    /// Representation of the current capabilities of the RFmx SpecAn instrument.
    /// </remarks>
    public interface IAmplitudeCapabilities
    {
        /// <summary>
        /// Returns whether the RF attenuation setting is supported or not.
        /// </summary>
        bool RFAttenuationSupported { get; }

        /// <summary>
        /// Returns whether the mechanical attenuation setting is supported or not.
        /// </summary>
        bool MechAttenuationSupported { get; }

        /// <summary>
        /// Returns whether the mixer level setting is supported or not.
        /// </summary>
        bool MixerLevelSupported { get; }

        /// <summary>
        /// Returns whether the mixer level offset setting is supported or not.
        /// </summary>
        bool MixerLevelOffsetSupported { get; }

        /// <summary>
        /// Returns whether the RF attenuation step size setting is supported or not.
        /// </summary>
        bool RFAttenuationStepSizeSupported { get; }

        /// <summary>
        /// Returns whether the IF output power level offset setting is supported or not.
        /// </summary>
        bool IFOutputPowerLevelOffsetSupported { get; }

        /// <summary>
        /// Returns whether the amplitude settling setting is supported or not.
        /// </summary>
        bool AmplitudeSettlingSupported { get; }

        /// <summary>
        /// Returns whether the common mode level setting is supported or not.
        /// </summary>
        bool CommonModeLevelSupported { get; }

        /// <summary>
        /// Returns the valid units for Reference Level
        /// (since some of them may not be applicable or be specific to certain SpecAn family).
        /// </summary>
        string ReferenceLevelUnits { get; }

        /// <summary>
        /// Returns whether the reference level headroom setting is supported or not.
        /// </summary>
        bool ReferenceLevelHeadroomSupported { get; }

        /// <summary>
        /// Returns whether the de-embedding setting is supported or not.
        /// </summary>
        bool DeembeddingSupported { get; }

        /// <summary>
        /// Returns whether the vector de-embedding setting is supported or not.
        /// </summary>
        bool VectorDeembeddingSupported { get; }
    }
}
