/*
 * Serves as the common parent of most checkers. CheckState runs a fixed pair of inner checkers,
 * active-result and limited-configuration-change, in order, and stops at the first one that
 * reports disabled. The other members default to no reconfigure, availability true and no
 * visibility-driving attributes, so derived classes override only what they need. Derived
 * CheckState overrides call this version first or last and then combine its outputs with their own
 * test.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public abstract class BaseEnabledStateChecker : IStateChecker
    {
        private readonly IEnumerable<IStateChecker> _stateCheckers;

        protected BaseEnabledStateChecker()
        {
            // Each instance builds its own pair of inner checkers, and the order fixes which one
            // can cut evaluation short.
            _stateCheckers = new List<IStateChecker> { new ActiveResultStateChecker(), new LimitedConfigurationChangeStateChecker() };
        }

        public virtual void CheckState(
            IEnumerable<IDriverAttribute> attributes,
            IDeviceCapabilities deviceCapabilities,
            out bool visible,
            out bool enabled)
        {
            enabled = true;
            visible = true;

            foreach (var stateChecker in _stateCheckers)
            {
                // Each call overwrites both outputs, so visible is taken from the last inner
                // checker that ran and is not combined across them.
                stateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);

                // Example: if the first inner checker reports disabled, the second never runs and
                // the first checker's visible is returned.
                if (!enabled)
                {
                    return;
                }
            }
        }

        public virtual bool CheckForConfigure(
            IDriverAttribute currentAttribute,
            IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities)
        {
            return false;
        }

        public virtual void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = true;
        }

        public virtual IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return Enumerable.Empty<IDriverAttribute>();
        }
    }
}
