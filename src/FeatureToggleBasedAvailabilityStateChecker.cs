/*
 * Makes availability depend on a named feature toggle and otherwise reports a fixed state:
 * visible, enabled, no reconfigure and no visibility-driving attributes. It implements
 * IStateChecker directly instead of deriving from the base class, so the base's active-result and
 * limited-configuration-change checks do not apply here.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class FeatureToggleBasedAvailabilityStateChecker : IStateChecker
    {
        private readonly string _featureToggle;

        public FeatureToggleBasedAvailabilityStateChecker(string featureToggle)
        {
            _featureToggle = featureToggle;
        }

        public void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // The toggle is queried on every call; nothing is cached.
            availability = FeatureToggles.FeatureToggleSupport.IsFeatureEnabled(_featureToggle);
        }

        public bool CheckForConfigure(IDriverAttribute currentAttribute,
                IEnumerable<IDriverAttribute> attributes,
                IEnumerable<IDriverAttribute> changedAttributes,
                IDeviceCapabilities deviceCapabilities)
        {
            return false;
        }

        public void CheckState(
            IEnumerable<IDriverAttribute> attributes,
            IDeviceCapabilities deviceCapabilities,
            out bool visible,
            out bool enabled)
        {
            // State is fixed, so a setting that is not available is still reported as visible and
            // enabled.
            enabled = visible = true;
        }

        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return Enumerable.Empty<IDriverAttribute>();
       }
    }
}
