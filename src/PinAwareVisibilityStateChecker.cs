using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks the state of the attribute if the pin modifies the visibility of the attribute.
    /// </summary>
    public class PinAwareVisibilityStateChecker : BaseEnabledStateChecker
    {
        private readonly IPinMapService _pinMapService;
        
        /// <summary>
        /// Initializes a new instance of the PinAwareVisibilityStateChecker class.
        /// </summary>
        /// <param name="pinMapService"> Pinmap service </param>
        public PinAwareVisibilityStateChecker(IPinMapService pinMapService)
        {
            _pinMapService = pinMapService;
        }

        /// <summary>
        /// Returns the attribute states depending on the visiblity of the attribute and availability of the pins.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // Visibility can only become narrower than the base result. A pin map that is not
            // active hides the setting even when the base shows it, and enabled is passed through
            // unchanged.
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            visible = visible && _pinMapService.IsActive;
        }
    }
}
