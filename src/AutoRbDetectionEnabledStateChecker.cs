using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// This state checker ensures that for some attributes if the auto RB detection is enabled,
    /// the corresponding manuaL attribute would be disabled.
    /// </summary>
    public sealed class AutoRBDetectionEnabledStateChecker : BaseEnabledStateChecker
    {
        private readonly string _autoRBDetectionEnabledTag;

        private readonly LinkDirectionStateChecker _linkDirectionStateChecker;

        private BooleanAttribute _autoRBDetectionEnabledAttribute;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoRBDetectionEnabledStateChecker"/> class.
        /// </summary>
        /// <param name="autoRBDetectionEnabledTag">AutoRBDetectionEnabled Tag.</param>
        /// <param name="linkDirectionStateChecker">LinkDirectionStateChecker State Checker.</param>
        public AutoRBDetectionEnabledStateChecker(string autoRBDetectionEnabledTag, LinkDirectionStateChecker linkDirectionStateChecker)
        {
            _linkDirectionStateChecker = linkDirectionStateChecker;
            _autoRBDetectionEnabledTag = autoRBDetectionEnabledTag;
        }

        /// <summary>
        /// Verify if manual attribute has to be visible or not depending on value of AutoRBDetectionEnabled attribute and link direction state.
        /// </summary>
        /// <remarks>
        /// There are multiple possibilities:
        /// 1. LinkDirection is Up/Down and AutoRBDetectionEnabled is False - manual attribute have to be visible.
        /// 2. LinkDirection is Up/Down and AutoRBDetectionEnabled is True - manual attribute have to be deprecated.
        /// 3. LinkDirection is EVM and AutoRBDetectionEnabled is False - manual attribute have to be deprecated.
        /// 4. LinkDirection is EVM and AutoRBDetectionEnabled is True - manual attribute have to be deprecated.
        /// 5. LinkDirection is Auto and AutoRBDetectionEnabled is False - manual attribute have to be visible, because it would work for Up/Down
        /// 6. LinkDirection is Auto and AutoRBDetectionEnabled is True - manual attribute have to be visible, because it would work for Up/Down
        ///
        /// There are 2 auto-enabled conditions that would make the manula attribute disabled besides of Link Direction: preamble and signal bandwidth.
        /// Preamble and signal bandwidth enablement checkers are handled by the default logic.
        /// </remarks>
        /// <param name="attributes">The array of attributes.</param>
        /// <param name="deviceCapabilities">The device Capabilities.</param>
        /// <param name="visible">The visible flag.</param>
        /// <param name="enabled">The enabled flag</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // The link direction checker decides the initial visible and enabled values.
            _linkDirectionStateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            _autoRBDetectionEnabledAttribute = _autoRBDetectionEnabledAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _autoRBDetectionEnabledTag);
            // Auto RB detection being on hides the manual control regardless of link direction.
            visible = visible && !_autoRBDetectionEnabledAttribute.CurrentValue;

            if (visible)
            {
                bool visibilityFromBase;
                // Base visibility is discarded; only its enabled value is taken, and only when
                // still visible.
                base.CheckState(attributes, deviceCapabilities, out visibilityFromBase, out enabled);
            }
        }

        /// <inheritdoc />
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // Dependencies combine the link direction checker's list with the auto RB attribute.
            var driverAttributeList = _linkDirectionStateChecker.GetAttributesCausingVisibilityChange(attributes).ToList();
            _autoRBDetectionEnabledAttribute = _autoRBDetectionEnabledAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _autoRBDetectionEnabledTag);
            driverAttributeList.Add(_autoRBDetectionEnabledAttribute);
            return driverAttributeList;
        }
    }
}
