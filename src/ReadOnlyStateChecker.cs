using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Implements the IStateChecker interface and controls the visibility of the attributes,
    /// where the visibility of the attribute is always visible and state of the attribute is always disabled.
    /// </summary>
    public class ReadOnlyStateChecker : IStateChecker
    {
        /// <summary>
        /// Initializes a new instance of the ReadOnlyStateChecker class.
        /// </summary>
        public ReadOnlyStateChecker()
        {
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
            // This is always shown and always read-only, independent of the other attributes.
            visible = true;
            enabled = false;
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
            // Configuring through this checker is always reported as invalid, which matches the
            // disabled state.
            return false;
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public virtual void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Available on every device. The method is virtual, so subclasses can restrict it by
            // capability.
            availability = true;
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // Nothing changes this attribute's visibility, so no attribute is listed as a trigger.
            return Enumerable.Empty<IDriverAttribute>();
        }
    }
}
