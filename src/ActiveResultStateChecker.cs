using NationalInstruments.Common;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// This State Checker will ensure that the ActiveResultStateChcker enables or disables a control bassed on whether or not it is a snapshot result.
    /// </summary>
    public class ActiveResultStateChecker : IStateChecker
    {
        private IEnumAttribute<Result> _resultNameAttribute;

        /// <summary>
        /// Default constructor for per attribute state checker that checks the enabled state of a attribute
        /// based on the result name.
        /// </summary>
        public ActiveResultStateChecker()
        {
        }

        /// <summary>
        /// Check the state of the attribute of interest based whether the result is a snapshot result.
        /// return true if it is a non snapshot result.
        /// </summary>
        /// <param name="attributes">All the attributes.</param>
        /// <param name="deviceCapabilities">Device capability.</param>
        /// <param name="visible">Visibility state.</param>
        /// <param name="enabled">Enabled state.</param>
        public virtual void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // Looked up once and cached; a later attribute set passed in is ignored for this
            // lookup.
            _resultNameAttribute = _resultNameAttribute ?? (IEnumAttribute<Result>)AttributeUtility.GetAttributeFromTag(attributes, ResultNameEnumAttribute.ResultNamesAttributeTag);

            // Disabled for snapshot results; visibility is never changed by this checker.
            enabled = !_resultNameAttribute.CurrentValue.IsSnapshot();

            visible = true;
        }

        /// <summary>
        /// Equivalent values to monitor to invalidate the state.
        /// </summary>
        /// <param name="currentAttribute">Currently Changed Driver Attribute.</param>
        /// <param name="attributes">All Driver Attributes.</param>
        /// <param name="changedAttributes">All Driver Attribums that havebeen hanged.</param>
        /// <param name="deviceCapabilities">Device Capability.</param>
        /// <returns>Boolean indicating if State is reset.</returns>
        public virtual bool CheckForConfigure(IDriverAttribute currentAttribute, IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            // Never requests a reconfigure.
            return false;
        }

        /// <inheritdoc />
        public virtual void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = true;
        }

        /// <inheritdoc />
        public virtual IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return Enumerable.Empty<IDriverAttribute>();
        }
    }
}
