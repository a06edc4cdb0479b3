/*
 * Binds one RFmx string attribute, made of a driver identifier and a selector string, to a panel
 * attribute, and moves its value between the driver and the UI. Configure writes CurrentValue to
 * the driver, or resets the driver attribute instead when ResetAttribute was called before. Query
 * and QueryUnvalidated read the validated value or the desired value back. All three paths do
 * nothing when ConfigureToRFmx is false. Visibility, enabled state, availability and whether to
 * reconfigure after other attributes change are all decided by the injected IStateChecker. Changes
 * to the authorship and pending-reset flags mark the attribute dirty, and DeepCopyAttribute
 * carries both flags over.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Debug;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Represents an RFmx <see cref="string">string</see> attribute.
    /// </summary>
    public class StringAttribute : NationalInstruments.InstrumentFramework.RFSigAn.StringAttribute, IRFmxAttribute, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute, IAttribute, IAttributeExchange, IViewModelAttributeFactory, IUpdateActionFactory, NationalInstruments.InstrumentFramework.RFSigAn.IAttribute, NationalInstruments.InstrumentFramework.RFSigAn.IAttributeDataCapture
    {
        /// <summary>
        /// Gets the ID of the RFmx <see cref="string">string</see> attribute.
        /// </summary>
        public int Identifier { get; private set; }

        /// <summary>
        /// Gets the tag of the RFmx <see cref="string">string</see> attribute.
        /// This is used to differentiate <see cref="NationalInstruments.InstrumentFramework.IAttribute">attributes</see> with the same <see cref="Identifier">ID</see>.
        /// </summary>
        public string Tag { get; private set; }

        /// <summary>
        /// Gets the grouping of the RFmx <see cref="string">string</see> attribute.
        /// Attributes are organized in a hierarchical structure using the grouping, this is used in <see cref="NationalInstruments.InstrumentFramework.MeasurementResult{T}.CreateViewModel"/> when generating the hierarchical UI. 
        /// </summary>
        public string Grouping { get; private set; }

        /// <inheritdoc/>
        public IDictionary<string, int> SelectorStringDictionary => SelectorStringBuilder.BaseSelectorStringDictionary;

        /// <summary>
        /// Gets if this attribute configures values to a RFmx driver.
        /// </summary>
        public bool ConfigureToRFmx { get; private set; }

        /// <summary>
        /// Backing field for IsAuthored. It is written directly only by DeepCopyAttribute, which
        /// skips the dirty marking.
        /// </summary>
        private bool _isAuthored;
        /// <inheritdoc/>
        public bool IsAuthored
        {
            get { return _isAuthored; }
            private set
            {
                // Compares the values before assigning, so setting the value it already holds does
                // not mark the attribute dirty.
                if (!_isAuthored.Equals(value))
                {
                    _isAuthored = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets the ISelectorStringBuilder for this attribute
        /// </summary>
        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

        /// <summary>
        /// Set by ResetAttribute and cleared by Configure after the driver reset succeeds. While it
        /// is true, Configure resets the driver attribute instead of writing CurrentValue.
        /// </summary>
        private bool _pendingReset;
        private bool PendingReset
        {
            get { return _pendingReset; }
            set
            {
                // Same guard as IsAuthored: only a real change calls MarkDirty.
                if (!_pendingReset.Equals(value))
                {
                    _pendingReset = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// When true, QueryAuthorship does nothing and every query failure is rethrown instead of
        /// being ignored.
        /// </summary>
        private bool ResultOnlyUsage { get; set; }

        private IStateChecker StateChecker { get; set; }

        /// <summary>
        /// The effective access combines AttributeAccess.All with the controller-mode access
        /// through AttributeUtility. The help source is the text "RFSigAn." followed by the tag.
        /// </summary>
        public StringAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior, 
            int identifier, 
            ISelectorStringBuilder selectorStringBuilder,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            string value,
            bool availableInMonitorMode = true)
            : base(AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.All, controllerModeAccess),
                   updateBehavior,
                   new HelpSource("RFSigAn." + tag),
                   value,
                   availableInMonitorMode)
        {
            Identifier = identifier;
            SelectorStringBuilder = selectorStringBuilder;
            ConfigureToRFmx = configureToRFmx;
            ResultOnlyUsage = resultOnlyUsage;
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            // Called last so the new attribute starts clean, whatever the base constructor and the
            // assignments above recorded.
            MarkClean();
        }

        /// <inheritdoc/>
        /// <exception cref="NationalInstruments.InstrumentFramework.NIDriverException">if the configuration fails.</exception>
        public virtual void Configure(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
        {
            // The cast comes before the ConfigureToRFmx check, so a host operations object that is
            // not the RFSigAn type throws InvalidCastException even when nothing would be
            // configured.
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!ConfigureToRFmx)
            {
                return;
            }

            // Both the reset branch and the write branch use this selector string, which is built
            // for configure actions.
            var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);
            if (PendingReset)
            {
                // The reset also receives every key of the base selector dictionary, along with
                // the selector string and the identifier.
                driverOperations.ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
                // Cleared only after the reset call returns. If the driver throws, the flag stays
                // set and the next Configure tries the reset again.
                PendingReset = false;
            }
            else
            {
                driverOperations.SetStringAttribute(selectorString, Identifier, CurrentValue);
            }
        }

        /// <inheritdoc/>
        /// <exception cref="NationalInstruments.InstrumentFramework.NIDriverException">if the query fails.</exception>
        public virtual void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // The validated path reads the driver's current value with the query selector.
            Query(driverOperations, true);
        }

        /// <inheritdoc/>
        /// <exception cref="NationalInstruments.InstrumentFramework.NIDriverException">if the query fails.</exception>
        public virtual void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // The unvalidated path reads the desired value with the desired-query selector.
            Query(driverOperations, false);
        }

        /// <inheritdoc/>
        /// <exception cref="NationalInstruments.InstrumentFramework.NIDriverException">if the query fails.</exception>
        public virtual void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // Result-only attributes are never checked for authorship, so IsAuthored keeps its
            // previous value.
            if (ResultOnlyUsage)
            {
                return;
            }

            // Calls IsUserAuthored through the IRFmxAttribute interface. The IsAuthored setter
            // marks the attribute dirty only if the answer changed.
            IsAuthored = ((NationalInstruments.InstrumentFramework.RFmx.RFSigAn.IRFmxAttribute)this).IsUserAuthored(driverOperations, SelectorStringBuilder);
        }

        /// <inheritdoc/>
        public void CheckState(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, 
            IDeviceCapabilities deviceCapabilities)
        {
            // Visibility and enabled state depend on the other attributes and the device.
            // Availability, checked next, depends only on the device capabilities.
            bool visible;
            bool enabled;
            StateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            ((NationalInstruments.InstrumentFramework.RFmx.RFSigAn.IRFmxAttribute)this).UpdateState(
                visible,
                enabled);

            bool isAvailable;
            StateChecker.CheckAvailability(deviceCapabilities, out isAvailable);

            ((NationalInstruments.InstrumentFramework.RFmx.RFSigAn.IRFmxAttribute)this).UpdateAvailability(isAvailable);
        }

        /// <summary>
        /// Marks the attribute to be reset on the next configure.
        /// </summary>
        public void ResetAttribute()
        {
            PendingReset = true;
        }

        /// <inheritdoc/>
        public void CheckForConfigure(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes,
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities,
            NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // The state checker gets this attribute, the full set and the changed set. Configure
            // runs only when it returns true, using its default channel parameters.
            if (StateChecker.CheckForConfigure(this, attributes, changedAttributes, deviceCapabilities))
            {
                Configure(driverOperations);
            }
        }

        /// <inheritdoc/>
        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        /// <inheritdoc/>
        public NationalInstruments.InstrumentFramework.RFSigAn.IScalarDataItem CollectData()
        {
            // Takes a snapshot of the label and the current value for data capture.
            return new NationalInstruments.InstrumentFramework.RFSigAn.ScalarDataItem(Label, CurrentValue);
        }

        /// <summary>
        /// Helper method to do a deep copy of an attribute.
        /// </summary>
        /// <param name="other">The attribute to copy.</param>
        protected override void DeepCopyAttribute(Attribute<string> other)
        {
            // The cast throws unless the source is also this StringAttribute type. The backing
            // fields are copied directly, so the copy does not call MarkDirty, and then the base
            // copies its own state.
            var otherAttribute = (StringAttribute)other;
            _pendingReset = otherAttribute._pendingReset;
            _isAuthored = otherAttribute._isAuthored;
            base.DeepCopyAttribute(other);
        }

        /// <summary>
        /// Shared by Query and QueryUnvalidated. The isValidated flag only chooses the selector
        /// actions and which driver getter is called.
        /// </summary>
        private void Query(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, bool isValidated)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            if (!ConfigureToRFmx)
            {
                return;
            }

            // Unavailable attributes are not read, so CurrentValue keeps its previous value.
            if (!Available)
            {
                return;
            }

            string newValue;
            try
            {
                if (isValidated)
                {
                    var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);
                    driverOperations.GetStringAttribute(selectorString, Identifier, out newValue);
                }
                else
                {
                    var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);
                    driverOperations.GetDesiredStringAttribute(selectorString, Identifier, out newValue);
                }                
            }
            catch(System.Exception ex)
            {
                // Failures are rethrown for result-only attributes and for errors the driver flags
                // as attribute-unavailable in monitor mode. Any other failure is ignored, and the
                // method returns before CurrentValue is changed.
                if (ResultOnlyUsage)
                {
                    throw;
                }

                if (driverOperations.GetFlagsForMonitorModeException(ex).HasFlag(MonitorModeExceptionFlags.AttributeUnavailable))
                {
                    throw;
                }

                return;
            }

            // Reached only after a successful read, so CurrentValue never takes an unset value.
            CurrentValue = newValue;
        }
    }
}
