/*
 * Combines a list of child checkers with the base checks. CheckState starts from the base result
 * and ANDs in each child's visible and enabled. CheckAvailability ANDs the children's availability
 * onto a starting value of true, and the visibility-attribute query concatenates the children's
 * lists. CheckForConfigure asks every child in turn: it returns false as soon as one child reports
 * disabled, and otherwise returns true if any child asked for a reconfigure. The evaluation loops
 * stop early once their results can no longer change.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class CompositeStateChecker : BaseEnabledStateChecker
    {
        private readonly IEnumerable<IStateChecker> _stateCheckers;

        public CompositeStateChecker(IEnumerable<IStateChecker> stateCheckers)
        {
            _stateCheckers = stateCheckers;
        }

        /// <summary>
        /// The params array is stored as given, which lets callers list checkers inline.
        /// </summary>
        public CompositeStateChecker(params IStateChecker[] stateCheckers) 
        {
            _stateCheckers = stateCheckers;
        }

        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
            out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);

            foreach (var stateChecker in _stateCheckers)
            {
                // The loop continues while either flag is still true, because a later child can
                // only lower them. Example: a base result of visible true and enabled false still
                // lets children refine visible.
                if (!visible && !enabled)
                {
                    return;
                }
                stateChecker.CheckState(attributes, deviceCapabilities, out var visibleStateChecker, out var enabledStateChecker);

                // Non-short-circuit AND: a child returning true never raises a flag that is
                // already false.
                visible &= visibleStateChecker;
                enabled &= enabledStateChecker;
            }
        }

        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            base.CheckAvailability(deviceCapabilities, out availability);

            foreach (var stateChecker in _stateCheckers)
            {
                // The check runs before each child, so the last child's result is returned without
                // being tested here.
                if (!availability)
                {
                    return;
                }
                // Overwriting is equivalent to ANDing, since this line runs only while
                // availability is still true.
                stateChecker.CheckAvailability(deviceCapabilities, out availability);
            }
        }

        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            var attributesCausingVisibilityChange = new List<IDriverAttribute>();
            foreach (var stateChecker in _stateCheckers)
            {
                // When two children report the same attribute, it is kept twice.
                attributesCausingVisibilityChange.AddRange(stateChecker.GetAttributesCausingVisibilityChange(attributes));
            }
            return attributesCausingVisibilityChange;
        }

        public override bool CheckForConfigure(
            IDriverAttribute currentAttribute,
            IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities)
        {
            var configuration = new List<bool>();
            bool visible;
            bool enabled;
            foreach (var stateChecker in _stateCheckers)
            {
                // A child's configure answer is recorded before its state is read, but a later
                // disabled child still makes the whole result false.
                configuration.Add(stateChecker.CheckForConfigure(currentAttribute, attributes, changedAttributes, deviceCapabilities));
                stateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);

                // Example: child A reports configure true and enabled, then child B reports
                // disabled, so the method returns false at B. The base checks are not consulted in
                // this method.
                if (!enabled)
                {
                    visible = enabled;
                    return visible;
                }
            }
            // True if any child asked for a reconfigure; an empty child list gives false.
            return configuration.Contains(true);
        }
    }
}
