using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    /// <summary>
    /// Bandwidth capabilties of IBandwidthCapabilities with RFmx capabilities base interface
    /// </summary>
    internal sealed class BandwidthCapabilities : IBandwidthCapabilities
    {
        /// <summary>
        /// Initializes an object of the Bandwidth Capabilities class based on IF filter bandwidth supported property.
        /// </summary>
        /// <param name="ifFilterBandwidthSupported">True is the device supports IF filter bandwidth else false.</param>
        internal BandwidthCapabilities(bool ifFilterBandwidthSupported)
        {
            // Fixed at construction, with no other setter used in this class.
            IFFilterBandwidthSupported = ifFilterBandwidthSupported;
        }

        /// <summary>
        /// Gets whether IF filter bandwidth supported
        /// </summary>
        public bool IFFilterBandwidthSupported { get; private set; }
    }
}
