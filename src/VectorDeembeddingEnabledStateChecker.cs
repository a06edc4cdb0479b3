using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State Checker class for Vector Deembedding capability.
    /// </summary>
    public class VectorDeembeddingEnabledStateChecker : BaseEnabledStateChecker
    {
        /// <summary>
        /// Visible and enabled state are delegated entirely to the plain deembedding checker. Only
        /// availability differs.
        /// </summary>
        private readonly IStateChecker _deembeddingEnabledStateChecker = new DeembeddingEnabledStateChecker();

        /// <summary>
        /// Gets the state (visible and enabled) of the attribute.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <param name="deviceCapabilities">IDeviceCapabilities supported by the device.</param>
        /// <param name="visible">"Vector Deembedding" state of the attribute being visible.</param>
        /// <param name="enabled">"Vector Deembedding" state of the attribute being enabled.</param>
        
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities,
            out bool visible, out bool enabled)
        {
            _deembeddingEnabledStateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);
        }

        /// <summary>
        /// Determines the visibility of the attribute supported by specific capabilities.
        /// </summary>
        /// <param name="deviceCapabilities">IDeviceCapabilities supported by the device.</param>
        /// <param name="availability">"Vector Deembedding" visibility state of the attribute based on device capabilities being either true or false.</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability requires the vector deembedding amplitude capability, not the general
            // deembedding capability.
            availability = deviceCapabilities.AmplitudeCapabilities.VectorDeembeddingSupported;
        }
    }
}
