/*
 * Wraps an Action delegate as a driver attribute. It holds no driver state of its own: the
 * configure, query, authorship, check-for-configure and reset methods have empty bodies.
 * Visibility, enablement, availability and visibility dependencies all come from the injected
 * state checker. The help source is keyed as "RFSigAn." followed by the tag.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class ActionAttribute : InstrumentFramework.RFSigAn.ActionAttribute, InstrumentFramework.RFSigAn.IDriverAttribute
    {
        /// <summary>
        /// Monitor-mode access is fixed to AttributeAccess.None, and only controllerModeAccess goes
        /// into the combined access behavior. For example, tag "X" gives the help source
        /// "RFSigAn.X".
        /// </summary>
        public ActionAttribute(AttributeAccess controllerModeAccess, InstrumentFramework.RFSigAn.ActionBehavior actionBehavior, string label, string tag, string grouping, IStateChecker stateChecker, Action value, bool availableInMonitorMode = true)
            : base(
                  AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.None, controllerModeAccess),
                  actionBehavior,
                  new HelpSource($"RFSigAn.{tag}"),
                  value,
                  availableInMonitorMode)
        {
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
        }

        /// <summary>
        /// Chains to the first constructor, so label, tag, grouping and state checker are already
        /// set before the custom visual strategy is assigned. Both constructors default
        /// availableInMonitorMode to true.
        /// </summary>
        public ActionAttribute(AttributeAccess controllerModeAccess, InstrumentFramework.RFSigAn.ActionBehavior actionBehavior, string label, string tag, string grouping, IStateChecker stateChecker, Action value, InstrumentFramework.RFSigAn.ICustomVisualStrategy customVisualStrategy, bool availableInMonitorMode = true)
            : this(controllerModeAccess, actionBehavior, label, tag, grouping, stateChecker, value, availableInMonitorMode)
        {
            CustomVisualStrategy = customVisualStrategy;
        }

        public string Grouping { get; }

        public string Tag { get; }

        public string SerializationKey
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsAuthored
        {
            get { return false; }
        }

        /// <summary>
        /// Set only by the constructor and never checked for null.
        /// GetAttributesCausingVisibilityChange and CheckState call it directly, so a null checker
        /// fails at the first state pass rather than at construction.
        /// </summary>
        private IStateChecker StateChecker { get; set; }

        public void Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameters = null)
        {
        }

        public void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameters = null)
        {
        }

        public IDriverAttribute Duplicate()
        {
            throw new NotImplementedException();
        }

        public void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
        }

        /// <summary>
        /// The action adds no visibility dependencies of its own; the list comes from the state
        /// checker alone.
        /// </summary>
        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        public void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        /// <summary>
        /// Visibility and availability come entirely from the state checker; visible and enabled are
        /// applied before availability.
        /// </summary>
        public void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            bool isVisible;
            bool isEnabled;
            StateChecker.CheckState(
                            attributes,
                            deviceCapabilities,
                            out isVisible,
                            out isEnabled);

            this.UpdateState(isVisible, isEnabled);

            bool isAvailable;
            StateChecker.CheckAvailability(
                deviceCapabilities,
                out isAvailable);
            this.UpdateAvailability(isAvailable);
        }

        public void ResetAttribute()
        {
        }
    }
}
