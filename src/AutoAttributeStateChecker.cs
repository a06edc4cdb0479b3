using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// This State Checker will enable or disable a control of interest based on the Auto attribute.  The state checker
    /// would be used to attached a automatic attribute to a control of interest. Example automatic Center Frequency or
    /// automatic bandwidth. It will also assist in checking the nested state of the auto attributes.
    /// </summary>
    /// <remarks>Derives from BaseEnabledStateChecker so that it can interact with the other enabled state checkers.
    /// Will return disabled in the event of a later state checker saying enabled</remarks>
    public class AutoAttributeStateChecker : BaseEnabledStateChecker
    {
        private readonly string _autoAttributeTag;

        private readonly bool _autoAttributeValueDeterminingEnabledState;

        private BooleanAttribute _autoAttribute;

        /// <summary>
        /// Constructor for a automatic attribute state checker that uses a specified tag and the behavior of the
        /// auto attribute (true or false) that determines enablement of attribute of interest
        /// </summary>
        /// <param name="autoAttributeTag">The Tag name for the attribute to be used for controlling
        /// the attribute of interest state</param>
        /// <param name="autoAttributeValueDeterminingEnabledState">true: Enable control if auto attribute is true
        /// false: Enable the control if the auto attribute is false. default value</param>
        public AutoAttributeStateChecker(string autoAttributeTag, bool autoAttributeValueDeterminingEnabledState = false)
        {
            _autoAttributeTag = autoAttributeTag;
            _autoAttributeValueDeterminingEnabledState = autoAttributeValueDeterminingEnabledState;
        }

        /// <summary>
        /// Check the state of the attribute of interest based on the value of the automatic attribute.
        /// </summary>
        /// <param name="attributes">All the attributes.</param>
        /// <param name="deviceCapabilities">Device Capabilities.</param>
        /// <param name="visible">Visibility state.</param>
        /// <param name="enabled">Enabled state.</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // The base decides first; if it disables, the auto value is never consulted.
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            if (!enabled)
            {
                return;
            }

            // A null tag, as from the parameterless AmplitudeSettling constructor, leaves the base
            // result as is.
            if (_autoAttributeTag != null)
            {
                _autoAttribute = _autoAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _autoAttributeTag);
                // Enabled only when the auto value equals the configured one, default false
                // meaning manual mode.
                enabled = _autoAttribute.CurrentValue == _autoAttributeValueDeterminingEnabledState;
            }
        }

        /// <summary>
        /// Equivalent values to monitor to invalidate the state.
        /// </summary>
        /// <param name="currentAttribute">Currently Changed Driver Attribute.</param>
        /// <param name="attributes">All Driver Attributes.</param>
        /// <param name="changedAttributes">All Driver Attribums that havebeen hanged.</param>
        /// <param name="deviceCapabilities">Device Capability.</param>
        /// <returns>True if ther is a state change, false otherwise.</returns>
        public override bool CheckForConfigure(IDriverAttribute currentAttribute, IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            if (_autoAttributeTag == null)
            {
                return false;
            }

            _autoAttribute = _autoAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _autoAttributeTag);
            // True only when the auto attribute is in the enabling state and is itself among the
            // changed attributes.
            return _autoAttribute.CurrentValue == _autoAttributeValueDeterminingEnabledState &&
                    changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(_autoAttributeTag)) != null;
        }
    }
}
