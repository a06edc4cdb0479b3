/*
 * Connects an enum-valued attribute to RFmx. Configure writes CurrentValue, and Query or
 * QueryUnvalidated read it back, picking the integer, string or double driver call from the
 * runtime type of CurrentValue. Selector strings come from the ISelectorStringBuilder, which uses
 * separate action sets for configuring, validated reads and desired-value reads. ResetAttribute
 * only sets PendingReset; the next Configure then resets the attribute in the driver instead of
 * writing a value. IsAuthored and PendingReset call MarkDirty only when their value actually
 * changes, and DeepCopyAttribute copies both without triggering it.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Enum Attribute with RFmx specific implementation
    /// </summary>
    public partial class EnumAttribute<TEnumType> : NationalInstruments.InstrumentFramework.RFSigAn.EnumAttribute<TEnumType>, IRFmxAttribute
    {
        /// <summary>
        /// Attribute initialization.
        /// Used for attributes that have different settings for controller mode and monitor mode
        /// </summary>
        public EnumAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, int identifier, 
            ISelectorStringBuilder selectorStringBuilder, bool configureToRFmx, bool resultOnlyUsage, string label, string tag, string grouping, 
            IStateChecker stateChecker, IDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs, TEnumType value, 
            bool availableInMonitorMode = true, bool acceptsUserInput = false)
            : this(AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.ReadWrite, controllerModeAccess), updateBehavior, identifier, 
                selectorStringBuilder, configureToRFmx, resultOnlyUsage, label, tag, grouping, stateChecker, supportedEnumValuePairs, value, 
                availableInMonitorMode, acceptsUserInput)
        {
        }

        /// <summary>
        /// Gets attribute identifier.
        /// </summary>
        public int Identifier { get; private set; }

        /// <summary>
        /// Gets attribute tag.
        /// </summary>
        public string Tag { get; private set; }

        /// <summary>
        /// Gets the group to which the attribute belongs
        /// </summary>
        public string Grouping { get; private set; } 

        /// <summary>
        /// dictionary with selector strings for the attribute
        /// </summary>
        public IDictionary<string, int> SelectorStringDictionary => SelectorStringBuilder.BaseSelectorStringDictionary; 

        /// <summary>
        /// True if the driver should send the attribute to RFmx when configuring
        /// </summary>
        public bool ConfigureToRFmx { get; private set; }

        /// <summary>
        /// Gets the serialization key of the attribute.
        /// </summary>
        public string SerializationKey => throw new NotImplementedException();

        /// <summary>
        /// Backing field for IsAuthored. Apart from its accessors, only DeepCopyAttribute writes it
        /// directly, which avoids MarkDirty.
        /// </summary>
        private bool _isAuthored;
        /// <summary>
        /// Gets a Boolean value that indicates whether the attribute has been user authored.
        /// </summary>
        public bool IsAuthored
        {
            get { return _isAuthored; }
            protected set
            {
                // Comparing first means that assigning the same authorship twice does not mark the
                // attribute dirty.
                if (!_isAuthored.Equals(value))
                {
                    _isAuthored = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether only the result selector string should be used for reads
        /// </summary>
        protected bool ResultOnlyUsage { get; set; }

        /// <summary>
        /// Backing field for PendingReset. DeepCopyAttribute copies it without going through the
        /// setter.
        /// </summary>
        private bool _pendingReset;
        /// <summary>
        /// Gets or sets whether the attribute should be reset with the next configure
        /// </summary>
        protected bool PendingReset 
        { 
            get 
            { 
                return _pendingReset; 
            }
            set 
            { 
                // Both setting and clearing the flag mark the attribute dirty, so the reset
                // request and its completion in Configure each register as a change.
                if (!_pendingReset.Equals(value))
                {
                    _pendingReset = value;
                    MarkDirty();
                }
            } 
        }

        /// <summary>
        /// Gets selector string builder used to create the selector string for the attribute
        /// </summary>
        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

        private IStateChecker StateChecker { get; set; }

        /// <inheritdoc/>
        public virtual void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // Attributes not sent to RFmx are never written or reset in the driver, so a pending
            // reset stays pending for them.
            if (!ConfigureToRFmx)
            {
                return;
            }

            // Built with the configure action set. The reset and the value write below both use
            // this selector string.
            string selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperations)driverOperations, SelectorStringUtility.ConfigureActions);

            // A requested reset replaces the write. It resets the attribute under every key of
            // SelectorStringDictionary with this Identifier, clears the flag and returns without
            // sending CurrentValue.
            if (PendingReset)
            {
                ((IDriverOperationsInternal)driverOperations).ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
                PendingReset = false;
                return;
            }

            // The driver setter is chosen by the boxed type of CurrentValue. If that type is not
            // long, string or double, nothing is written and no error is raised.
            if (CurrentValue is long)
            {
                long longValue = Convert.ToInt64(CurrentValue);
                ((IDriverOperationsInternal)driverOperations).SetIntegerAttribute(selectorString, Identifier, longValue);
                return;
            }

            if (CurrentValue is string)
            {
                string stringValue = CurrentValue.ToString();
                ((IDriverOperationsInternal)driverOperations).SetStringAttribute(selectorString, Identifier, stringValue);
                return;
            }

            if (CurrentValue is double)
            {
                double doubleValue = Convert.ToDouble(CurrentValue);
                ((IDriverOperationsInternal)driverOperations).SetDoubleAttribute(selectorString, Identifier, doubleValue);
                return;
            }
        }

        /// <inheritdoc/>
        public virtual void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // Validated read: uses the QueryActions selector set and the plain Get*Attribute
            // calls.
            Query(driverOperations, true);
        }

        /// <inheritdoc/>
        public virtual void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // Unvalidated read: uses the QueryDesiredActions selector set and the
            // GetDesired*Attribute calls.
            Query(driverOperations, false);
        }

        /// <inheritdoc/>
        public virtual void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // Result attributes can not be user authored, so there is no need to check.
            if (ResultOnlyUsage)
            {
                // Result-only attributes return before the check, so IsAuthored keeps its previous
                // value.
                return;
            }
            // Assigning through the setter marks the attribute dirty only if authorship has
            // changed.
            IsAuthored = RFmxAttributeExtensions.IsUserAuthored(this, driverOperations, SelectorStringBuilder);
        }

        /// <inheritdoc/>
        public virtual void CheckState(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            // Visibility and enablement are applied first, then availability. Query later returns
            // early while Available is false.
            StateChecker.CheckState(attributes, deviceCapabilities, out bool visible, out bool enabled);
            RFmxAttributeExtensions.UpdateState(this, visible, enabled);
            StateChecker.CheckAvailability(deviceCapabilities, out bool available);
            RFmxAttributeExtensions.UpdateAvailability(this, available);
        }

        /// <inheritdoc />
        public void ResetAttribute()
        {
            // Only flags the reset. The driver is reset on the next Configure, including a
            // Configure triggered from CheckForConfigure.
            PendingReset = true;
        }

        /// <inheritdoc/>
        public virtual void CheckForConfigure(IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            // Configure runs only when the StateChecker reports that this attribute needs it given
            // the changed attributes, and it is called without channel parameters.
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
            // The data item carries the label and the value's string form, with no units argument.
            return new NationalInstruments.InstrumentFramework.RFSigAn.ScalarDataItem(Label, CurrentValueAsString);
        }

        /// <inheritdoc/> 
        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        protected override void DeepCopyAttribute(Attribute<TEnumType> other)
        {
            // The cast throws InvalidCastException if other is not an EnumAttribute of the same
            // TEnumType. The two backing fields are copied directly so the copy does not call
            // MarkDirty; the base class then copies the remaining state.
            EnumAttribute <TEnumType> enumAttributeToCopy = (EnumAttribute<TEnumType>)other;
            _pendingReset = enumAttributeToCopy._pendingReset;
            _isAuthored = enumAttributeToCopy._isAuthored;
            base.DeepCopyAttribute(other);
        }

        /// <summary>
        /// Shared by Query and QueryUnvalidated. isValidated selects both the selector action set
        /// and whether the plain or the Desired driver getters are used.
        /// </summary>
        private void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, bool isValidated)
        {
            // Nothing is read for attributes that are not sent to RFmx or are currently
            // unavailable, so CurrentValue keeps its last value.
            if (!ConfigureToRFmx)
            {
                return;
            }

            if (!Available)
            {
                return;
            }

            try
            {
                string selectorString;
                object queryValue = null;
                if (isValidated)
                {
                    selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperations)driverOperations, SelectorStringUtility.QueryActions);
                    if (CurrentValue is long)
                    {
                        ((IDriverOperationsInternal)driverOperations).GetIntegerAttribute(selectorString, Identifier, out long value);
                        queryValue = value;
                    }
                    else if (CurrentValue is string)
                    {
                        ((IDriverOperationsInternal)driverOperations).GetStringAttribute(selectorString, Identifier, out string value);
                        queryValue = value;
                    }
                    else if (CurrentValue is double)
                    {
                        ((IDriverOperationsInternal)driverOperations).GetDoubleAttribute(selectorString, Identifier, out double value);
                        queryValue = value;
                    }
                }
                else
                {
                    // Mirrors the validated branch above, but uses the QueryDesiredActions
                    // selector set and the GetDesired getters.
                    selectorString = SelectorStringBuilder.GetSelectorString((IDriverOperations)driverOperations, SelectorStringUtility.QueryDesiredActions);
                    if (CurrentValue is long)
                    {
                        ((IDriverOperationsInternal)driverOperations).GetDesiredIntegerAttribute(selectorString, Identifier, out long value);
                        queryValue = value;
                    }
                    else if (CurrentValue is string)
                    {
                        ((IDriverOperationsInternal)driverOperations).GetDesiredStringAttribute(selectorString, Identifier, out string value);
                        queryValue = value;
                    }
                    else if (CurrentValue is double)
                    {
                        ((IDriverOperationsInternal)driverOperations).GetDesiredDoubleAttribute(selectorString, Identifier, out double value);
                        queryValue = value;
                    }
                }

                // The value read back is cast to TEnumType and assigned. Any exception thrown by
                // the read or by this cast goes to the handler below, and CurrentValue is left
                // unchanged.
                CurrentValue = (TEnumType)queryValue;
            }
            catch (Exception exception)
            {
                // Result-only attributes always propagate read failures to the caller.
                if (ResultOnlyUsage)
                {
                    throw;
                }

                // Other attributes ask the driver how to treat the exception in monitor mode and
                // rethrow only when the ThrowException flag is set. Otherwise the error is
                // swallowed and the previous value is kept.
                var monitorExceptionFlags = ((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(exception);
                if (monitorExceptionFlags.HasFlag(Debug.MonitorModeExceptionFlags.ThrowException))
                {
                    throw;
                }
            }
        }   
    }
}
