using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks the state of the attribute if the measurement method is sequential. 
    /// </summary>
    public sealed class SequentialFFTSizeStateChecker : BaseEnabledStateChecker
    {
        private readonly string _measurementMethodTag;
        private EnumAttribute<long> _measurementMethodAttribute;

        /// <summary>
        /// Initializes a new instance of the SequentialFFTSizeStateChecker class.
        /// </summary>
        public SequentialFFTSizeStateChecker(string measurementMethodTag)
        {
            _measurementMethodTag = measurementMethodTag;
        }

        /// <summary>
        /// Return the attribute states depending on the measurement method attributes
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // The base visibility is computed but then replaced below, so only the enabled
            // result from the base is kept.
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            _measurementMethodAttribute = _measurementMethodAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _measurementMethodTag);
            // The FFT size is visible only with the sequential OBW measurement method.
            visible = _measurementMethodAttribute.CurrentValue == (long)OBWMeasurementMethod.Sequential;
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _measurementMethodAttribute = _measurementMethodAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _measurementMethodTag);
            return new List<IDriverAttribute> { _measurementMethodAttribute };
        }

    }
}
