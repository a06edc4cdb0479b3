using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// This state checker will enable or disable an attribute of interest based on another attribute.
    /// If the attribute of  interest is an automatic attribute it will enable or disable the associated manual state based on the
    /// value of the attribute of interest.
    /// Will return disabled in the event of a later state checker saying enabled
    /// </summary>
    /// <remarks>Derives from BaseEnabledStateChecker so that it can interact with the other enabled state checkers.</remarks>
    public class AutoAttributeBasedVisibilityStateChecker : BaseEnabledStateChecker
    {
        private readonly string _autoAttributeTag;

        /// <summary>
        /// Cached on first use and never refreshed from later attribute sets.
        /// </summary>
        private BooleanAttribute _autoAttribute;

        private readonly bool _autoAttributeValueDeterminingVisibility;

        /// <summary>
        /// Default constructor for a automatic attribute state checker.  The state checker
        /// checks for enabled and disabled based on a specified auto attribute.
        /// </summary>
        /// <param name="autoAttributeTag">The Tag name for the attribute to be used for controlling the attribute of interest
        /// state</param>
        public AutoAttributeBasedVisibilityStateChecker(string autoAttributeTag)
            : this(autoAttributeTag, false)
        {
        }

        /// <summary>
        /// Constructor for a automatic attribute state checker that uses a specified tag and the behavior of the
        /// auto attribute (true or false) that determines visibility of attribute of interest
        /// </summary>
        /// <param name="autoAttributeTag">The Tag name for the attribute to be used for controlling
        /// the attribute of interest state</param>
        /// <param name="autoAttributeValueDeterminingVisibility">
        /// False: the auto attribute has to be false for the visibility determination to take place,
        /// the visibility is set to true because it is not 'auto'.
        /// True: the auto attribute has to be true for the visibility determination to take place,
        /// the visibility is set to true because it is not 'not auto'.
        /// </param>
        public AutoAttributeBasedVisibilityStateChecker(string autoAttributeTag, bool autoAttributeValueDeterminingVisibility)
        {
            _autoAttributeTag = autoAttributeTag;
            _autoAttributeValueDeterminingVisibility = autoAttributeValueDeterminingVisibility;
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
            enabled = true;
            _autoAttribute = _autoAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _autoAttributeTag);
            // The auto value decides visibility; with the default false the control shows only
            // while auto is off.
            visible = _autoAttribute.CurrentValue == _autoAttributeValueDeterminingVisibility;

            if (visible == true)
            {
                // The base is consulted only when visible, and its visibility result is discarded;
                // when hidden, enabled stays true.
                base.CheckState(attributes, deviceCapabilities, out var visibilityFromBase, out enabled);
            }
        }

        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // The auto attribute is reported as the sole visibility dependency so changes to it
            // re-run the check.
            _autoAttribute = _autoAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _autoAttributeTag);
            return new List<IDriverAttribute> { _autoAttribute };
        }
    }
}
