using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    /// <summary>
    /// Frequency capabilties of IFrequencyCapabilities with RFmx capabilities base interface
    /// </summary>
    internal sealed class FrequencyCapabilities : IFrequencyCapabilities
    {
        /// <summary>
        /// Initializes an object of the Frequency Capabilities class based on DownconverterFrequencyOffsetSupported property.
        /// </summary>
        /// <param name="downconverterFrequencyOffsetSupported">True if device supports downconverter frequency offset, else false.</param>
        /// <param name="frequencySettlingSupported">True if device supports frequency settling time, else false.</param>
        /// <param name="iQFrequencyOffsetSupported">True if device supports IQ frequency offset, else false.</param>
        internal FrequencyCapabilities(bool downconverterFrequencyOffsetSupported,
            bool frequencySettlingSupported,
            bool iQFrequencyOffsetSupported)
        {
            // All three flags are set once here and are read-only from outside the class.
            DownconverterFrequencyOffsetSupported = downconverterFrequencyOffsetSupported;
            FrequencySettlingSupported = frequencySettlingSupported;
            // The parameters are both booleans, so the order of the frequency settling and IQ
            // offset arguments matters and is not checked by the compiler.
            IQFrequencyOffsetSupported = iQFrequencyOffsetSupported;
        }

        /// <summary>
        /// Gets whether Downconverter frequency offset supported.
        /// </summary>
        public bool DownconverterFrequencyOffsetSupported { get; private set; }      

        /// <summary>
        /// Gets whether Frequency settling supported.
        /// </summary>
        public bool FrequencySettlingSupported { get; private set; }

        /// <summary>
        /// Gets whether IQ frequency offset supported.
        /// </summary>
        public bool IQFrequencyOffsetSupported { get; private set; }
    }
}
