/*
 * Wraps another checker and forwards state, configure and visibility-attribute queries to it.
 * Availability is replaced by the amplitude capabilities' de-embedding support flag. The
 * parameterless constructor wraps a DefaultStateChecker, so state then comes only from the base
 * checks.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class DeembeddingStateChecker : IStateChecker
    {
        private readonly IStateChecker _stateCheckerStrategy;

        public DeembeddingStateChecker()
        {
            _stateCheckerStrategy = new DefaultStateChecker();
        }

        public DeembeddingStateChecker(IStateChecker stateChecker)
        {
            // Whatever checker is passed here supplies every answer except availability.
            _stateCheckerStrategy = stateChecker;
        }

        public void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            _stateCheckerStrategy.CheckState(attributes, deviceCapabilities, out visible, out enabled);
        }

        public bool CheckForConfigure(
            IDriverAttribute currentAttribute,
            IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities)
        {
            return  _stateCheckerStrategy.CheckForConfigure(currentAttribute, attributes, changedAttributes, deviceCapabilities);
        }

        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return _stateCheckerStrategy.GetAttributesCausingVisibilityChange(attributes);
        }

        /// <summary>
        /// The wrapped checker's own CheckAvailability is never called, so its availability has no
        /// effect.
        /// </summary>
        public void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.AmplitudeCapabilities.DeembeddingSupported;
        }
    }
}
