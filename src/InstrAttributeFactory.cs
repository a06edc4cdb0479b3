/*
 * Builds driver attributes for instrument-level settings. Generic creators take the caller's
 * selector dictionary and identifier and wrap them in an InstrSelectorStringBuilder before calling
 * the matching attribute constructor. A few creators build fixed settings (self-calibration
 * validity check, SMU channel and resource name) with a GlobalContextInstrSelectorStringBuilder
 * and a hard-coded identifier. Preset creators, such as frequency reference frequency and exported
 * terminal, call the generic creators with fixed arguments. The de-embedding, trigger and LO
 * source creators construct specialized attribute types directly and pass through any attribute or
 * strategy they depend on, so the caller must create those dependencies first.
 */
using NationalInstruments.InstrumentCapabilities;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.RFmx.InstrMX;
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This class creates driver attributes from persisted RFmx settings.
    /// </summary>
    public static class InstrAttributeFactory
    {
        /// <summary>
        /// Group name passed to every constructor call here that takes a grouping argument, so all
        /// of those attributes land in the same group; changing it moves them all together.
        /// </summary>
        private const string Grouping = "Instr Settings";
        /// <summary>
        /// Passed as the result-only usage argument wherever a constructor takes one; the action,
        /// auto and de-embedding attributes built here do not receive it.
        /// </summary>
        private const bool ResultOnlyUsage = false;
        /// <summary>
        /// Passed as the monitor-mode availability argument wherever a constructor takes one, so
        /// every such attribute built here is created as unavailable in monitor mode.
        /// </summary>
        private const bool AvailableInMonitorMode = false;

        /// <summary>
        /// Create an action attribute.
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute CreateActionAttribute(AttributeAccess controllerModeAccess, NationalInstruments.InstrumentFramework.RFSigAn.ActionBehavior actionBehavior, string label, string tag, IStateChecker stateChecker, Action value, NationalInstruments.InstrumentFramework.RFSigAn.ICustomVisualStrategy customVisualStrategy)
        {
            // Forwards to ActionAttribute with the shared grouping and a fixed trailing true.
            // CreateDeembeddingLoadS2PFileActionAttribute uses this overload to attach its custom
            // visual strategy.
            return new ActionAttribute(controllerModeAccess, actionBehavior, label, tag, Grouping, stateChecker, value, customVisualStrategy, true);
        }

        /// <summary>
        /// Create an action attribute.
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute CreateActionAttribute(AttributeAccess controllerModeAccess, NationalInstruments.InstrumentFramework.RFSigAn.ActionBehavior actionBehavior, string label, string tag, IStateChecker stateChecker, Action value)
        {
            // Same as the overload above but without a custom visual strategy; the trailing true
            // is identical in both overloads.
            return new ActionAttribute(controllerModeAccess, actionBehavior, label, tag, Grouping, stateChecker, value, true);
        }

        /// <summary>
        /// Create the self calibration validity check attribute.
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute CreateSelfCalValidityCheckAttribute()
        {
            // Enum attribute with long values 0 shown as "Off" and 1 as "Enabled", defaulting to
            // 0. Its state checker is an AutoAttributeStateChecker keyed on the tag of the
            // matching auto self-cal validity check attribute. The trailing arguments follow the
            // generic CreateEnumAttribute order: monitor-mode availability, then acceptsUserInput
            // set to false.
            return new EnumAttribute<long>(
                            AttributeAccess.Settable,
                            UpdateBehavior.ReconfigureImmediately,
                            117,
                            new GlobalContextInstrSelectorStringBuilder(RFSigAn.Internal.InstrAttributes.InstrSelectorString),
                            true,
                            ResultOnlyUsage,
                            "Validity Check",
                            InstrAttributeTag.Advanced_SelfCalibration_SelfCalValidityCheck.ToString(),
                            Grouping,
                            new AutoAttributeStateChecker(InstrAttributeTag.Advanced_SelfCalibration_AutoSelfCalValidityCheck.ToString(), false),
                            NationalInstruments.InstrumentFramework.EnumAttribute<long>.ConvertEnumStringPairsToInformationPairs(new Dictionary<long, string> { { 0, "Off" }, { 1, "Enabled" } }),
                            0,
                            AvailableInMonitorMode,
                            false);
        }

        /// <summary>
        /// Create the self calibration validity check time interval attribute.
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute CreateSelfCalValidityCheckTimeIntervalAttribute()
        {
            // Double attribute in seconds with a default of 30. DefaultDoubleRangeChecker ignores
            // the attributes and device capabilities it is given and always reports
            // double.MinValue to double.MaxValue, so this setting has no effective range limit
            // here. Like the validity check, its state is tied to the tag of its auto companion.
            return new DoubleAttribute(
                                AttributeAccess.Settable,
                                UpdateBehavior.ReconfigureImmediately,
                                118,
                                new GlobalContextInstrSelectorStringBuilder(RFSigAn.Internal.InstrAttributes.InstrSelectorString),
                                true,
                                ResultOnlyUsage,
                                "Time Interval",
                                InstrAttributeTag.Advanced_SelfCalibration_SelfCalValidityCheckTimeInterval.ToString(),
                                Grouping,
                                new AutoAttributeStateChecker(InstrAttributeTag.Advanced_SelfCalibration_AutoSelfCalValidityCheckTimeInterval.ToString(), false),
                                30d,
                                new DefaultMetricUnitsChecker(Units.Second),
                                new DefaultDoubleRangeChecker(double.MinValue, double.MaxValue),
                                new SecondsFormatter(),
                                AvailableInMonitorMode);
        }

        /// <summary>
        /// Create SMU channel attribute.
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute CreateSMUChannelAttribute()
        {
            // String attribute defaulting to the empty string. Its state checker is keyed on the
            // auto SMU channel tag, which pairs it with that auto attribute the same way as the
            // self-calibration settings.
            return new StringAttribute(
                            AttributeAccess.Settable,
                            UpdateBehavior.ReconfigureImmediately,
                            72,
                            new GlobalContextInstrSelectorStringBuilder(RFSigAn.Internal.InstrAttributes.InstrSelectorString),
                            true,
                            ResultOnlyUsage,
                            "Channel",
                            InstrAttributeTag.Advanced_SMUChannel.ToString(),
                            Grouping,
                            new AutoAttributeStateChecker(InstrAttributeTag.Advanced_AutoSMUChannel.ToString(), false),
                            string.Empty,
                            AvailableInMonitorMode);

        }

        /// <summary>
        ///  Create SMU resource name attribute.
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute CreateSMUResourceNameAttribute()
        {
            // Same shape as the SMU channel attribute, but with its own identifier and with the
            // auto SMU resource name tag as the key for its state checker.
            return new StringAttribute(
                            AttributeAccess.Settable,
                            UpdateBehavior.ReconfigureImmediately,
                            71,
                            new GlobalContextInstrSelectorStringBuilder(RFSigAn.Internal.InstrAttributes.InstrSelectorString),
                            true,
                            ResultOnlyUsage,
                            "Resource Name",
                            InstrAttributeTag.Advanced_SMUResourceName.ToString(),
                            Grouping,
                            new AutoAttributeStateChecker(InstrAttributeTag.Advanced_AutoSMUResourceName.ToString(), false),
                            string.Empty,
                            AvailableInMonitorMode);
        }

        /// <summary>
        /// Create the auto attribute.
        /// </summary>
        public static IRFmxAttribute CreateAutoInstrAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            IDictionary<string, int> selectorString,
            string label,
            string tag,
            IStateChecker stateChecker,
            RFmxInstrMXPropertyId dependentAttributeId,
            bool value)
        {
            // Unlike the other generic creators, this passes the raw selector dictionary and takes
            // no identifier or selector builder. It identifies its partner through
            // dependentAttributeId, and it is given neither result-only usage nor monitor-mode
            // availability.
            return new AutoInstrAttribute(
                            controllerModeAccess,
                            updateBehavior,
                            selectorString,
                            label,
                            tag,
                            Grouping,
                            stateChecker,
                            dependentAttributeId,
                            value);
        }

        /// <summary>
        /// Create the boolean enumerated attribute.
        /// </summary>
        public static IRFmxAttribute CreateBooleanEnumAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            IStateChecker stateChecker,
            bool value)
        {
            // The builder keeps this dictionary reference and the identifier. When asked for a
            // selector string, it first builds the instrument selector from the dictionary. If
            // that selector has no signal specifier, it prefixes the active signal, but keeps the
            // prefix only when the driver reports signal context for this identifier; otherwise it
            // returns the plain instrument selector.
            var selectorStringBuilder = new InstrSelectorStringBuilder(selectorString, identifier);
            // Boolean enum attribute; only the value type differs from the other generic creators,
            // which share the same argument order.
            return new BooleanEnumAttribute(
                            controllerModeAccess,
                            updateBehavior,
                            identifier,
                            selectorStringBuilder,
                            configureToRFmx,
                            ResultOnlyUsage,
                            label,
                            tag,
                            Grouping,
                            stateChecker,
                            value,
                            AvailableInMonitorMode);
        }

        /// <summary>
        /// Create the de-embedding active table name attribute.
        /// </summary>
        public static IRFmxAttribute CreateDeembeddingActiveTableNameAttribute(ISelectedPortQueryStrategy selectedPortQueryStrategy)
        {
            // The active table name depends on which port is selected, so it takes the same port
            // query strategy type as the status attribute.
            return new DeembeddingActiveTableNameAttribute(selectedPortQueryStrategy);
        }

        /// <summary>
        /// Create the de-embedding applied attribute.
        /// </summary>
        public static IRFmxAttribute CreateDeembeddingAppliedAttribute()
        {
            // Needs no dependencies, so it can be created at any point.
            return new DeembeddingAppliedAttribute();
        }

        /// <summary>
        /// Create the de-embedding calibration plane attribute.
        /// </summary>
        public static DeembeddingCalibrationPlaneAttribute CreateDeembeddingCalibrationPlaneAttribute()
        {
            // Returns the concrete type instead of IRFmxAttribute so the instance can be handed to
            // CreateDeembeddingEnabledAttribute and CreateDeembeddingAttenuationTypeAttribute. It
            // must therefore be created before either of them.
            return new DeembeddingCalibrationPlaneAttribute();
        }

        /// <summary>
        /// Create the de-enable de-embedding attribute.
        /// </summary>
        public static IRFmxAttribute CreateDeembeddingEnabledAttribute(DeembeddingCalibrationPlaneAttribute calibrationPlaneAttribute)
        {
            // Takes the calibration plane attribute created by
            // CreateDeembeddingCalibrationPlaneAttribute; pass the same instance given to the
            // attenuation type attribute so both depend on one plane.
            return new DeembeddingEnabledAttribute(calibrationPlaneAttribute);
        }

        /// <summary>
        /// Create the de-enable de-embedding status attribute.
        /// </summary>
        public static IRFmxAttribute CreateDeembeddingStatusAttribute(ISelectedPortQueryStrategy selectedPortQueryStrategy)
        {
            // Receives the selected port query strategy, like the active table name attribute.
            return new DeembeddingStatusAttribute(selectedPortQueryStrategy);
        }

        /// <summary>
        /// Create the de-enable de-embedding de-embedding attenuation type attribute.
        /// </summary>
        public static IRFmxAttribute CreateDeembeddingAttenuationTypeAttribute(DeembeddingCalibrationPlaneAttribute calPlaneAttribute)
        {
            // Depends on the calibration plane instance, like the enabled attribute.
            return new DeembeddingAttenuationTypeAttribute(calPlaneAttribute);
        }

        /// <summary>
        /// Create the de-embedding load S2P file action attribute.
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute CreateDeembeddingLoadS2PFileActionAttribute()
        {
            // The value action is empty. The work this button does sits in
            // LoadS2PFileCustomVisualStrategy, whose ToExecute stays null until Initialize is
            // called on that strategy. The state checker is a DeembeddingStateChecker, and the
            // label comes from the resource strings.
            return CreateActionAttribute(
                AttributeAccess.Settable,
                NationalInstruments.InstrumentFramework.RFSigAn.ActionBehavior.SeparateAction,
                NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings.LoadS2PFile,
                InstrAttributeTag.DeembeddingLoadS2PFileActionButton.ToString(),
                new DeembeddingStateChecker(),
                () => { },
                new LoadS2PFileCustomVisualStrategy());
        }

        /// <summary>
        /// Create the force start trigger attribute.
        /// </summary>
        public static IRFmxAttribute CreateForceStartTriggerAttribute()
        {
            // Has no dependencies and no configurable arguments.
            return new ForceStartTriggerAttribute();
        }

        /// <summary>
        /// Create the force advance trigger attribute.
        /// </summary>
        public static IRFmxAttribute CreateForceAdvanceTriggerAttribute()
        {
            // Same shape as the force start trigger creator.
            return new ForceAdvanceTriggerAttribute();
        }

        /// <summary>
        /// Create LO source specification attribute
        /// </summary>
        public static IRFmxAttribute CreateLOSourceSpecificationAttribute(IEnumAttribute<string> commonLoSourceAttribute)
        {
            // Takes the common LO source enum attribute as a dependency, so that attribute has to
            // exist before this one is built.
            return new LOSourceSpecificationAttribute(commonLoSourceAttribute);
        }

        /// <summary>
        /// Create Common LO source attribute
        /// </summary>
        public static IRFmxAttribute CreateCommonLOSourceAttribute()
        {
            // Takes no arguments; the result is a candidate source for the dependency of
            // CreateLOSourceSpecificationAttribute, provided it implements IEnumAttribute<string>.
            return new CommonLOSourceAttribute();
        }

        /// <summary>
        /// Create the double attribute.
        /// </summary>
        public static IRFmxAttribute CreateDoubleAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            IStateChecker stateChecker,
            double value,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            IDoubleFormatter doubleFormatter)
        {
            // Same selector handling as the other generic creators: the dictionary and identifier
            // together decide whether the active signal is prefixed.
            var selectorStringBuilder = new InstrSelectorStringBuilder(selectorString, identifier);
            // This overload takes a ready-made formatter object; the next overload takes a digit
            // count and formatting mode instead.
            return new DoubleAttribute(
                            controllerModeAccess,
                            updateBehavior,
                            identifier,
                            selectorStringBuilder,
                            configureToRFmx,
                            ResultOnlyUsage,
                            label,
                            tag,
                            Grouping,
                            stateChecker,
                            value,
                            unitsChecker,
                            rangeChecker,
                            doubleFormatter,
                            AvailableInMonitorMode);
        }

        /// <summary>
        /// Create the double attribute.
        /// </summary>
        public static IRFmxAttribute CreateDoubleAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            IStateChecker stateChecker,
            double value,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            int numberOfDigits,
            DoubleFormattingMode digitsMode)
        {
            // Builder created exactly as in the formatter overload.
            var selectorStringBuilder = new InstrSelectorStringBuilder(selectorString, identifier);
            // Formatting comes from numberOfDigits and digitsMode rather than an IDoubleFormatter;
            // all other arguments match the overload above.
            return new DoubleAttribute(
                controllerModeAccess,
                updateBehavior,
                identifier,
                selectorStringBuilder,
                configureToRFmx,
                ResultOnlyUsage,
                label,
                tag,
                Grouping,
                stateChecker,
                value,
                unitsChecker,
                rangeChecker,
                numberOfDigits,
                digitsMode,
                AvailableInMonitorMode);
        }

        /// <summary>
        /// Create the enumerated attribute.
        /// </summary>
        public static IRFmxAttribute CreateEnumAttribute<TEnumType>(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            IStateChecker stateChecker,
            IDictionary<TEnumType, string> supportedEnumValuePairs,
            TEnumType value,
            bool acceptsUserInput = false)
        {
            // Selector builder for the enum attribute, built from the same dictionary and
            // identifier pair as the other generic creators.
            var selectorStringBuilder = new InstrSelectorStringBuilder(selectorString, identifier);
            // The value-to-display-text dictionary is converted into information pairs before
            // construction. acceptsUserInput defaults to false and is passed last, after
            // monitor-mode availability.
            return new EnumAttribute<TEnumType>(
                                controllerModeAccess,
                                updateBehavior,
                                identifier,
                                selectorStringBuilder,
                                configureToRFmx,
                                ResultOnlyUsage,
                                label,
                                tag,
                                Grouping,
                                stateChecker,
                                NationalInstruments.InstrumentFramework.EnumAttribute<TEnumType>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs),
                                value,
                                AvailableInMonitorMode,
                                acceptsUserInput);
        }

        /// <summary>
        /// Create the enumerated attribute.
        /// </summary>
        public static IRFmxAttribute CreateEnumAttribute<TEnumType>(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            IStateChecker stateChecker,
            IDictionary<TEnumType, string> supportedEnumValuePairs,
            TEnumType value,
            bool acceptsUserInput = false)
        {
            // This overload takes an AttributeAccessBehavior instead of a single AttributeAccess.
            // AttributeUtility.GetAttributeAccessBehavior derives one from monitor-mode and
            // controller-mode access: NotSettable with Settable gives
            // MonitorModeOrInactiveInControllerModeReadOnly, Settable with Settable gives
            // AlwaysReadWrite, and any other pair, such as Settable with NotSettable, stays
            // AlwaysReadOnly.
            var selectorStringBuilder = new InstrSelectorStringBuilder(selectorString, identifier);
            // Apart from the access argument, the construction is identical to the overload above.
            return new EnumAttribute<TEnumType>(
                                accessBehavior,
                                updateBehavior,
                                identifier,
                                selectorStringBuilder,
                                configureToRFmx,
                                ResultOnlyUsage,
                                label,
                                tag,
                                Grouping,
                                stateChecker,
                                NationalInstruments.InstrumentFramework.EnumAttribute<TEnumType>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs),
                                value,
                                AvailableInMonitorMode,
                                acceptsUserInput);
        }

        /// <summary>
        /// Create the frequency reference source attribute.
        /// </summary>
        public static IRFmxAttribute CreateFrequencyReferenceSourceAttribute()
        {
            // Takes no arguments.
            return new FrequencyReferenceSourceAttribute();
        }

        /// <summary>
        /// Create the frequency reference frequency attribute.
        /// </summary>
        public static IRFmxAttribute CreateFrequencyReferenceFrequencyAttribute()
        {
            // Default 1e7 in hertz, which is 10 MHz. The range runs from 1 to positive infinity,
            // so any value of at least 1 Hz passes the range checker. It uses DefaultStateChecker
            // rather than an auto companion, and the selector dictionary comes from
            // RFmx.Internal.Constants rather than the one used by the self-calibration attributes.
            return CreateDoubleAttribute(
                AttributeAccess.Settable,
                UpdateBehavior.ReconfigureImmediately,
                3,
                RFmx.Internal.Constants.InstrSelectorString,
                true,
                "Frequency",
                InstrAttributeTag.FrequencyReference_Frequency.ToString(),
                new DefaultStateChecker(),
                1e7,
                new DefaultMetricUnitsChecker(Units.Hertz),
                new DefaultDoubleRangeChecker(1d, double.PositiveInfinity),
                new FrequencyFormatter());
        }

        /// <summary>
        /// Create the exported terminal attribute.
        /// </summary>
        public static IRFmxAttribute CreateExportedTerminalAttribute()
        {
            // The empty-string value is displayed as "None" and is also the default, so a new
            // attribute shows "None". Each of the other three values is displayed as its own text.
            // acceptsUserInput is explicitly false.
            return CreateEnumAttribute<string>(
                AttributeAccess.Settable,
                UpdateBehavior.ReconfigureImmediately,
                34,
                RFmx.Internal.Constants.InstrSelectorString,
                true,
                "Exported Terminal",
                InstrAttributeTag.ExportingSignals_FrequencyReferenceExportedTerminal.ToString(),
                new DefaultStateChecker(),
                new Dictionary<string, string> { { string.Empty, "None" }, { "RefOut", "RefOut" }, { "RefOut2", "RefOut2" }, { "ClkOut", "ClkOut" } },
                string.Empty,
                false);
        }

        /// <summary>
        /// Create the integer attribute.
        /// </summary>
        public static IRFmxAttribute CreateIntegerAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            IStateChecker stateChecker,
            long value,
            IUnitsChecker unitsChecker,
            IRangeChecker<long> rangeChecker)
        {
            // Selector builder for the integer attribute.
            var selectorStringBuilder = new InstrSelectorStringBuilder(selectorString, identifier);
            // The formatter is always a new IntegerValueFormatter; the bounds come from the
            // caller's range checker, for which DefaultIntegerRangeChecker reports fixed limits
            // regardless of the device.
            return new IntegerAttribute(
                                controllerModeAccess,
                                updateBehavior,
                                identifier,
                                selectorStringBuilder,
                                configureToRFmx,
                                ResultOnlyUsage,
                                label,
                                tag,
                                Grouping,
                                stateChecker,
                                value,
                                unitsChecker,
                                rangeChecker,
                                new IntegerValueFormatter(),
                                AvailableInMonitorMode);
        }

        /// <summary>
        /// Create the integer coercible attribute.
        /// </summary>
        public static IRFmxAttribute CreateIntegerCoercibleAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            IStateChecker stateChecker,
            long value,
            IUnitsChecker unitsChecker,
            Range range)
        {
            // Selector builder for the coercible integer attribute.
            var selectorStringBuilder = new InstrSelectorStringBuilder(selectorString, identifier);
            // Bounds come from a Range with long Minimum and Maximum instead of a range checker.
            // For reference, AttributeUtility.CoerceValueFromRange clamps a long into such bounds:
            // with 0 to 10, a value of 15 becomes 10 and reports coerced true, while 7 stays 7
            // with coerced false.
            return new IntegerCoercibleAttribute(
                                        controllerModeAccess,
                                        updateBehavior,
                                        identifier,
                                        selectorStringBuilder,
                                        configureToRFmx,
                                        ResultOnlyUsage,
                                        label,
                                        tag,
                                        Grouping,
                                        stateChecker,
                                        value,
                                        unitsChecker,
                                        range,
                                        new IntegerValueFormatter(),
                                        AvailableInMonitorMode);
        }

        /// <summary>
        /// Create the string attribute.
        /// </summary>
        public static IRFmxAttribute CreateStringAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            IStateChecker stateChecker,
            string value)
        {
            // Selector builder for the string attribute.
            var selectorStringBuilder = new InstrSelectorStringBuilder(selectorString, identifier);
            // Takes no units, range or formatter; the caller's string is the default value.
            return new StringAttribute(
                                controllerModeAccess,
                                updateBehavior,
                                identifier,
                                selectorStringBuilder,
                                configureToRFmx,
                                ResultOnlyUsage,
                                label,
                                tag,
                                Grouping,
                                stateChecker,
                                value,
                                AvailableInMonitorMode);
        }
    }
}
