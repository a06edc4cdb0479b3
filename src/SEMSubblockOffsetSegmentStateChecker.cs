using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the SEM suublock offset enabled attribute
    /// </summary>
    public sealed class SEMSubblockOffsetSegmentStateChecker : BaseEnabledStateChecker
    {
        private readonly LinkDirectionStateChecker _linkDirectionStateChecker;
        private readonly string _standardMaskTypeTag;
        private EnumAttribute<long> _standardMaskTypeAttribute;

        /// <summary>
        /// Initializes an instance of the SEMSubblockOffsetSegmentStateChecker class
        /// </summary>
        /// <param name="linkDirectionStateChecker">Link direction state checker</param>
        /// <param name="standardMaskTypeTag">Standard mask type attribute tag</param>
        public SEMSubblockOffsetSegmentStateChecker(LinkDirectionStateChecker linkDirectionStateChecker, string standardMaskTypeTag) : base()
        {
            _linkDirectionStateChecker = linkDirectionStateChecker;
            _standardMaskTypeTag = standardMaskTypeTag;
        }

        /// <summary>
        /// Return the attribute states depending on the link direction and the standard mask type.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // The mask type attribute is cached on first use.
            _standardMaskTypeAttribute = _standardMaskTypeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _standardMaskTypeTag);
            // Visibility comes from the link direction checker. Its enabled result is overwritten
            // on the next line.
            _linkDirectionStateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            // The setting is enabled only for the user-defined-within-BS-upper mask type. Every
            // other mask type disables it.
            enabled = _standardMaskTypeAttribute.CurrentValue == (long)StandardMaskType.ThirdGppUserDefinedWithinBsUpper;

            if (enabled)
            {
                // When the mask type allows editing, the base checker can still disable the
                // setting. Its visibility result is discarded.
                base.CheckState(attributes, deviceCapabilities, out _, out enabled);
            }
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // Only link direction triggers are reported. A change to the mask type alone affects
            // enabled, not visible.
            return _linkDirectionStateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

    }
}
