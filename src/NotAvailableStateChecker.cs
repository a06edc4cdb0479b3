using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Implements the IStateChecker interface and controls the visibility of the attributes, 
    /// where the visibility of the attributes are set to Hide depending on linked attributes.
    /// </summary>
    public class NotAvailableStateChecker : IStateChecker
    {
        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // The attribute is never offered on any device, whatever the capabilities report.
            availability = false;
        }

        /// <summary>
        /// Returns the validity state of the attribute when the attribute is configured.
        /// </summary>
        /// <param name="currentAttribute">Reference to the attribute being configured</param>
        /// <param name="attributes">Attributes list</param>
        /// <param name="changedAttributes">Attributes which are configured</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <returns>Validity state of the attribute</returns>
        public bool CheckForConfigure(IDriverAttribute currentAttribute, IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            // Configuring the attribute is always reported as invalid.
            return false;
        }

        /// <summary>
        /// Return the attribute states depending on the default control logic.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // Hidden and disabled regardless of the other attributes, so no other attribute needs
            // to be watched.
            visible = false;
            enabled = false;
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // An empty set means no attribute change ever triggers a new check of this one.
            return Enumerable.Empty<IDriverAttribute>();
        }
    }
}
