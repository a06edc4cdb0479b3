using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State checker class to check state of ULDLConfiguration attribute which depends on DuplexScheme attribute.
    /// </summary>
    public sealed class ULDLConfigurationStateChecker : BaseEnabledStateChecker
    {
        private readonly string _duplexSchemeTag;
        private EnumAttribute<long> _duplexSchemeAttribute;

        /// <summary>
        ///  Initializes an object of ULDLConfigurationStateChecker class using the duplex scheme attribute tag
        /// </summary>
        /// <param name="duplexSchemeTag">Tag string of the duplex scheme attribute based on which visiblity of
        /// ULDLConfiguration is implemented.</param>
        public ULDLConfigurationStateChecker(string duplexSchemeTag)
        {
            _duplexSchemeTag = duplexSchemeTag;
        }

        /// <summary>
        /// Determines the enable and visible state of the attribute .
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <param name="deviceCapabilities">IDeviceCapabilities supported by the device.</param>
        /// <param name="visible"> visibility state of the ULDLConfiguration attribute.</param>
        /// <param name="enabled"> enable state of the ULDLConfiguration attribute.</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // Enabled is set to true first so the out parameter is assigned even when the base
            // checker is skipped.
            enabled = true;
            _duplexSchemeAttribute = _duplexSchemeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _duplexSchemeTag);
            // Visible only when the duplex scheme's current raw enum value is 1. Every other value
            // hides the attribute.
            visible = _duplexSchemeAttribute.CurrentValue == 1;
            // The base checker is consulted only while the attribute is visible, so a hidden
            // attribute always reports enabled = true.
            if (visible)
                base.CheckState(attributes, deviceCapabilities, out _, out enabled);
        }

        /// <summary>
        /// Gets the list of IDriverAttribute supported by the device that cause visibility change.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <returns>The list of IDriverAttribute supported by the device that cause change in visibility.</returns>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _duplexSchemeAttribute = _duplexSchemeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _duplexSchemeTag);
            // The duplex scheme is the only attribute that changes this checker's visibility.
            return new List<IDriverAttribute>() { _duplexSchemeAttribute };
        }
    }
}
