using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// This state checker ensures that the Automatic Shared LO attribute is only visible if the device supports Shared LO.
    /// </summary>
    public sealed class AutomaticSGSASharedLOStateChecker : BaseEnabledStateChecker
    {
        private IDriverAttribute _automaticSGSASharedLOAttribute;
        /// <summary>
        /// Tag is fixed from the enum name; this checker is not configurable.
        /// </summary>
        private readonly string _automaticSGSASharedLOAttributeTag = InstrAttributeTag.AutomaticSGSASharedLO.ToString();

        /// <summary>
        /// Default constructor for a automatic Shared LO state checker.
        /// </summary>
        public AutomaticSGSASharedLOStateChecker()
        {
        }

        /// <summary>
        /// Override CheckAvailability so that it only allows this attribute to be visible if the current device supports Shared LO.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="availability">The resulting state of availability.</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = ((NationalInstruments.InstrumentFramework.RFSigAn.IDeviceCapabilities)deviceCapabilities).SystemCapabilities.AutomaticSGSASharedLOSupported;
        }

        /// <summary>
        /// Check the state of the attribute of interest based on whether the Automatic Shared LO attribute is authored.
        /// </summary>
        /// <param name="attributes">All the attributes.</param>
        /// <param name="deviceCapabilities">Device Capabilities.</param>
        /// <param name="visible">Visibility state.</param>
        /// <param name="enabled">Enabled state.</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // Base visibility first; the authored check only narrows it.
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);

            if (visible)
            {
                _automaticSGSASharedLOAttribute = _automaticSGSASharedLOAttribute ?? AttributeUtility.GetAttributeFromTag(attributes, _automaticSGSASharedLOAttributeTag);
                // Shown only once the attribute has been authored, even on a supporting device.
                visible = _automaticSGSASharedLOAttribute.IsAuthored;
            }
        }

        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            var baseAttributes = base.GetAttributesCausingVisibilityChange(attributes);
            _automaticSGSASharedLOAttribute = _automaticSGSASharedLOAttribute ?? AttributeUtility.GetAttributeFromTag(attributes, _automaticSGSASharedLOAttributeTag);
            // Adds the shared LO attribute to the base dependencies so authoring it refreshes
            // visibility.
            return baseAttributes.Append(_automaticSGSASharedLOAttribute);
        }
    }
}
