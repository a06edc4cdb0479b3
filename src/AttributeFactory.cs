using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.RFmx.InstrMX;
using NationalInstruments.SystemApi.Core;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Provides factory methods to generate all types of RFmx attributes.
    /// </summary>
    public static class AttributeFactory
    {
        /// <summary>
        ///  Delegate returns an analog waveform by invoking Get attributes and putting in a analog waveform object
        /// </summary>
        /// <param name="driverOperations">Driver operations.</param>
        /// <param name="selectorString">A RFmx selector string to filter any or all measurements.</param>
        /// <param name="timeout">The time which the specified operation can complete.</param>
        /// <param name="analogWaveform">Any anaologWaveform available after the measurements.</param>
        /// <returns>Returns the status of the RFmx fetch operations.</returns>
        public delegate int FetchAnalogWaveformDelegate(IDriverOperations driverOperations, string selectorString, double timeout, ref AnalogWaveform<float> analogWaveform);

        /// <summary>E.g. IQ measurement.</summary>
        /// <param name="driverOperations">Driver operations.</param>
        /// <param name="selectorString">A RFmx selector string to filter any or all measurements.</param>
        /// <param name="timeout">The time the operation can complete.</param>
        /// <param name="dataArray">The data array.</param>
        /// <returns>Return value of the RFmx call.</returns>
        public delegate int FetchComplexTraceArrayDelegate(IDriverOperations driverOperations, string[] selectorString, double timeout, out IEnumerable<GenericWaveform<ComplexSingle>> dataArray);

        /// <summary>Used for I/Q traces.</summary>
        /// <param name="driverOperations">Driver operations.</param>
        /// <param name="selectorString">A RFmx selector string to filter any or all measurements.</param>
        /// <param name="timeout">The time which the specified operation can complete.</param>
        /// <param name="data">The resulting anaologWaveform.</param>
        /// <returns>Returns the status of the RFmx fetch operations.</returns>
        public delegate int FetchComplexTraceDelegate(IDriverOperations driverOperations, string selectorString, double timeout, ref GenericWaveform<ComplexSingle> data);

        /// <summary>Delegate defines the contract for fetching marker locations.</summary>
        /// <param name="driverOperations">Driver operations.</param>
        /// <param name="selectorString">A RFmx selector string to filter any or all measurements.</param>
        /// <param name="timeout">The time which the specified operation can complete.</param>
        /// <param name="dataArray">The data array.</param>
        /// <returns>Returns the status of the RFmx fetch operations.</returns>
        public delegate int FetchPointArrayDelegate(IDriverOperations driverOperations, string[] selectorString, double timeout, out IEnumerable<PointWaveform> dataArray);

        /// <summary>Used for marker locations.</summary>
        /// <param name="driverOperations">Driver operations.</param>
        /// <param name="selectorString">A RFmx selector string to filter any or all measurements.</param>
        /// <param name="timeout">The time which the specified operation can complete.</param>
        /// <param name="dataArray">Array of points.</param>
        /// <returns>Returns the status of the RFmx fetch operations.</returns>
        public delegate int FetchPointTraceDelegate(IDriverOperations driverOperations, string selectorString, double timeout, ref PointWaveform dataArray);

        /// <summary>Delegate defines the contract for fetching spectrum arrays.</summary>
        /// <param name="driverOperations">Driver operations.</param>
        /// <param name="selectorStrings">A RFmx selector string to filter any or all measurements.</param>
        /// <param name="timeout">The time which the specified operation can complete.</param>
        /// <param name="spectrums">Any spectrums available after the measurements.</param>
        /// <returns>Returns the status of the RFmx fetch operations.</returns>
        public delegate int FetchSpectrumArrayDelegate(IDriverOperations driverOperations, string[] selectorStrings, double timeout, out Spectrum<float>[] spectrums);

        /// <summary>Used for single traces (FFT, IQ RE, ...)</summary>
        /// <param name="driverOperations">Driver operations.</param>
        /// <param name="selectorString">A RFmx selector string to filter any or all measurements.</param>
        /// <param name="timeout">The time which the specified operation can complete.</param>
        /// <param name="spectrum">Any spectrum available after the measurements.</param>
        /// <returns>Returns the status of the RFmx fetch operations.</returns>
        public delegate int FetchSpectrumDelegate(IDriverOperations driverOperations, string selectorString, double timeout, ref Spectrum<float> spectrum);

        /// <summary>Delegate defines the contract for fetching waveform arrays.</summary>
        /// <param name="driverOperations">Driver operations.</param>
        /// <param name="selectorStrings">A RFmx selector string to filter any or all measurements.</param>
        /// <param name="timeout">The time which the specified operation can complete.</param>
        /// <param name="analogWaveforms">Any anaologWaveforms available after the measurements.</param>
        /// <returns>Returns the status of the RFmx fetch operations.</returns>
        public delegate int FetchWaveformArrayDelegate(IDriverOperations driverOperations, string[] selectorStrings, double timeout, out AnalogWaveform<float>[] analogWaveforms);

        /// <summary>Creates the auto inst attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="dependentAttributeId">Dependent attribute identifier.</param>
        /// <param name="value">The value.</param>
        /// <returns>An auto inst attribute object.</returns>
        public static IRFmxAttribute CreateAutoInstrAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            IDictionary<string, int> selectorString,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            RFmxInstrMXPropertyId dependentAttributeId,
            bool value)
        {
            // This is the same as CreateAutoAttribute, except the dependent attribute is
            // identified by an RFmxInstrMXPropertyId instead of an int.
            return new AutoInstrAttribute(
                    controllerModeAccess,
                    updateBehavior,
                    selectorString,
                    label,
                    tag,
                    grouping,
                    stateChecker,
                    dependentAttributeId,
                    value);
        }

        /// <summary>Creates the auto level attribute.</summary>
        /// <param name="tag">Tag.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="measurementIntervalAttribute">Measurement interval attribute.</param>
        /// <returns>Auto level attribute object.</returns>
        public static IRFmxAttribute CreateAutoLevelAttribute(
            string tag,
            IStateChecker stateChecker,
            IDoubleAttribute measurementIntervalAttribute)
        {
            // The measurement interval attribute is passed by reference, so auto level reads the
            // interval from that shared instance.
            return new AutoLevelAttribute(
                    tag,
                    stateChecker,
                    measurementIntervalAttribute);
        }

        /// <summary>Creates the auto level attribute with bandwidth.</summary>
        /// <param name="tag">Tag.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="measurementIntervalAttribute">Measurement interval attribute.</param>
        /// <param name="measurementBandwidthAttribute">Measurement bandwidth attribute.</param>
        /// <returns>Auto level with bandwidth attribute object.</returns>
        public static IRFmxAttribute CreateAutoLevelAttributeWithBandwidth(
            string tag,
            IStateChecker stateChecker,
            IDoubleAttribute measurementIntervalAttribute,
            IDoubleAttribute measurementBandwidthAttribute)
        {
            // The bandwidth attribute is also supplied, so bandwidth is taken into account
            // alongside the interval.
            return new AutoLevelWithBandwidthAttribute(
                    tag,
                    stateChecker,
                    measurementIntervalAttribute,
                    measurementBandwidthAttribute);
        }

        /// <summary>Creates the auto level action attribute.</summary>
        /// <param name="tag">Tag.</param>
        /// <param name="value">A delegate for performing the action.</param>
        /// <returns>A driver attribute to access the attribute.</returns>
        public static IDriverAttribute CreateAutoLevelActionAttribute(string tag, Action value)
        {
            // The action always performs and is read-write, with an empty grouping and the default
            // state checker. Only the tag and the delegate vary between auto level buttons.
            return AttributeFactory.CreateActionAttribute(
                AttributeAccess.ReadWrite,
                ActionBehavior.AlwaysPerform,
                "Auto Level",
                tag,
                string.Empty,
                new DefaultStateChecker(),
                value);
        }

        /// <summary>Creates the auto level measurement interval attribute.</summary>
        /// <param name="selectorString">The selector string that is used to get or set this attribute value.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="value">The initial value of the attribute (in instrument specific native units).</param>
        /// <param name="rangeChecker">The range checker of the attribute (in instrument specific native units).</param>
        /// <returns>A double attribute to access the attribute.</returns>
        public static DoubleAttribute CreateAutoLevelMeasurementIntervalAttribute(
            Dictionary<string, int> selectorString,
            string tag,
            double value,
            IRangeChecker<double> rangeChecker)
        {
            // The identifier is 0 and both configureToRFmx and resultOnlyUsage are false. The
            // measurement interval is therefore held locally rather than synchronized to RFmx on
            // set, and it is always in seconds.
            return new DoubleAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.ConfigureOnSet,
                AttributeIdentifiers.None,
                new DefaultSelectorStringBuilder(selectorString),
                false,
                false,
                "Measurement Interval",
                tag,
                string.Empty,
                new DefaultStateChecker(),
                value,
                new DefaultMetricUnitsChecker(Units.Seconds),
                rangeChecker,
                new SecondsFormatter(),
                true);
        }

        /// <summary>Creates the Boolean attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the Boolean attribute.</returns>
        public static IRFmxAttribute CreateBooleanAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            bool value,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // availableInMonitorMode defaults to true, so writes are honoured unless a caller opts
            // out.
            return new BooleanAttribute(
                    controllerModeAccess,
                    updateBehavior,
                    identifier,
                    selectorStringBuilder,
                    configureToRFmx,
                    resultOnlyUsage,
                    label,
                    tag,
                    grouping,
                    stateChecker,
                    value,
                    availableInMonitorMode);
        }

        /// <summary>Creates the measurement enabled attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="tracesEnabledAttributeIdentifier">Traces enabled attribute identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <returns>An attribute object that can derive access to the properties of the measurement enabled attribute.</returns>
        public static IRFmxAttribute CreateMeasurementEnabledAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            int tracesEnabledAttributeIdentifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            bool value)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // The traces-enabled identifier is kept with the attribute, so turning on a
            // measurement can be linked to its traces setting.
            return new MeasurementEnabledAttribute(
                        controllerModeAccess,
                        updateBehavior,
                        identifier,
                        tracesEnabledAttributeIdentifier,
                        selectorStringBuilder,
                        configureToRFmx,
                        resultOnlyUsage,
                        label,
                        tag,
                        grouping,
                        stateChecker,
                        value);
        }

        /// <summary>Creates the Boolean enum attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the Boolean enum attribute.</returns>
        public static IRFmxAttribute CreateBooleanEnumAttribute(
             AttributeAccess controllerModeAccess,
             UpdateBehavior updateBehavior,
             int identifier,
             IDictionary<string, int> selectorString,
             bool configureToRFmx,
             bool resultOnlyUsage,
             string label,
             string tag,
             string grouping,
             IStateChecker stateChecker,
             bool value,
             bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This has the same signature as CreateBooleanAttribute, but the Boolean is stored
            // through BooleanEnumAttribute.
            return new BooleanEnumAttribute(
                        controllerModeAccess,
                        updateBehavior,
                        identifier,
                        selectorStringBuilder,
                        configureToRFmx,
                        resultOnlyUsage,
                        label,
                        tag,
                        grouping,
                        stateChecker,
                        value,
                        availableInMonitorMode);
        }

        /// <summary>Creates the double attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="numberOfDigits">Number of digits.</param>
        /// <param name="digitsMode">Digits mode.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the double attribute.</returns>
        public static IRFmxAttribute CreateDoubleAttribute(
                AttributeAccess controllerModeAccess,
                UpdateBehavior updateBehavior,
                int identifier,
                IDictionary<string, int> selectorString,
                bool configureToRFmx,
                bool resultOnlyUsage,
                string label,
                string tag,
                string grouping,
                IStateChecker stateChecker,
                double value,
                IUnitsChecker unitsChecker,
                IRangeChecker<double> rangeChecker,
                int numberOfDigits,
                DoubleFormattingMode digitsMode,
                bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            return new DoubleAttribute(
                controllerModeAccess,
                updateBehavior,
                identifier,
                selectorStringBuilder,
                configureToRFmx,
                resultOnlyUsage,
                label,
                tag,
                grouping,
                stateChecker,
                value,
                unitsChecker,
                rangeChecker,
                numberOfDigits,
                digitsMode,
                availableInMonitorMode);
        }

        /// <summary>Creates the double attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="doubleFormatter">Double formatter.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the double attribute.</returns>
        public static IRFmxAttribute CreateDoubleAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            double value,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            IDoubleFormatter doubleFormatter,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This overload only wraps selectorString in a DefaultSelectorStringBuilder and
            // forwards to the builder-taking overload below. Both overloads therefore produce
            // identical attributes for equivalent selectors.
            return AttributeFactory.CreateDoubleAttribute(
                                        controllerModeAccess,
                                        updateBehavior,
                                        identifier,
                                        selectorStringBuilder,
                                        configureToRFmx,
                                        resultOnlyUsage,
                                        label,
                                        tag,
                                        grouping,
                                        stateChecker,
                                        value,
                                        unitsChecker,
                                        rangeChecker,
                                        doubleFormatter,
                                        availableInMonitorMode);
        }

        /// <summary>Creates the double attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorStringBuilder">Selector string builder.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="doubleFormatter">Double formatter.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the double attribute.</returns>
        public static IRFmxAttribute CreateDoubleAttribute(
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
            double value,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            IDoubleFormatter doubleFormatter,
            bool availableInMonitorMode = true)
        {
            // Callers that need a selector builder other than DefaultSelectorStringBuilder come in
            // through this overload. Every other double overload funnels its dictionary into the
            // default builder.
            return new DoubleAttribute(
                controllerModeAccess,
                updateBehavior,
                identifier,
                selectorStringBuilder,
                configureToRFmx,
                resultOnlyUsage,
                label,
                tag,
                grouping,
                stateChecker,
                value,
                unitsChecker,
                rangeChecker,
                doubleFormatter,
                availableInMonitorMode);
        }

        /// <summary>Creates the float attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="numberOfDigits">Number of digits.</param>
        /// <param name="digitsMode">Digits mode.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the float attribute.</returns>
        public static IRFmxAttribute CreateFloatAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            double value,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            int numberOfDigits,
            DoubleFormattingMode digitsMode,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // The value is stored and range-checked as a double. The
            // DoubleToFloatAttributeDataConverter set below is the only thing that makes this a
            // float attribute, so the range checker sees the double before any narrowing.
            return new DoubleAttribute(
                          controllerModeAccess,
                          updateBehavior,
                          identifier,
                          selectorStringBuilder,
                          configureToRFmx,
                          resultOnlyUsage,
                          label,
                          tag,
                          grouping,
                          stateChecker,
                          value,
                          unitsChecker,
                          rangeChecker,
                          numberOfDigits,
                          digitsMode,
                          availableInMonitorMode)
            { AttributeDataConverter = new DoubleToFloatAttributeDataConverter() };
        }

        /// <summary>Creates the float attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="doubleFormatter">Double formatter.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the float attribute.</returns>
        public static IRFmxAttribute CreateFloatAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            double value,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            IDoubleFormatter doubleFormatter,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This overload matches the other float overload except that it takes a formatter
            // instead of digit settings. The float conversion still comes only from the
            // initializer.
            return new DoubleAttribute(
                controllerModeAccess,
                updateBehavior,
                identifier,
                selectorStringBuilder,
                configureToRFmx,
                resultOnlyUsage,
                label,
                tag,
                grouping,
                stateChecker,
                value,
                unitsChecker,
                rangeChecker,
                doubleFormatter,
                availableInMonitorMode)
            { AttributeDataConverter = new DoubleToFloatAttributeDataConverter() };
        }

        /// <summary>Creates the enum attribute.</summary>
        /// <typeparam name="TEnumType">The type of the enum value.</typeparam>
        /// <param name="controllerModeAccess">The attribute read and/or write permissions.</param>
        /// <param name="updateBehavior">The attribute initialization behavior.</param>
        /// <param name="identifier">
        /// Unique identifier of the attribute. If set to -1, setting attribute value will be no-op.
        /// </param>
        /// <param name="selectorString">The container selector values of the attribute (if any).</param>
        /// <param name="configureToRFmx">
        /// If true, the attribute is synchronized to RFmx when it is set without force configuration.
        /// If false, the attribute is configured before measuring as it is a dependent attribute.
        /// </param>
        /// <param name="resultOnlyUsage">
        /// If true, the attribute is intended to be used only as a result attribute, not as a configuration attribute.
        /// </param>
        /// <param name="label">The user friendly string description of the attribute.</param>
        /// <param name="tag">The unique string that identifies this attribute in C# code.</param>
        /// <param name="grouping">
        /// Should be an empty string or a grouping that uniquely identifies the parts of the UI relative to the rest of the attributes.
        /// </param>
        /// <param name="stateChecker">The checker that determines if this attribute should be visible in the UI.</param>
        /// <param name="supportedEnumValuePairs">List of enum value and corresponding label pairs.</param>
        /// <param name="value">The value of the attribute at initialization.</param>
        /// <param name="availableInMonitorMode">
        /// If true, allows this attribute to be set when IRFmxInstrumentControl.Appearance.AllowImportSettings is false;
        /// otherwise, if false, attempting to write to attribute will be ignored.
        /// </param>
        /// <param name="acceptsUserInput">If true, this attribute can accept labels that are not one of the <paramref name="supportedEnumValuePairs" /> labels.</param>
        /// <returns>An attribute object that can derive access to the properties of the enum attribute.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="selectorString" /> is null.-or-
        /// <paramref name="label" /> is null.-or-
        /// <paramref name="tag" /> is null.-or-
        /// <paramref name="grouping" /> is null.
        /// </exception>
        public static IRFmxAttribute CreateEnumAttribute<TEnumType>(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            IDictionary<TEnumType, string> supportedEnumValuePairs,
            TEnumType value,
            bool availableInMonitorMode = true,
            bool acceptsUserInput = false)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // The label dictionary is converted to information pairs before construction, because
            // EnumAttribute takes pairs rather than the dictionary. The initial value should be
            // one of its keys unless acceptsUserInput is true.
            var informationPairs = NationalInstruments.InstrumentFramework.EnumAttribute<TEnumType>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs);

            return new EnumAttribute<TEnumType>(
                         controllerModeAccess,
                         updateBehavior,
                         identifier,
                         selectorStringBuilder,
                         configureToRFmx,
                         resultOnlyUsage,
                         label,
                         tag,
                         grouping,
                         stateChecker,
                         informationPairs,
                         value,
                         availableInMonitorMode,
                         acceptsUserInput);
        }

        /// <summary>Creates the enum attribute.</summary>
        /// <typeparam name="TEnumType">The type of the enum value.</typeparam>
        /// <param name="accessBehavior">The attribute read and/or write permissions.</param>
        /// <param name="updateBehavior">The attribute initialization behavior.</param>
        /// <param name="identifier">
        /// Unique identifier of the attribute. If set to -1, setting attribute value will be no-op.
        /// </param>
        /// <param name="selectorString">The container selector values of the attribute (if any).</param>
        /// <param name="configureToRFmx">
        /// If true, the attribute is synchronized to RFmx when it is set without force configuration.
        /// If false, the attribute is configured before measuring as it is a dependent attribute.
        /// </param>
        /// <param name="resultOnlyUsage">
        /// If true, the attribute is intended to be used only as a result attribute, not as a configuration attribute.
        /// </param>
        /// <param name="label">The user friendly string description of the attribute.</param>
        /// <param name="tag">The unique string that identifies this attribute in C# code.</param>
        /// <param name="grouping">
        /// Should be an empty string or a grouping that uniquely identifies the parts of the UI relative to the rest of the attributes.
        /// </param>
        /// <param name="stateChecker">The checker that determines if this attribute should be visible in the UI.</param>
        /// <param name="supportedEnumValuePairs">List of enum value and corresponding label pairs.</param>
        /// <param name="value">The value of the attribute at initialization.</param>
        /// <param name="availableInMonitorMode">
        /// If true, allows this attribute to be set when IRFmxInstrumentControl.Appearance.AllowImportSettings is false;
        /// otherwise, if false, attempting to write to attribute will be ignored.
        /// </param>
        /// <param name="acceptsUserInput">If true, this attribute can accept labels that are not one of the <paramref name="supportedEnumValuePairs" /> labels.</param>
        /// <returns>An attribute object that can derive access to the properties of the enum attribute.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="selectorString" /> is null.-or-
        /// <paramref name="label" /> is null.-or-
        /// <paramref name="tag" /> is null.-or-
        /// <paramref name="grouping" /> is null.
        /// </exception>
        public static IRFmxAttribute CreateEnumAttribute<TEnumType>(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            IDictionary<TEnumType, string> supportedEnumValuePairs,
            TEnumType value,
            bool availableInMonitorMode = true,
            bool acceptsUserInput = false)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This is the same as the overload above, but access is given as an
            // AttributeAccessBehavior instead of an AttributeAccess.
            var informationPairs = NationalInstruments.InstrumentFramework.EnumAttribute<TEnumType>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs);

            return new EnumAttribute<TEnumType>(
                         accessBehavior,
                         updateBehavior,
                         identifier,
                         selectorStringBuilder,
                         configureToRFmx,
                         resultOnlyUsage,
                         label,
                         tag,
                         grouping,
                         stateChecker,
                         informationPairs,
                         value,
                         availableInMonitorMode,
                         acceptsUserInput);
        }

        /// <summary>Creates the integer attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the integer attribute.</returns>
        public static IRFmxAttribute CreateIntegerAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            long value,
            IUnitsChecker unitsChecker,
            IRangeChecker<long> rangeChecker,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // IntegerValueFormatter is always used in this overload. The overload below lets the
            // caller choose the formatter.
            return new IntegerAttribute(
                            controllerModeAccess,
                            updateBehavior,
                            identifier,
                            selectorStringBuilder,
                            configureToRFmx,
                            resultOnlyUsage,
                            label,
                            tag,
                            grouping,
                            stateChecker,
                            value,
                            unitsChecker,
                            rangeChecker,
                            new IntegerValueFormatter(),
                            availableInMonitorMode);
        }

        /// <summary>Creates the integer attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="valueFormatter">Value formatter.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the integer attribute.</returns>
        public static IRFmxAttribute CreateIntegerAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            long value,
            IUnitsChecker unitsChecker,
            IRangeChecker<long> rangeChecker,
            INumericValueFormatter valueFormatter,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            return new IntegerAttribute(
                            controllerModeAccess,
                            updateBehavior,
                            identifier,
                            selectorStringBuilder,
                            configureToRFmx,
                            resultOnlyUsage,
                            label,
                            tag,
                            grouping,
                            stateChecker,
                            value,
                            unitsChecker,
                            rangeChecker,
                            valueFormatter,
                            availableInMonitorMode);
        }

        /// <summary>Creates the long attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="valueFormatter">Value formatter.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the long attribute.</returns>
        public static IRFmxAttribute CreateLongAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            long value,
            IUnitsChecker unitsChecker,
            IRangeChecker<long> rangeChecker,
            INumericValueFormatter valueFormatter,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This builds an IntegerAttribute, so it shares the IntegerAttribute value path. Only
            // the IntegerToLongAttributeDataConverter in the initializer separates a long
            // attribute from CreateIntegerAttribute.
            return new IntegerAttribute(
                          controllerModeAccess,
                          updateBehavior,
                          identifier,
                          selectorStringBuilder,
                          configureToRFmx,
                          resultOnlyUsage,
                          label,
                          tag,
                          grouping,
                          stateChecker,
                          value,
                          unitsChecker,
                          rangeChecker,
                          valueFormatter,
                          availableInMonitorMode)
            { AttributeDataConverter = new IntegerToLongAttributeDataConverter() };
        }

        /// <summary>Creates the string attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the string attribute.</returns>
        public static IRFmxAttribute CreateStringAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            string value,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // String attributes take no units or range checks; only the selector is wrapped.
            return new StringAttribute(
                    controllerModeAccess,
                    updateBehavior,
                    identifier,
                    selectorStringBuilder,
                    configureToRFmx,
                    resultOnlyUsage,
                    label,
                    tag,
                    grouping,
                    stateChecker,
                    value,
                    availableInMonitorMode);
        }

        /// <summary>Creates the float spectrum attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="fetchSpectrum">Fetch spectrum.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <returns>An attribute object that can derive access to the properties of the float spectrum attribute.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="label" />
        /// or <paramref name="tag" />
        /// or <paramref name="grouping" />
        /// or <paramref name="fetchSpectrum" />
        /// </exception>
        public static IRFmxAttribute CreateFloatSpectrumAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            FetchSpectrumDelegate fetchSpectrum,
            IUnitsChecker unitsChecker)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // There is no resultOnlyUsage parameter for spectrum attributes; only the fetch
            // delegate supplies the data.
            return new FloatSpectrumAttribute(
                            controllerModeAccess,
                            updateBehavior,
                            identifier,
                            selectorStringBuilder,
                            configureToRFmx,
                            label,
                            tag,
                            grouping,
                            stateChecker,
                            fetchSpectrum,
                            unitsChecker);
        }

        /// <summary>Creates the float spectrum array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="selectorStringsBuilder">The selector strings builder.</param>
        /// <param name="fetchSpectrum">Fetch spectrum.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <returns>An attribute object that can derive access to the properties of the float spectrum attribute.</returns>
        public static IRFmxAttribute CreateFloatSpectrumArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            ISelectorStringsBuilder selectorStringsBuilder,
            FetchSpectrumArrayDelegate fetchSpectrum,
            IUnitsChecker unitsChecker)
        {
            // The raw selector dictionary is passed here instead of a builder. Array attributes
            // build their selector strings through selectorStringsBuilder.
            return new FloatSpectrumArrayAttribute(
                              controllerModeAccess,
                              updateBehavior,
                              identifier,
                              selectorString,
                              configureToRFmx,
                              label,
                              tag,
                              grouping,
                              stateChecker,
                              selectorStringsBuilder,
                              fetchSpectrum,
                              unitsChecker);
        }

        /// <summary>Creates the float waveform attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="fetchAnalogWaveform">Fetch analog waveform.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="xAxisUnits">X axis units.</param>
        /// <param name="initialMarkerXLocation">Initial marker x-location.</param>
        /// <returns>An attribute object that can derive access to the properties of the float waveform attribute.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="label" />
        /// or <paramref name="tag" />
        /// or <paramref name="grouping" />
        /// or <paramref name="fetchAnalogWaveform" />
        /// </exception>
        public static IRFmxAttribute CreateFloatWaveformAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            FetchAnalogWaveformDelegate fetchAnalogWaveform,
            IUnitsChecker unitsChecker,
            Units xAxisUnits = Units.Seconds,
            double initialMarkerXLocation = double.NaN)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // NaN is the default initial marker x location, which means no explicit start position
            // is given. Seconds is the default x axis unit.
            return new FloatWaveformAttribute(
                                              controllerModeAccess,
                                              updateBehavior,
                                              identifier,
                                              selectorStringBuilder,
                                              configureToRFmx,
                                              label,
                                              tag,
                                              grouping,
                                              stateChecker,
                                              fetchAnalogWaveform,
                                              unitsChecker,
                                              xAxisUnits,
                                              initialMarkerXLocation);
        }

        /// <summary>Creates the float waveform array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="selectorStringsBuilder">The selector strings builder.</param>
        /// <param name="fetchAnalogWaveformArray">Fetch analog waveform.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <returns>An attribute object that can derive access to the properties of the float waveform array attribute.</returns>
        public static IRFmxAttribute CreateFloatWaveformArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            ISelectorStringsBuilder selectorStringsBuilder,
            FetchWaveformArrayDelegate fetchAnalogWaveformArray,
            IUnitsChecker unitsChecker)
        {
            // An empty legend label sequence is passed, so this overload plots without legend
            // labels.
            return new FloatWaveformArrayAttribute(
                                      controllerModeAccess,
                                      updateBehavior,
                                      identifier,
                                      selectorString,
                                      configureToRFmx,
                                      label,
                                      tag,
                                      grouping,
                                      stateChecker,
                                      selectorStringsBuilder,
                                      fetchAnalogWaveformArray,
                                      unitsChecker,
                                      Enumerable.Empty<string>());
        }

        /// <summary>Creates the float waveform array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="selectorStringsBuilder">The selector strings builder.</param>
        /// <param name="fetchAnalogWaveformArray">Fetch analog waveform.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="plotLegendLabels">Plot legend labels.</param>
        /// <returns>An attribute object that can derive access to the properties of the float waveform array attribute.</returns>
        public static IRFmxAttribute CreateFloatWaveformArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            ISelectorStringsBuilder selectorStringsBuilder,
            FetchWaveformArrayDelegate fetchAnalogWaveformArray,
            IUnitsChecker unitsChecker,
            IEnumerable<string> plotLegendLabels)
        {
            // This is the same as the overload above, except that the caller's legend labels are
            // kept.
            return new FloatWaveformArrayAttribute(
                                      controllerModeAccess,
                                      updateBehavior,
                                      identifier,
                                      selectorString,
                                      configureToRFmx,
                                      label,
                                      tag,
                                      grouping,
                                      stateChecker,
                                      selectorStringsBuilder,
                                      fetchAnalogWaveformArray,
                                      unitsChecker,
                                      plotLegendLabels);
        }

        /// <summary>Creates the marker x location attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="value">The value.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="markerTypeTag">Marker type tag.</param>
        /// <param name="markerTypeValueDeterminingInvisibility">Marker invisible value.</param>
        /// <param name="markerTraceTag">Marker trace tag.</param>
        /// <param name="markerTraceToTraceTagDictionary">Marker trace to trace tag dictionary.</param>
        /// <returns>An attribute object that can derive access to the properties of the marker x location attribute.</returns>
        public static IRFmxAttribute CreateMarkerXLocationAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            double value,
            IRangeChecker<double> rangeChecker,
            string markerTypeTag,
            int markerTypeValueDeterminingInvisibility,
            string markerTraceTag,
            IDictionary<long, string> markerTraceToTraceTagDictionary)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // markerTypeValueDeterminingInvisibility is compared against the marker type found
            // through markerTypeTag. The trace dictionary maps a marker trace number to a trace
            // tag.
            return new MarkerXLocationAttribute(
                            controllerModeAccess,
                            updateBehavior,
                            identifier,
                            selectorStringBuilder,
                            configureToRFmx,
                            label,
                            tag,
                            grouping,
                            value,
                            rangeChecker,
                            markerTypeTag,
                            markerTypeValueDeterminingInvisibility,
                            markerTraceTag,
                            markerTraceToTraceTagDictionary);
        }

        /// <summary>Creates the marker y location attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="value">The value.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="markerTypeTag">Marker type tag.</param>
        /// <param name="markerTypeValueDeterminingInvisibility">Marker invisible value.</param>
        /// <param name="markerTraceTag">Marker trace tag.</param>
        /// <param name="markerTraceToTraceTagDictionary">Marker trace to trace tag dictionary.</param>
        /// <param name="markerXLocationIdentifier">Marker X location identifier.</param>
        /// <returns>An attribute object that can derive access to the properties of the marker y location attribute.</returns>
        public static IRFmxAttribute CreateMarkerYLocationAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            double value,
            IRangeChecker<double> rangeChecker,
            string markerTypeTag,
            int markerTypeValueDeterminingInvisibility,
            string markerTraceTag,
            IDictionary<long, string> markerTraceToTraceTagDictionary,
            int markerXLocationIdentifier)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This takes the same inputs as the x location attribute, plus the identifier of the x
            // location, so the y value is tied to a specific x attribute.
            return new MarkerYLocationAttribute(
                            controllerModeAccess,
                            updateBehavior,
                            identifier,
                            selectorStringBuilder,
                            configureToRFmx,
                            label,
                            tag,
                            grouping,
                            value,
                            rangeChecker,
                            markerTypeTag,
                            markerTypeValueDeterminingInvisibility,
                            markerTraceTag,
                            markerTraceToTraceTagDictionary,
                            markerXLocationIdentifier);
        }

        /// <summary>Creates the marker peak search attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">The container selector values of the attribute.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="supportedEnumValuePairs">List of enum value and corresponding label pairs.</param>
        /// <param name="value">Value.</param>
        /// <param name="markerXLocationAttribute">Marker x location attribute.</param>
        /// <returns>An attribute object that can derive access to the properties of the marker peak search attribute.</returns>
        public static IRFmxAttribute CreateMarkerPeakSearchAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            IDictionary<MarkerPeakSearch, string> supportedEnumValuePairs,
            MarkerPeakSearch value,
            IDriverAttribute markerXLocationAttribute)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // The value pairs are converted as for a plain enum attribute. The x location
            // attribute is handed over so the peak search can work with the marker position.
            var informationPairs = NationalInstruments.InstrumentFramework.EnumAttribute<MarkerPeakSearch>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs);

            return new MarkerPeakSearchAttribute(
                                controllerModeAccess,
                                updateBehavior,
                                identifier,
                                selectorStringBuilder,
                                configureToRFmx,
                                label,
                                tag,
                                grouping,
                                stateChecker,
                                informationPairs,
                                value,
                                markerXLocationAttribute);
        }

        /// <summary>Creates the complex single array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="selectorStringsBuilder">The selector strings builder.</param>
        /// <param name="fetchComplexArray">Fetch complex array.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="plotLegendLabels">Plot legend labels.</param>
        /// <returns>An attribute object that can derive access to the properties of the complex single array attribute.</returns>
        public static IRFmxAttribute CreateComplexSingleArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            ISelectorStringsBuilder selectorStringsBuilder,
            FetchComplexTraceArrayDelegate fetchComplexArray,
            IUnitsChecker unitsChecker,
            IEnumerable<string> plotLegendLabels)
        {
            // The complex array fetch yields one waveform per selector, which is why this takes a
            // selectorStringsBuilder plus the raw dictionary.
            return new ComplexSingleEnumerableArrayAttribute(
                                      controllerModeAccess,
                                      updateBehavior,
                                      identifier,
                                      selectorString,
                                      configureToRFmx,
                                      label,
                                      tag,
                                      grouping,
                                      stateChecker,
                                      selectorStringsBuilder,
                                      fetchComplexArray,
                                      unitsChecker,
                                      plotLegendLabels);
        }

        /// <summary>Creates the point waveform attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="fetchPointWaveform">Fetch point waveform.</param>
        /// <param name="xAxisUnits">X axis units.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <returns>An attribute object that can derive access to the properties of the point waveform attribute.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="label" />
        /// or <paramref name="tag" />
        /// or <paramref name="grouping" />
        /// or <paramref name="fetchPointWaveform" />
        /// or <paramref name="unitsChecker" />
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="label" />or <paramref name="tag" />or <paramref name="grouping" />or <paramref name="fetchPointWaveform" />or
        /// <paramref name="unitsChecker" />
        /// </exception>
        public static IRFmxAttribute CreatePointWaveformAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            FetchPointTraceDelegate fetchPointWaveform,
            Units xAxisUnits,
            IUnitsChecker unitsChecker)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // Point waveforms take explicit x axis units because the points carry their own x
            // values.
            return new PointWaveformAttribute(
                                    controllerModeAccess,
                                    updateBehavior,
                                    identifier,
                                    selectorStringBuilder,
                                    configureToRFmx,
                                    label,
                                    tag,
                                    grouping,
                                    stateChecker,
                                    fetchPointWaveform,
                                    xAxisUnits,
                                    unitsChecker);
        }

        /// <summary>Creates the point waveform array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="selectorStringsBuilder">The selector strings builder.</param>
        /// <param name="xAxisUnits">X axis units.</param>
        /// <param name="fetchPointArray">Fetch point array.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <returns>An attribute object that can derive access to the properties of the point waveform array attribute.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="label" />
        /// or <paramref name="tag" />
        /// or <paramref name="grouping" />
        /// or <paramref name="fetchPointArray" />
        /// or <paramref name="unitsChecker" />
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="label" />or <paramref name="tag" />or <paramref name="grouping" />or <paramref name="fetchPointArray" />or
        /// <paramref name="unitsChecker" />
        /// </exception>
        public static IRFmxAttribute CreatePointWaveformArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            ISelectorStringsBuilder selectorStringsBuilder,
            Units xAxisUnits,
            FetchPointArrayDelegate fetchPointArray,
            IUnitsChecker unitsChecker)
        {
            // This has no legend labels. Note that xAxisUnits comes before the fetch delegate in
            // this signature, but after unitsChecker in the constructor call.
            return new PointWaveformArrayAttribute(
                                      controllerModeAccess,
                                      updateBehavior,
                                      identifier,
                                      selectorString,
                                      configureToRFmx,
                                      label,
                                      tag,
                                      grouping,
                                      stateChecker,
                                      selectorStringsBuilder,
                                      fetchPointArray,
                                      unitsChecker,
                                      xAxisUnits,
                                      Enumerable.Empty<string>());
        }

        /// <summary>Creates the point waveform array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="selectorStringsBuilder">The selector strings builder.</param>
        /// <param name="fetchPointArray">Fetch point array.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="xAxisUnits">X axis units.</param>
        /// <param name="plotLegendLabels">Plot legend labels.</param>
        /// <returns>An attribute object that can derive access to the properties of the point waveform array attribute.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="label" />
        /// or <paramref name="tag" />
        /// or <paramref name="grouping" />
        /// or <paramref name="fetchPointArray" />
        /// or <paramref name="unitsChecker" />
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="label" />or <paramref name="tag" />or <paramref name="grouping" />or <paramref name="fetchPointArray" />or
        /// <paramref name="unitsChecker" />
        /// </exception>
        public static IRFmxAttribute CreatePointWaveformArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            ISelectorStringsBuilder selectorStringsBuilder,
            FetchPointArrayDelegate fetchPointArray,
            IUnitsChecker unitsChecker,
            Units xAxisUnits,
            IEnumerable<string> plotLegendLabels)
        {
            // This is the same as above, with the caller's legend labels.
            return new PointWaveformArrayAttribute(
                                      controllerModeAccess,
                                      updateBehavior,
                                      identifier,
                                      selectorString,
                                      configureToRFmx,
                                      label,
                                      tag,
                                      grouping,
                                      stateChecker,
                                      selectorStringsBuilder,
                                      fetchPointArray,
                                      unitsChecker,
                                      xAxisUnits,
                                      plotLegendLabels);
        }

        /// <summary>Creates the cumulative integer attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifiers">Identifiers.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <returns>An attribute object that can derive access to the properties of the cumulative integer attribute.</returns>
        public static IRFmxAttribute CreateCumulativeIntegerAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int[] identifiers,
            IDictionary<string, int> selectorString,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            long value)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // Several identifiers are given instead of one, so the value is built from more than a
            // single RFmx attribute. It has no configureToRFmx flag.
            return new CumulativeIntegerAttribute(
                                controllerModeAccess,
                                updateBehavior,
                                identifiers,
                                selectorStringBuilder,
                                resultOnlyUsage,
                                label,
                                tag,
                                grouping,
                                stateChecker,
                                value);
        }

        /// <summary>Creates the signal name enum attribute.</summary>
        /// <returns>An attribute object that can derive access to the properties of the signal name enum attribute.</returns>
        public static IDriverAttribute CreateSignalNameEnumAttribute()
        {
            // An empty string serves as both the value and its label. The enum therefore starts
            // with one placeholder entry, and that entry is also the initial value.
            var defaultSignalName = string.Empty;
            var supportedEnumValuePairs = new Dictionary<string, string>() { { defaultSignalName, defaultSignalName } };

            return new SignalNameEnumAttribute(NationalInstruments.InstrumentFramework.EnumAttribute<string>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs), defaultSignalName);
        }

        /// <summary>Creates the result name enum attribute.</summary>
        /// <returns>An attribute object that can derive access to the properties of the result name enum attribute.</returns>
        public static IDriverAttribute CreateResultNameEnumAttribute()
        {
            // The single entry is an empty-named active result, keyed by itself and labelled with
            // its ToString output. The initial value must be a key of this dictionary.
            var supportedEnumValuePairs = new Dictionary<Result, string>();
            var defaultResult = new Result(string.Empty, ResultType.ActiveResult);
            supportedEnumValuePairs.Add(defaultResult, defaultResult.ToString());

            return new ResultNameEnumAttribute(NationalInstruments.InstrumentFramework.EnumAttribute<Result>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs), defaultResult);
        }

        /// <summary>Creates the marker type attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="supportedEnumValuePairs">List of enum value and corresponding label pairs.</param>
        /// <param name="value">Value.</param>
        /// <param name="numberOfMarkersAttributeTag">Number of markers attribute tag.</param>
        /// <param name="markerXLocationAttributeTag">Marker x location attribute tag.</param>
        /// <param name="markerYLocationAttributeTag">Marker y location attribute tag.</param>
        /// <param name="markerTraceAttributeTag">Marker trace attribute tag.</param>
        /// <param name="markerTypeAttributeTag">Marker type attribute tag.</param>
        /// <param name="markerReferenceMarkerAttributeTag">Marker reference marker attribute tag.</param>
        /// <param name="markerFixedReferenceDeltaAttributeTag">Marker fixed reference delta attribute tag.</param>
        /// <param name="markerTraceToTraceTagDictionary">Marker trace to trace tag dictionary.</param>
        /// <param name="markerTypeToMarkerTypeEnum">Marker type to marker type enum dictionary.</param>
        /// <returns>An attribute object that can derive access to the properties of the SelectedMarkers attribute.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="selectorString" />, or
        /// <paramref name="label" />, or
        /// <paramref name="tag" />, or
        /// <paramref name="grouping" />
        /// </exception>
        public static IRFmxAttribute CreateMarkerTypeAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            IDictionary<long, string> supportedEnumValuePairs,
            long value,
            string numberOfMarkersAttributeTag,
            string markerXLocationAttributeTag,
            string markerYLocationAttributeTag,
            string markerTraceAttributeTag,
            string markerTypeAttributeTag,
            string markerReferenceMarkerAttributeTag,
            string markerFixedReferenceDeltaAttributeTag,
            IDictionary<long, string> markerTraceToTraceTagDictionary,
            IDictionary<long, MarkerType> markerTypeToMarkerTypeEnum)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // Marker type values are long keys. The several tags and dictionaries let this
            // attribute find the related marker attributes by tag, so the tags must match those
            // attributes exactly.
            var informationPairs = NationalInstruments.InstrumentFramework.EnumAttribute<long>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs);
            return new MarkerTypeAttribute(controllerModeAccess, updateBehavior, identifier, selectorStringBuilder, configureToRFmx, label, tag, grouping, stateChecker, informationPairs, value, numberOfMarkersAttributeTag, markerXLocationAttributeTag, markerYLocationAttributeTag, markerTraceAttributeTag, markerTypeAttributeTag, markerReferenceMarkerAttributeTag, markerFixedReferenceDeltaAttributeTag, markerTraceToTraceTagDictionary, markerTypeToMarkerTypeEnum);
        }

        /// <summary>Creates the start frequency attribute.</summary>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stopFrequencyAttributeTag">Stop frequency attribute tag.</param>
        /// <param name="centerFrequencyIdentifier">Center frequency identifier.</param>
        /// <param name="spanIdentifier">Span identifier.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="doubleFormatter">Double formatter.</param>
        /// <returns>
        /// The driver attribute object that can derive access to the properties of the start frequency attribute.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="selectorString" />, or
        /// <paramref name="label" />, or
        /// <paramref name="tag" />, or
        /// <paramref name="grouping" />
        /// </exception>
        public static IDriverAttribute CreateStartFrequencyAttribute(
            IDictionary<string, int> selectorString,
            string label,
            string tag,
            string grouping,
            string stopFrequencyAttributeTag,
            int centerFrequencyIdentifier,
            int spanIdentifier,
            IRangeChecker<double> rangeChecker,
            IDoubleFormatter doubleFormatter)
        {
            // Start and stop are built from the same center frequency and span identifiers, and
            // each attribute refers to the other by tag. The two tags must therefore name each
            // other.
            return new StartFrequencyAttribute(
                        new DefaultSelectorStringBuilder(selectorString),
                        label,
                        tag,
                        grouping,
                        stopFrequencyAttributeTag,
                        centerFrequencyIdentifier,
                        spanIdentifier,
                        rangeChecker,
                        doubleFormatter);
        }

        /// <summary>Creates the stop frequency attribute.</summary>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="startFrequencyAttributeTag">Start frequency attribute tag.</param>
        /// <param name="centerFrequencyIdentifier">Center frequency identifier.</param>
        /// <param name="spanIdentifier">Span identifier.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="doubleFormatter">Double formatter.</param>
        /// <returns>
        /// The driver attribute object that can derive access to the properties of the stop frequency attribute.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="selectorString" />, or
        /// <paramref name="label" />, or
        /// <paramref name="tag" />, or
        /// <paramref name="grouping" />
        /// </exception>
        public static IDriverAttribute CreateStopFrequencyAttribute(
           IDictionary<string, int> selectorString,
           string label,
           string tag,
           string grouping,
           string startFrequencyAttributeTag,
           int centerFrequencyIdentifier,
           int spanIdentifier,
           IRangeChecker<double> rangeChecker,
           IDoubleFormatter doubleFormatter)
        {
            // This mirrors CreateStartFrequencyAttribute, with the start tag in place of the stop
            // tag.
            return new StopFrequencyAttribute(
                        new DefaultSelectorStringBuilder(selectorString),
                        label,
                        tag,
                        grouping,
                        startFrequencyAttributeTag,
                        centerFrequencyIdentifier,
                        spanIdentifier,
                        rangeChecker,
                        doubleFormatter);
        }

        /// <summary>Creates the reference marker attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="supportedEnumValuePairs">List of enum value and corresponding label pairs.</param>
        /// <param name="value">Value.</param>
        /// <param name="index">Index.</param>
        /// <param name="markerTypeTag">Marker type tag.</param>
        /// <param name="numberOfMarkersAttributeTag">Number of markers attribute tag.</param>
        /// <returns>An attribute object that can derive access to the properties of the marker reference marker attribute.</returns>
        public static IRFmxAttribute CreateReferenceMarkerAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            string label,
            string tag,
            string grouping,
            IDictionary<long, string> supportedEnumValuePairs,
            long value,
            int index,
            string markerTypeTag,
            string numberOfMarkersAttributeTag)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // Reference marker choices are long keys converted to information pairs. The index
            // identifies this marker among those counted by numberOfMarkersAttributeTag.
            var informationPairs = NationalInstruments.InstrumentFramework.EnumAttribute<long>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs);

            return new ReferenceMarkerAttribute(
                                controllerModeAccess,
                                updateBehavior,
                                identifier,
                                selectorStringBuilder,
                                label,
                                tag,
                                grouping,
                                informationPairs,
                                value,
                                index,
                                markerTypeTag,
                                numberOfMarkersAttributeTag);
        }

        /// <summary>Creates the integer array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="defaultArrayElement">Default array element.</param>
        /// <param name="coercionStrategy">Coercion strategy.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the integer array attribute.</returns>
        public static IRFmxAttribute CreateIntArrayAttribute(
            AttributeAccess controllerModeAccess,
            UpdateBehavior updateBehavior,
            int identifier,
            IDictionary<string, int> selectorString,
            bool configureToRFmx,
            bool resultOnlyUsage,
            string label,
            string tag,
            string grouping,
            IStateChecker stateChecker,
            double[] value,
            double defaultArrayElement,
            ICoercionStrategy<double> coercionStrategy,
            IUnitsChecker unitsChecker,
            IRangeChecker<double> rangeChecker,
            bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // Zero digits with SmartPrecision is the formatting this factory always uses for
            // integer arrays, because the caller gets no formatting parameters here.
            int defaultNumericFormatDigits = 0;
            DoubleFormattingMode defaultNumricFormatMode = DoubleFormattingMode.SmartPrecision;

            // The attribute is a DoubleArrayAttribute even though the factory is named for
            // integers. The integer handling comes only from the
            // DoubleArrayToIntArrayAttributeDataConverter set in the initializer, so removing the
            // initializer would make the attribute handle doubles.
            return new DoubleArrayAttribute(
                                  controllerModeAccess,
                                  updateBehavior,
                                  identifier,
                                  selectorStringBuilder,
                                  configureToRFmx,
                                  resultOnlyUsage,
                                  label,
                                  tag,
                                  grouping,
                                  stateChecker,
                                  value,
                                  defaultArrayElement,
                                  coercionStrategy,
                                  unitsChecker,
                                  rangeChecker,
                                  defaultNumericFormatDigits,
                                  defaultNumricFormatMode,
                                  availableInMonitorMode)
            { AttributeDataConverter = new DoubleArrayToIntArrayAttributeDataConverter() };
        }

        /// <summary>Creates the double array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="defaultArrayElement">Default array element.</param>
        /// <param name="coercionStrategy">Coercion strategy.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="numberOfDigits">Number of digits.</param>
        /// <param name="digitsMode">Digits mode.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the double array attribute.</returns>
        public static IRFmxAttribute CreateDoubleArrayAttribute(
                   AttributeAccess controllerModeAccess,
                   UpdateBehavior updateBehavior,
                   int identifier,
                   IDictionary<string, int> selectorString,
                   bool configureToRFmx,
                   bool resultOnlyUsage,
                   string label,
                   string tag,
                   string grouping,
                   IStateChecker stateChecker,
                   double[] value,
                   double defaultArrayElement,
                   ICoercionStrategy<double> coercionStrategy,
                   IUnitsChecker unitsChecker,
                   IRangeChecker<double> rangeChecker,
                   int numberOfDigits,
                   DoubleFormattingMode digitsMode,
                   bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // Digits and mode are passed straight through, and no data converter is set, so values
            // stay as doubles.
            return new DoubleArrayAttribute(
                                  controllerModeAccess,
                                  updateBehavior,
                                  identifier,
                                  selectorStringBuilder,
                                  configureToRFmx,
                                  resultOnlyUsage,
                                  label,
                                  tag,
                                  grouping,
                                  stateChecker,
                                  value,
                                  defaultArrayElement,
                                  coercionStrategy,
                                  unitsChecker,
                                  rangeChecker,
                                  numberOfDigits,
                                  digitsMode,
                                  availableInMonitorMode);
        }

        /// <summary>Creates the double array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="defaultArrayElement">Default array element.</param>
        /// <param name="coercionStrategy">Coercion strategy.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="valueFormatter">Value formatter.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the double array attribute.</returns>
        public static IRFmxAttribute CreateDoubleArrayAttribute(
                   AttributeAccess controllerModeAccess,
                   UpdateBehavior updateBehavior,
                   int identifier,
                   IDictionary<string, int> selectorString,
                   bool configureToRFmx,
                   bool resultOnlyUsage,
                   string label,
                   string tag,
                   string grouping,
                   IStateChecker stateChecker,
                   double[] value,
                   double defaultArrayElement,
                   ICoercionStrategy<double> coercionStrategy,
                   IUnitsChecker unitsChecker,
                   IRangeChecker<double> rangeChecker,
                   INumericValueFormatter valueFormatter,
                   bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This is the same as above, with a formatter instead of digit settings.
            return new DoubleArrayAttribute(
                                  controllerModeAccess,
                                  updateBehavior,
                                  identifier,
                                  selectorStringBuilder,
                                  configureToRFmx,
                                  resultOnlyUsage,
                                  label,
                                  tag,
                                  grouping,
                                  stateChecker,
                                  value,
                                  defaultArrayElement,
                                  coercionStrategy,
                                  unitsChecker,
                                  rangeChecker,
                                  valueFormatter,
                                  availableInMonitorMode);
        }

        /// <summary>Creates the action attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="actionBehavior">Action behavior.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <returns>An attribute object that can derive access to the properties of the action attribute.</returns>
        public static IDriverAttribute CreateActionAttribute(
                        AttributeAccess controllerModeAccess,
                        ActionBehavior actionBehavior,
                        string label,
                        string tag,
                        string grouping,
                        IStateChecker stateChecker,
                        Action value)
        {
            // Action attributes are always available in monitor mode; the caller cannot change
            // this.
            return new ActionAttribute(
                    controllerModeAccess,
                    actionBehavior,
                    label,
                    tag,
                    grouping,
                    stateChecker,
                    value,
                    availableInMonitorMode: true);
        }

        /// <summary>Creates the action attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="actionBehavior">Action behavior.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="customVisualStrategy">The custom visual strategy.</param>
        /// <returns>An attribute object that can derive access to the properties of the action attribute.</returns>
        public static IDriverAttribute CreateActionAttribute(
                AttributeAccess controllerModeAccess,
                ActionBehavior actionBehavior,
                string label,
                string tag,
                string grouping,
                IStateChecker stateChecker,
                Action value,
                ICustomVisualStrategy customVisualStrategy)
        {
            // This is the same as above, plus a custom visual strategy.
            return new ActionAttribute(
                    controllerModeAccess,
                    actionBehavior,
                    label,
                    tag,
                    grouping,
                    stateChecker,
                    value,
                    customVisualStrategy,
                    availableInMonitorMode: true);
        }

        /// <summary>Creates the driver action attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="processDialogMessage">The process dialog message.</param>
        /// <param name="initialSetupMessage">The initial setup message.</param>
        /// <param name="additionalExceptionMessageInfo">The additional exception message information.</param>
        /// <param name="actionName">Driver action name.</param>
        /// <returns>An action attribute object that can derive access to the properties of the driver action attribute.</returns>
        public static IDriverAttribute CreateDriverActionAttribute(
                        AttributeAccess controllerModeAccess,
                        UpdateBehavior updateBehavior,
                        string label,
                        string tag,
                        string grouping,
                        IStateChecker stateChecker,
                        Action<NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations> value,
                        string processDialogMessage,
                        string initialSetupMessage,
                        string additionalExceptionMessageInfo,
                        string actionName)
        {
            // The action name comes before the dialog messages in the constructor, even though it
            // is the last parameter here.
            return new DriverActionAttribute(
                controllerModeAccess,
                updateBehavior,
                label,
                tag,
                grouping,
                stateChecker,
                value,
                actionName,
                processDialogMessage,
                initialSetupMessage,
                additionalExceptionMessageInfo,
                availableInMonitorMode: true);
        }

        /// <summary>Creates the driver action attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="processDialogMessage">The process dialog message.</param>
        /// <param name="initialSetupMessage">The initial setup message.</param>
        /// <param name="actionName">Driver action name.</param>
        /// <returns>An action attribute object that can derive access to the properties of the driver action attribute.</returns>
        public static IDriverAttribute CreateDriverActionAttribute(
                        AttributeAccess controllerModeAccess,
                        UpdateBehavior updateBehavior,
                        string label,
                        string tag,
                        string grouping,
                        IStateChecker stateChecker,
                        Action<NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations> value,
                        string processDialogMessage,
                        string initialSetupMessage,
                        string actionName)
        {
            // An empty string replaces the additional exception message information.
            return new DriverActionAttribute(
                       controllerModeAccess,
                       updateBehavior,
                       label,
                       tag,
                       grouping,
                       stateChecker,
                       value,
                       actionName,
                       processDialogMessage,
                       initialSetupMessage,
                       string.Empty,
                       availableInMonitorMode: true);
        }

        /// <summary>Creates the driver action attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="actionName">Driver action name.</param>
        /// <returns>An action attribute object that can derive access to the properties of the driver action attribute.</returns>
        public static IDriverAttribute CreateDriverActionAttribute(
                        AttributeAccess controllerModeAccess,
                        UpdateBehavior updateBehavior,
                        string label,
                        string tag,
                        string grouping,
                        IStateChecker stateChecker,
                        Action<NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations> value,
                        string actionName)
        {
            // No dialog or exception messages are given, only the action name.
            return new DriverActionAttribute(
                      controllerModeAccess,
                      updateBehavior,
                      label,
                      tag,
                      grouping,
                      stateChecker,
                      value,
                      actionName,
                      availableInMonitorMode: true);
        }

        /// <summary>Creates the float array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="defaultArrayElement">Default array element.</param>
        /// <param name="coercionStrategy">Coercion strategy.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="numberOfDigits">Number of digits.</param>
        /// <param name="digitsMode">Digits mode.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the float array attribute.</returns>
        public static IRFmxAttribute CreateFloatArrayAttribute(
                       AttributeAccess controllerModeAccess,
                       UpdateBehavior updateBehavior,
                       int identifier,
                       IDictionary<string, int> selectorString,
                       bool configureToRFmx,
                       bool resultOnlyUsage,
                       string label,
                       string tag,
                       string grouping,
                       IStateChecker stateChecker,
                       double[] value,
                       double defaultArrayElement,
                       ICoercionStrategy<double> coercionStrategy,
                       IUnitsChecker unitsChecker,
                       IRangeChecker<double> rangeChecker,
                       int numberOfDigits,
                       DoubleFormattingMode digitsMode,
                       bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // The DoubleArrayToFloatArrayAttributeDataConverter is what turns this double array
            // into a float array attribute. Range checks and coercion run on the double values.
            return new DoubleArrayAttribute(
                                    controllerModeAccess,
                                    updateBehavior,
                                    identifier,
                                    selectorStringBuilder,
                                    configureToRFmx,
                                    resultOnlyUsage,
                                    label,
                                    tag,
                                    grouping,
                                    stateChecker,
                                    value,
                                    defaultArrayElement,
                                    coercionStrategy,
                                    unitsChecker,
                                    rangeChecker,
                                    numberOfDigits,
                                    digitsMode,
                                    availableInMonitorMode)
            { AttributeDataConverter = new DoubleArrayToFloatArrayAttributeDataConverter() };
        }

        /// <summary>Creates the float array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="defaultArrayElement">Default array element.</param>
        /// <param name="coercionStrategy">Coercion strategy.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="valueFormatter">Value formatter.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the float array attribute.</returns>
        public static IRFmxAttribute CreateFloatArrayAttribute(
                         AttributeAccess controllerModeAccess,
                         UpdateBehavior updateBehavior,
                         int identifier,
                         IDictionary<string, int> selectorString,
                         bool configureToRFmx,
                         bool resultOnlyUsage,
                         string label,
                         string tag,
                         string grouping,
                         IStateChecker stateChecker,
                         double[] value,
                         double defaultArrayElement,
                         ICoercionStrategy<double> coercionStrategy,
                         IUnitsChecker unitsChecker,
                         IRangeChecker<double> rangeChecker,
                         INumericValueFormatter valueFormatter,
                         bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This overload matches the one above except that it takes a formatter, and it applies
            // the same float array converter.
            return new DoubleArrayAttribute(
                                  controllerModeAccess,
                                  updateBehavior,
                                  identifier,
                                  selectorStringBuilder,
                                  configureToRFmx,
                                  resultOnlyUsage,
                                  label,
                                  tag,
                                  grouping,
                                  stateChecker,
                                  value,
                                  defaultArrayElement,
                                  coercionStrategy,
                                  unitsChecker,
                                  rangeChecker,
                                  valueFormatter,
                                  availableInMonitorMode)
            { AttributeDataConverter = new DoubleArrayToFloatArrayAttributeDataConverter() };
        }

        /// <summary>Creates the resizable double array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="defaultArrayElement">Default array element.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="valueFormatter">Value formatter.</param>
        /// <param name="arraySizeDependentAttribute">Array size dependent attribute.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the resizable double array attribute.</returns>
        public static IRFmxAttribute CreateResizableDoubleArrayAttribute(
                    AttributeAccess controllerModeAccess,
                    UpdateBehavior updateBehavior,
                    int identifier,
                    IDictionary<string, int> selectorString,
                    bool configureToRFmx,
                    bool resultOnlyUsage,
                    string label,
                    string tag,
                    string grouping,
                    IStateChecker stateChecker,
                    double[] value,
                    double defaultArrayElement,
                    IUnitsChecker unitsChecker,
                    IRangeChecker<double> rangeChecker,
                    INumericValueFormatter valueFormatter,
                    DoubleArrayAttribute arraySizeDependentAttribute,
                    bool availableInMonitorMode = true)
        {
            // No coercion strategy is accepted here. NoCoercionStrategy is always used, which
            // leaves element counts to the resize converter.
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // The data converter set after construction resizes values using the size of
            // arraySizeDependentAttribute, so that attribute must be fully built before this one.
            // Passing a different instance ties the size to the wrong array.
            return new DoubleArrayAttribute(
                              controllerModeAccess,
                              updateBehavior,
                              identifier,
                              selectorStringBuilder,
                              configureToRFmx,
                              resultOnlyUsage,
                              label,
                              tag,
                              grouping,
                              stateChecker,
                              value,
                              defaultArrayElement,
                              new NoCoercionStrategy(),
                              unitsChecker,
                              rangeChecker,
                              valueFormatter,
                              availableInMonitorMode)
            { AttributeDataConverter = new ArrayResizeDoubleArrayConverter(arraySizeDependentAttribute) };
        }

        /// <summary>Creates the Boolean Auto attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="dependentAttributeId">Dependent attribute identifier.</param>
        /// <param name="value">The value.</param>
        /// <returns>An attribute object that can derive access to the properties of the Boolean Auto attribute.</returns>
        public static IRFmxAttribute CreateAutoAttribute(
                    AttributeAccess controllerModeAccess,
                    UpdateBehavior updateBehavior,
                    IDictionary<string, int> selectorString,
                    string label,
                    string tag,
                    string grouping,
                    IStateChecker stateChecker,
                    int dependentAttributeId,
                    bool value)
        {
            // dependentAttributeId names the attribute that this auto flag controls.
            return new AutoAttribute(
                                      controllerModeAccess,
                                      updateBehavior,
                                      selectorString,
                                      label,
                                      tag,
                                      grouping,
                                      stateChecker,
                                      dependentAttributeId,
                                      value);
        }

        /// <summary>Creates the reference level in dBm unit attribute.</summary>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="referenceLevelAttributeID">Reference level attribute ID.</param>
        /// <returns>An attribute object that can derive access to the properties of the reference level in dbm unit attribute.</returns>
        public static IRFmxAttribute CreateReferenceLevelInDbmUnitAttribute(
            IDictionary<string, int> selectorString,
            string tag,
            string grouping,
            int referenceLevelAttributeID)
        {
            // Only the reference level identifier is needed here; the dBm unit is fixed by the
            // attribute type.
            return new ReferenceLevelInDbmUnitAttribute(new DefaultSelectorStringBuilder(selectorString), tag, grouping, referenceLevelAttributeID);
        }

        /// <summary>Creates the reference level in power unit attribute.</summary>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="referenceLevelAttributeID">Reference level attribute ID.</param>
        /// <param name="powerUnitAttributeID">Power unit attribute ID.</param>
        /// <returns>An attribute object that can derive access to the properties of the reference level in power unit attribute.</returns>
        public static IRFmxAttribute CreateReferenceLevelInPowerUnitAttribute(
            IDictionary<string, int> selectorString,
            string tag,
            string grouping,
            int referenceLevelAttributeID,
            int powerUnitAttributeID)
        {
            // The power unit identifier is passed as well, because the level is expressed in the
            // unit selected there.
            return new ReferenceLevelInPowerUnitAttribute(
                                            new DefaultSelectorStringBuilder(selectorString),
                                            tag,
                                            grouping,
                                            referenceLevelAttributeID,
                                            powerUnitAttributeID);
        }

        /// <summary>Creates the reference level in power unit attribute.</summary>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="referenceLevelAttributeID">Reference level attribute ID.</param>
        /// <param name="powerUnitAttributeID">Power unit attribute ID.</param>
        /// <param name="powerUnitToInstrUnitConverter">Power unit to instrument unit converter calling RFmxNR attribute</param>
        /// <returns>An attribute object that can derive access to the properties of the reference level in power unit attribute.</returns>
        public static IRFmxAttribute CreateReferenceLevelInPowerUnitAttribute(
            IDictionary<string, int> selectorString,
            string tag,
            string grouping,
            int referenceLevelAttributeID,
            int powerUnitAttributeID,
            IPowerUnitToInstrUnitConverter powerUnitToInstrUnitConverter)
        {
            // This overload takes an explicit converter between power units and instrument units
            // instead of the attribute's own conversion.
            return new ReferenceLevelInPowerUnitAttribute(
                                           new DefaultSelectorStringBuilder(selectorString),
                                           tag,
                                           grouping,
                                           referenceLevelAttributeID,
                                           powerUnitAttributeID,
                                           powerUnitToInstrUnitConverter);
        }

        /// <summary>Creates the selected port attribute.</summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="pinMapService">Pin map service.</param>
        /// <returns>An attribute object that can derive access to the properties of the selected port attribute.</returns>
        public static SelectedPortAttribute CreateSelectedPortAttribute(
            int identifier,
            IDictionary<string, int> selectorString,
            string tag,
            IPinMapService pinMapService)
        {
            // The fourth argument is true here, while the no-op and SFP-only ports pass false.
            // Deembedding support is always on in this overload, with fixed "Selected Port" and
            // "Site / Pin" labels.
            return new SelectedPortAttribute(
                                  identifier,
                                  new DefaultSelectorStringBuilder(selectorString),
                                  tag,
                                  true,
                                  "Selected Port",
                                  "Site / Pin",
                                  pinMapService,
                                  true);
        }

        /// <summary>Creates the selected port attribute.</summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="label">Label.</param>
        /// <param name="sitePinLabel">Site / Pin label.</param>
        /// <param name="pinMapService">Pin map service.</param>
        /// <param name="isDembeddingSupported">If true, attribute supports deembedding.</param>
        /// <returns>An attribute object that can derive access to the properties of the selected port attribute.</returns>
        public static SelectedPortAttribute CreateSelectedPortAttribute(
                    int identifier,
                    IDictionary<string, int> selectorString,
                    string tag,
                    string label,
                    string sitePinLabel,
                    IPinMapService pinMapService,
                    bool isDembeddingSupported)
        {
            // This matches the overload above, except that the labels and deembedding support come
            // from the caller.
            return new SelectedPortAttribute(
                                    identifier,
                                    new DefaultSelectorStringBuilder(selectorString),
                                    tag,
                                    true,
                                    label,
                                    sitePinLabel,
                                    pinMapService,
                                    isDembeddingSupported);
        }

        /// <summary>Creates the selected port attribute.</summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="label">Label.</param>
        /// <param name="sitePinLabel">Site / Pin label.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="pinMapService">Pin map service.</param>
        /// <param name="isDembeddingSupported">If true, attribute supports deembedding.</param>
        /// <returns>An attribute object that can derive access to the properties of the selected port attribute.</returns>
        public static SelectedPortAttribute CreateSelectedPortAttribute(
                        int identifier,
                        IDictionary<string, int> selectorString,
                        string tag,
                        string label,
                        string sitePinLabel,
                        IStateChecker stateChecker,
                        IPinMapService pinMapService,
                        bool isDembeddingSupported)
        {
            // This overload also forwards a state checker to control when the port is shown.
            return new SelectedPortAttribute(
                                    identifier,
                                    new DefaultSelectorStringBuilder(selectorString),
                                    tag,
                                    true,
                                    label,
                                    sitePinLabel,
                                    stateChecker,
                                    pinMapService,
                                    isDembeddingSupported);
        }

        /// <summary>Creates the selected path attribute.</summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="label">Label.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <returns>An attribute object that can derive access to the properties of the selected path attribute.</returns>
        public static SelectedPathAttribute CreateSelectedPathAttribute(
                        int identifier,
                        IDictionary<string, int> selectorString,
                        string tag,
                        string label,
                        IStateChecker stateChecker)
        {
            // There is no pin map service here; the path attribute uses only the selector and
            // state checker.
            return new SelectedPathAttribute(
                                    identifier,
                                    new DefaultSelectorStringBuilder(selectorString),
                                    tag,
                                    label,
                                    stateChecker);
        }

        /// <summary>Creates the SFP only selected port attribute.</summary>
        /// <param name="tag">Tag.</param>
        /// <param name="label">Label.</param>
        /// <param name="pinMapService">Pin map service.</param>
        /// <returns>An attribute object that can derive access to the properties of the SFP only selected port attribute.</returns>
        public static SelectedPortAttribute CreateSFPOnlySelectedPortAttribute(
                        string tag,
                        string label,
                        IPinMapService pinMapService)
        {
            // A fresh empty selector dictionary, identifier 0 and both flags false keep this port
            // attribute off RFmx. The label is used for both the label and the site/pin label.
            var emptySelectorStringDictionary = new Dictionary<string, int>();
            return new SelectedPortAttribute(
                AttributeIdentifiers.None,
                new DefaultSelectorStringBuilder(emptySelectorStringDictionary),
                tag,
                false,
                label,
                label,
                pinMapService,
                false);
        }

        /// <summary>Creates the SFP only selected port attribute.</summary>
        /// <param name="tag">Tag.</param>
        /// <param name="label">Label.</param>
        /// <param name="sitePinLabel">Site / Pin label.</param>
        /// <param name="pinMapService">Pin map service.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <returns>An attribute object that can derive access to the properties of the SFP only selected port attribute.</returns>
        public static SelectedPortAttribute CreateSFPOnlySelectedPortAttribute(
                    string tag,
                    string label,
                    string sitePinLabel,
                    IPinMapService pinMapService,
                    IStateChecker stateChecker)
        {
            // This matches the overload above, but the caller's state checker and site/pin label
            // are passed through.
            var emptySelectorStringDictionary = new Dictionary<string, int>();
            return new SelectedPortAttribute(
                AttributeIdentifiers.None,
                new DefaultSelectorStringBuilder(emptySelectorStringDictionary),
                tag,
                false,
                label,
                sitePinLabel,
                stateChecker,
                pinMapService,
                false);
        }

        /// <summary>Creates the no operation selected port attribute.</summary>
        /// <param name="tag">Tag.</param>
        /// <param name="pinMapService">Pin map service.</param>
        /// <returns>An attribute object that can derive access to the properties of the selected port attribute.</returns>
        public static SelectedPortAttribute CreateNoOpSelectedPortAttribute(
                   string tag,
                   IPinMapService pinMapService)
        {
            // The empty labels and NotAvailableStateChecker make this port attribute a placeholder
            // that is hidden from the UI, with identifier 0 and no selector.
            var emptySelectorStringDictionary = new Dictionary<string, int>();
            return new SelectedPortAttribute(
                AttributeIdentifiers.None,
                new DefaultSelectorStringBuilder(emptySelectorStringDictionary),
                tag,
                false,
                string.Empty,
                string.Empty,
                new NotAvailableStateChecker(),
                pinMapService,
                false);
        }

        /// <summary>Creates the deembedding file path attribute.</summary>
        /// <param name="tag">Tag.</param>
        /// <param name="selectedPortAttribute">The associated selected port attribute.</param>
        /// <returns>An attribute object that can derive access to the properties of the deembedding file path attribute.</returns>
        public static IRFmxAttribute CreateDeembeddingFilePathAttribute(
                            string tag,
                            SelectedPortAttribute selectedPortAttribute)
        {
            // Visibility is decided by wrapping the pin-aware checker built from the selected
            // port's own PinMapService. The port attribute must therefore already carry its pin
            // map service.
            return new DeembeddingFilePathAttribute(
                tag,
                selectedPortAttribute,
                new DeembeddingStateChecker(new PinAwareVisibilityStateChecker(selectedPortAttribute.PinMapService)));
        }

        /// <summary>Creates the no operation deembedding file path attribute.</summary>
        /// <param name="tag">Tag.</param>
        /// <param name="selectedPortAttribute">The associated selected port attribute.</param>
        /// <returns>An attribute object that can derive access to the properties of the deembedding file path attribute.</returns>
        public static IRFmxAttribute CreateNoOpDeembeddingFilePathAttribute(
                           string tag,
                           SelectedPortAttribute selectedPortAttribute)
        {
            // This uses the same type as the real file path attribute, but
            // NotAvailableStateChecker keeps it unavailable.
            return new DeembeddingFilePathAttribute(
                tag,
                selectedPortAttribute,
                new NotAvailableStateChecker());
        }

        /// <summary>Creates the trigger type attribute.</summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="value">The value.</param>
        /// <param name="digitalEdgeSourceAttributeID">Digital edge source attribute ID.</param>
        /// <param name="iQPowerEdgeSourceAttributeID">I / Q power edge source attribute ID.</param>
        /// <returns>An attribute object that can derive access to the properties of the trigger type attribute.</returns>
        public static IRFmxAttribute CreateTriggerTypeAttribute(
                    int identifier,
                    IDictionary<string, int> selectorString,
                    string tag,
                    string grouping,
                    int value,
                    int digitalEdgeSourceAttributeID,
                    int iQPowerEdgeSourceAttributeID)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // The digital edge and IQ power edge source identifiers are passed so the trigger type
            // can reach those source attributes.
            return new TriggerTypeAttribute(identifier, selectorStringBuilder, tag, grouping, value, digitalEdgeSourceAttributeID, iQPowerEdgeSourceAttributeID);
        }

        /// <summary>Creates LimitedConfigurationChange attribute.</summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="supportedEnumValuePairs">List of enum value and corresponding label pairs.</param>
        /// <returns>AttributeFactory with all the constructor values passed.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// selectorString
        /// </exception>
        public static IRFmxAttribute CreateLimitedConfigurationChangeAttribute(
                                        int identifier,
                                        IDictionary<string, int> selectorString,
                                        Dictionary<long, string> supportedEnumValuePairs)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);

            // The true flag and the dedicated state checker are what distinguish this from the
            // no-op version below.
            return new LimitedConfigurationChangeAttribute(
                                        identifier,
                                        selectorStringBuilder,
                                        true,
                                        supportedEnumValuePairs,
                                        new LimitedConfigurationChangeAttributeStateChecker());
        }

        /// <summary>Creates the limitedConfigurationChange attribute for NA RFSigAn capabilities.</summary>
        /// <param name="supportedEnumValuePairs">List of enum value and corresponding label pairs.</param>
        /// <returns>AttributeFactory with all the constructor values passed.</returns>
        public static IRFmxAttribute CreateNoOpLimitedConfigurationChangeAttribute(Dictionary<long, string> supportedEnumValuePairs)
        {
            var emptySelectorStringDictionary = new Dictionary<string, int>();

            return new LimitedConfigurationChangeAttribute(AttributeIdentifiers.None, new DefaultSelectorStringBuilder(emptySelectorStringDictionary), false, supportedEnumValuePairs, new NotAvailableStateChecker());
        }

        /// <summary>Creates the float repeated to double array attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="defaultArrayElement">Default array element.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="rangeChecker">Range checker.</param>
        /// <param name="valueFormatter">Value formatter.</param>
        /// <param name="selectorStringSpecifier">Selector string specifier.</param>
        /// <param name="countAttributeIdentifier">Count attribute identifier.</param>
        /// <param name="countAttributeSelectorString">Count attribute selector string.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the float repeated to double attribute.</returns>
        public static IRFmxAttribute CreateFloatRepeatedToDoubleArrayAttribute(
                AttributeAccess controllerModeAccess,
                UpdateBehavior updateBehavior,
                int identifier,
                IDictionary<string, int> selectorString,
                bool configureToRFmx,
                bool resultOnlyUsage,
                string label,
                string tag,
                string grouping,
                IStateChecker stateChecker,
                double[] value,
                double defaultArrayElement,
                IUnitsChecker unitsChecker,
                IRangeChecker<double> rangeChecker,
                INumericValueFormatter valueFormatter,
                string selectorStringSpecifier,
                int countAttributeIdentifier,
                IDictionary<string, int> countAttributeSelectorString,
                bool availableInMonitorMode = true)
        {
            // NoCoercionStrategy is fixed here for the same reason as for resizable arrays: the
            // converter decides the element count.
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // The FloatRepeatedToDoubleArrayAttributeConverter takes its own count attribute
            // identifier and count selector dictionary. These are separate from selectorString, so
            // the element count is read from a different place than the values themselves.
            return new DoubleArrayAttribute(
                       controllerModeAccess,
                       updateBehavior,
                       identifier,
                       selectorStringBuilder,
                       configureToRFmx,
                       resultOnlyUsage,
                       label,
                       tag,
                       grouping,
                       stateChecker,
                       value,
                       defaultArrayElement,
                       new NoCoercionStrategy(),
                       unitsChecker,
                       rangeChecker,
                       valueFormatter,
                       availableInMonitorMode)
                       { AttributeDataConverter = new FloatRepeatedToDoubleArrayAttributeConverter(selectorStringSpecifier, countAttributeIdentifier, countAttributeSelectorString) };
        }

        /// <summary>Creates the integer coercible attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="range">Range.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the integer coercible attribute.</returns>
        public static IRFmxAttribute CreateIntegerCoercibleAttribute(
          AttributeAccess controllerModeAccess,
          UpdateBehavior updateBehavior,
          int identifier,
          IDictionary<string, int> selectorString,
          bool configureToRFmx,
          bool resultOnlyUsage,
          string label,
          string tag,
          string grouping,
          IStateChecker stateChecker,
          long value,
          IUnitsChecker unitsChecker,
          Range range,
          bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // IntegerCoercibleAttribute takes a Range instead of a range checker, and this
            // overload always uses IntegerValueFormatter.
            return new IntegerCoercibleAttribute(
                                     controllerModeAccess,
                                     updateBehavior,
                                     identifier,
                                     selectorStringBuilder,
                                     configureToRFmx,
                                     resultOnlyUsage,
                                     label,
                                     tag,
                                     grouping,
                                     stateChecker,
                                     value,
                                     unitsChecker,
                                     range,
                                     new IntegerValueFormatter(),
                                     availableInMonitorMode);
        }

        /// <summary>Creates the integer coercible attribute.</summary>
        /// <param name="controllerModeAccess">Controller mode access.</param>
        /// <param name="updateBehavior">Update behavior.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="configureToRFmx">Configure to RFmx.</param>
        /// <param name="resultOnlyUsage">Result only usage.</param>
        /// <param name="label">Label.</param>
        /// <param name="tag">Tag.</param>
        /// <param name="grouping">Grouping.</param>
        /// <param name="stateChecker">State checker.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitsChecker">Units checker.</param>
        /// <param name="range">Range.</param>
        /// <param name="valueFormatter">Value formatter.</param>
        /// <param name="availableInMonitorMode">Availability in monitor mode.</param>
        /// <returns>An attribute object that can derive access to the properties of the integer coercible attribute.</returns>
        public static IRFmxAttribute CreateIntegerCoercibleAttribute(
                           AttributeAccess controllerModeAccess,
                           UpdateBehavior updateBehavior,
                           int identifier,
                           IDictionary<string, int> selectorString,
                           bool configureToRFmx,
                           bool resultOnlyUsage,
                           string label,
                           string tag,
                           string grouping,
                           IStateChecker stateChecker,
                           long value,
                           IUnitsChecker unitsChecker,
                           Range range,
                           INumericValueFormatter valueFormatter,
                           bool availableInMonitorMode = true)
        {
            var selectorStringBuilder = new DefaultSelectorStringBuilder(selectorString);
            // This is the same as above, with a caller-supplied formatter.
            return new IntegerCoercibleAttribute(
                                     controllerModeAccess,
                                     updateBehavior,
                                     identifier,
                                     selectorStringBuilder,
                                     configureToRFmx,
                                     resultOnlyUsage,
                                     label,
                                     tag,
                                     grouping,
                                     stateChecker,
                                     value,
                                     unitsChecker,
                                     range,
                                     valueFormatter,
                                     availableInMonitorMode);
        }
    }
}
