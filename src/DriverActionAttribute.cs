/*
 * Wraps an action delegate as an attribute. Configure runs the action once each time PerformAction
 * is set, clearing that flag first, and records whether the action succeeded along with a message
 * for display. The action is invoked through CurrentValue, with the driver operations cast to the
 * RFmx IDriverOperations interface. Query, authorship, configure-check and reset hooks do nothing
 * because an action has no value to read back. Visibility, enablement and availability come from
 * the IStateChecker supplied at construction.
 */
using Newtonsoft.Json;
using static NationalInstruments.Core.ExceptionHelper;
using NationalInstruments.TypeConversion;
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// DriverAction with RFmx specific implementation
    /// </summary>
    public class DriverActionAttribute : NationalInstruments.InstrumentFramework.RFSigAn.DriverActionAttribute, NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute
    {
        /// <summary>
        /// Text appended to the exception message after a blank line whenever the action fails. The
        /// shorter constructor passes an empty string, so the stored message then ends in two
        /// newlines.
        /// </summary>
        private readonly string _additionalExceptionMessageInfo;

        /// <summary>
        /// Constructor to initialize all the fields that have RFmxAttributeFactory implementation.
        /// </summary>
        public DriverActionAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, string label, string tag, string grouping, 
            IStateChecker stateChecker, Action<NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations> value, string actionName, bool availableInMonitorMode = true)
            : this(controllerModeAccess, updateBehavior, label, tag, grouping, stateChecker, value, actionName, string.Empty, string.Empty, "", availableInMonitorMode)
        {
        }

        /// <summary>
        /// Constructor to initialize all the fields that have RFmxAttributeFactory implementation.
        /// </summary>
        public DriverActionAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, string label, string tag, string grouping, 
            IStateChecker stateChecker, Action<NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations> value, string actionName, string processDialogMessage, string initialSetupMessage, string additionalExceptionMessageInfo = "", bool availableInMonitorMode = true)
            : base(AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.ReadWrite, controllerModeAccess), updateBehavior, new HelpSource("RFSigAn." + tag), value, actionName, processDialogMessage, initialSetupMessage, availableInMonitorMode)
        {
            Label = label;
            Tag = tag;
            Grouping = grouping;
            StateChecker = stateChecker;
            // Called after Label, Tag, Grouping and StateChecker are assigned, so the attribute
            // starts out clean after this setup.
            MarkClean();

            _additionalExceptionMessageInfo = additionalExceptionMessageInfo;
        }

        /// <summary>
        /// Gets the grouping info for the attribute
        /// </summary>
        public string Grouping
        {
            get;
        }

        /// <summary>
        /// Gets attribute tag.
        /// </summary>
        public string Tag
        {
            get;
        }

        /// <summary>
        /// Gets the serialization key of the attribute.
        /// </summary>
        public string SerializationKey => throw new NotImplementedException();

        /// <summary>
        /// Gets a Boolean value that indicates whether the attribute has been user authored.
        /// </summary>
        public bool IsAuthored => false;

        /// <summary>
        /// Set once in the constructor and used by CheckState and
        /// GetAttributesCausingVisibilityChange. If the checker is null, both of those methods
        /// throw a NullReferenceException.
        /// </summary>
        private IStateChecker StateChecker { get; set; }

        /// <inheritdoc/>
        public void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameters = null)
        {
            if (PerformAction)
            {
                // The flag is cleared before the action runs. An action that throws is therefore
                // not retried on the next Configure unless PerformAction is set again.
                PerformAction = false;
                try
                {
                    // The as cast yields null when driverOperations is not the RFmx
                    // IDriverOperations, and the action then receives null.
                    CurrentValue(driverOperations as NationalInstruments.InstrumentFramework.RFmx.RFSigAn.IDriverOperations);
                    ConfigurationSuccess = true;
                    ExceptionMessage = string.Empty;
                }
                catch (Exception exception) when (ShouldExceptionBeCaught(exception))
                {
                    // Only exceptions that ShouldExceptionBeCaught accepts are recorded here. Any
                    // other exception leaves Configure with ConfigurationSuccess and
                    // ExceptionMessage unchanged from the previous run, while PerformAction is
                    // already false.
                    ConfigurationSuccess = false;
                    ExceptionMessage = exception.Message + Environment.NewLine + Environment.NewLine + _additionalExceptionMessageInfo;
                }
            }
        }


        /// <inheritdoc/>
        public void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameters = null)
        {
            // nothing to query
        }

        /// <inheritdoc/>
        public IDriverAttribute Duplicate()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // Nothing to do 
        }               

        /// <inheritdoc/>
        public void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // Nothing to query
        }

        /// <inheritdoc/>
        public IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            return StateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        /// <inheritdoc/>        
        public void CheckForConfigure(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // nothing to do

        }

        /// <inheritdoc/>
        public void CheckState(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            // State and availability are read from the StateChecker and pushed into this attribute
            // through RFmxAttributeExtensions. Visibility and enablement are updated before
            // availability.
            StateChecker.CheckState(attributes, deviceCapabilities, out bool visible, out bool enabled);
            RFmxAttributeExtensions.UpdateState(this, visible, enabled);
            StateChecker.CheckAvailability(deviceCapabilities, out bool available);
            RFmxAttributeExtensions.UpdateAvailability(this, available);
        }

        /// <inheritdoc />
        public void ResetAttribute()
        {
        }
    }
}
