using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State checker class for LinkDirection and SRSEnabled attributes in TX/RX measurements.
    /// This class is used if LinkDirection, SRSEnabled are dependent on each other.
    /// </summary>
    public sealed class SRSStateChecker : BaseEnabledStateChecker
    {
        /// <summary>
        /// Looked up on the first call to CheckState or GetAttributesCausingVisibilityChange and
        /// reused after that, so later calls ignore the attributes collection they are given.
        /// </summary>
        private readonly string _srsEnabledTag;
        private readonly LinkDirectionStateChecker _linkDirectionStateChecker;
        private BooleanAttribute _srsEnabledAttribute;
        private readonly IDictionary<string, int> _srsEnabledSelectorString;

        /// <summary>
        /// Constructor for RX SRSStateChecker class
        /// </summary>
        /// <param name="srsEnabledTag"></param>
        /// <param name="linkDirectionStateChecker"></param>
        /// <param name="srsEnabledSelectorString"></param>
        public SRSStateChecker(string srsEnabledTag, LinkDirectionStateChecker linkDirectionStateChecker, IDictionary<string, int> srsEnabledSelectorString)
        {
            _srsEnabledTag = srsEnabledTag;
            _linkDirectionStateChecker = linkDirectionStateChecker;
            _srsEnabledSelectorString = srsEnabledSelectorString;
        }

        /// <summary>
        /// Method to check state (visible, enabled) of SRSEnabled attribute.
        /// First check if LinkDirection attribute is visible.
        /// If LinkDirection is visible then, check if SRSEnabled is enabled and visible.
        /// </summary>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities,
            out bool visible, out bool enabled)
        {
            // Visibility and enabled state start from the LinkDirection checker. The rest of this
            // method can only narrow them, never widen them.
            _linkDirectionStateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            // The base checker is consulted only when LinkDirection already reports enabled, so a
            // disabled LinkDirection always leaves this attribute disabled.
            if (enabled)
            {
                // The base visibility result is discarded. Visibility comes only from
                // LinkDirection and the SRSEnabled value.
                base.CheckState(attributes, deviceCapabilities, out _, out enabled);
            }
            _srsEnabledAttribute = _srsEnabledAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _srsEnabledTag, _srsEnabledSelectorString);
            // Shown only when LinkDirection is visible and SRSEnabled is currently true. For
            // example, LinkDirection visible with SRSEnabled false gives visible = false.
            visible = visible && _srsEnabledAttribute.CurrentValue;
        }
        /// <summary>
        /// Gets the list of IDriverAttribute supported by the device that cause visibility change.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <returns>The list of IDriverAttribute supported by the device that cause change in visibility.</returns>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // Copied into a new list so that adding SRSEnabled does not change the sequence
            // returned by the LinkDirection checker.
            List<IDriverAttribute> statecheckerList = _linkDirectionStateChecker.GetAttributesCausingVisibilityChange(attributes).ToList();
            _srsEnabledAttribute = _srsEnabledAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _srsEnabledTag, _srsEnabledSelectorString);
            // SRSEnabled is listed because its value changes the visibility computed in
            // CheckState.
            statecheckerList.Add(_srsEnabledAttribute);
            return statecheckerList;
        }
    }
}
