using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The state checker contract.
    /// </summary>
    public interface IStateChecker
    {
        /// <summary>
        /// Determines the visibility and enabled property of an attribute given some attributes and capabilities to
        /// be used to determine these states.
        /// </summary>
        /// <param name="attributes">The attributes that affect the visibility or enabling of the attribute.</param>
        /// <param name="deviceCapabilities">The device capabilities if they factor into the visibility or enabling of the attribute.</param>
        /// <param name="visible">True if the attribute is visible.</param>
        /// <param name="enabled">True if the attribute is enabled.</param>
        void CheckState(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled);

        /// <summary>
        /// Performs the logic to determine if the attribute is in a state where it is configured in the instrument.  The attribute must already
        /// be in the list of changed attributes.
        /// </summary>
        /// <param name="currentAttribute">Attribute determine if it needs to be configured to the instrument</param>
        /// <param name="attributes">All attributes on tableview in string format</param>
        /// <param name="changedAttributes">All attributes that changed from the tableview changed event</param>
        bool CheckForConfigure(NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute currentAttribute, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities);

        /// <summary>
        /// Retrieves all of the attributes that cause a visibility change given the current attribute values.
        /// </summary>
        /// <param name="attributes">Attributes that are checked.</param>
        IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes);

        /// <summary>
        /// Reports through the out parameter whether the attribute is available on the given
        /// device.
        /// </summary>
        void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability);
    }
}
