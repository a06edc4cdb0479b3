using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Instance of state checker class which is initialized with list of statecheckers to check for an attribute.
    /// This can be used to check the state of attribute based on multiple criteria.
    /// </summary>
    public class VisibilityStateChecker : BaseEnabledStateChecker
    {
        private readonly IEnumerable<IStateChecker> _stateCheckers;
        private readonly LogicalOperation _operation;


        /// <summary>
        /// Initializes instance of VisibilityStateChecker class using a list of state checkers with 'AND' logical operation.
        /// </summary>
        /// <param name="statecheckers">List of state checkers to check the state of attribute.</param>
        public VisibilityStateChecker(IEnumerable<IStateChecker> statecheckers) : this(statecheckers, LogicalOperation.AND)
        {
        }

        /// <summary>
        /// Initializes instance of VisibilityStateChecker class using a list of state checkers with a user supplied logical operation.
        /// </summary>
        /// <param name="statecheckers">State checkers to check the state of attribute.</param>
        /// <param name="operation">Logical operation for combining the state checkers.</param>
        public VisibilityStateChecker(IEnumerable<IStateChecker> statecheckers, LogicalOperation operation)
        {
            _stateCheckers = statecheckers;
            _operation = operation;
        }

        /// <summary>
        /// Gets the state (visible and enabled) of the attribute.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <param name="deviceCapabilities">IDeviceCapabilities supported by the device.</param>
        /// <param name="visible">Visibility state of the attribute.</param>
        /// <param name="enabled">Enabled state of the attribute.</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
            out bool enabled)
        {
            // These defaults are what the caller receives when the checker list is empty.
            enabled = true;
            visible = true;
            foreach (var statechecker in _stateCheckers)
            {
                // Each checker overwrites both outputs, so the result is that of the last checker
                // evaluated.
                statechecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);
                // AND stops at the first hidden result and OR stops at the first visible one. The
                // reported enabled state is the one from the checker that stopped the loop, or
                // from the last checker if none stopped it.
                if ((_operation == LogicalOperation.AND && visible == false) || ((_operation == LogicalOperation.OR) && (visible == true)))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the list of IDriverAttribute supported by the device that cause visibility change.
        /// </summary>
        /// <param name="attributes">IDriverAttributes supported by the device.</param>
        /// <returns>The list of IDriverAttribute supported by the device that cause change in visibility.</returns>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            var stateCheckerList = new List<IDriverAttribute>();
            foreach (var statechecker in _stateCheckers)
            {
                // Attributes from every checker are collected whichever operation is used, and
                // duplicates are kept.
                stateCheckerList.AddRange(statechecker.GetAttributesCausingVisibilityChange(attributes));
            }
            return stateCheckerList;
        }
    }
}
