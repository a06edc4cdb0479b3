using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks availability constraints of the RepeatedLO attribute
    /// </summary>
    public sealed class RepeatedLOStateChecker : IStateChecker
    {
        /// <summary>
        /// All state, configure and trigger calls are delegated to this strategy. Only availability
        /// is decided in this class.
        /// </summary>
        private readonly IStateChecker _stateCheckerStrategy;

        /// <summary>
        /// Initializes a new instance of the RepeatedLOStateChecker class
        /// </summary>
        public RepeatedLOStateChecker() : this(new DefaultStateChecker())
        {
        }

        /// <summary>
        /// Initializes a new instance of the RepeatedLOStateChecker class
        /// </summary>
        /// <param name="stateChecker"> State checker </param>
        public RepeatedLOStateChecker(IStateChecker stateChecker)
        {
            _stateCheckerStrategy = stateChecker;
        }

        /// <summary>
        /// Return the attribute states depending on the default control logic.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // The default constructor uses DefaultStateChecker, so visibility and enabled state
            // follow that default logic.
            _stateCheckerStrategy.CheckState(attributes, deviceCapabilities, out visible, out enabled);
        }

        /// <summary>
        /// Returns the validity state of the attribute when the attribute is configured.
        /// </summary>
        /// <param name="currentAttribute">Reference to the attribute being configured</param>
        /// <param name="attributes">Attributes list</param>
        /// <param name="changedAttributes">Attributes which are configured</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <returns>Validity state of the attribute</returns>
        public bool CheckForConfigure(IDriverAttribute currentAttribute, IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            return _stateCheckerStrategy.CheckForConfigure(currentAttribute, attributes, changedAttributes, deviceCapabilities);
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return _stateCheckerStrategy.GetAttributesCausingVisibilityChange(attributes);
        }

        /// <summary>
        /// Returns the availability of the particular attribute.
        /// </summary>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="availability">Validity state of the attribute</param>
        public void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability ignores the strategy and reads the repeated LO capability directly.
            availability = deviceCapabilities.SystemCapabilities.RepeatedLOSupported;
        }
    }
}
