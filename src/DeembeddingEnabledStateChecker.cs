/*
 * Enables a setting only when the base checks pass and the de-embedding calibration plane
 * attribute, found through its InstrAttributeTag name and cached, holds a non-empty string.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class DeembeddingEnabledStateChecker : BaseEnabledStateChecker
    {
        private IEnumAttribute<string> _deembeddingCalibrationPlaneAttribute;

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities,
            out bool visible, out bool enabled)
        {
            // Base enabled is captured separately so it can be ANDed with the plane test; visible
            // passes straight through from the base.
            base.CheckState(attributes, deviceCapabilities, out visible, out var baseEnabled);

            _deembeddingCalibrationPlaneAttribute = _deembeddingCalibrationPlaneAttribute ??
                                                    (IEnumAttribute<string>) AttributeUtility.GetAttributeFromTag(attributes, InstrAttributeTag.DeembeddingCalibrationPlane.ToString());

            enabled = baseEnabled && _deembeddingCalibrationPlaneAttribute.CurrentValue != "";
        }
    }
}
