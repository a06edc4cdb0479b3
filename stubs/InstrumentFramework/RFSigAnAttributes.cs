// Stand-in for the host framework's signal-analyzer attribute classes and interfaces: value
// holders that the plug-in's attributes derive from, with the members they call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public enum AttributeAccessModifier
    {
        DisabledControl,
    }

    [Flags]
    public enum AvailabilityModifierFlags
    {
        None = 0,
        ApplicationReasons = 1,
    }

    public enum ActionBehavior
    {
        Immediate,
        AlwaysPerform,
        SeparateAction,
    }

    public enum EnumControlType
    {
        ComboBox,
    }

    public enum StringControlType
    {
        ShortText,
    }

    public enum MarkerType
    {
        Off,
        Normal,
        Delta,
        Fixed,
        Notched,
        Bandpass,
        Reference,
    }

    public enum MarkerPeakSearch
    {
        None,
        Peak,
        NextHigher,
        NextLeft,
        NextRight,
    }

    /// <summary>An attribute of a driver: it configures and queries the driver and follows the other attributes' state.</summary>
    public interface IDriverAttribute : InstrumentFramework.IAttribute
    {
        string Tag { get; }

        string Grouping { get; }

        string SerializationKey => Tag;

        bool IsAuthored { get; }

        void Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null);

        void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null);

        void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations);

        void QueryAuthorship(IDriverOperations driverOperations);

        void CheckState(IEnumerable<IDriverAttribute> attributes, InstrumentFramework.IDeviceCapabilities deviceCapabilities);

        void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, InstrumentFramework.IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations);

        void ResetAttribute();

        void ResetValueToDefault();

        IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes);

        IDriverAttribute Duplicate() => this;

        void AddAccessModifier(AttributeAccessModifier modifier);

        void RemoveAccessModifier(AttributeAccessModifier modifier);

        void AddAvailabilityModifierFlag(AvailabilityModifierFlags flag);

        void RemoveAvailabilityModifierFlag(AvailabilityModifierFlags flag);
    }

    public interface IScalarDataItem
    {
        string Label { get; }

        IReadOnlyList<string> Values { get; }
    }

    public sealed class ScalarDataItem : IScalarDataItem
    {
        public ScalarDataItem(string label, string value, Units units = Units.None)
            : this(label, new[] { value }, units)
        {
        }

        public ScalarDataItem(string label, string[] values, Units units)
        {
            Label = label;
            Values = values;
            Units = units;
        }

        public string Label { get; }

        public IReadOnlyList<string> Values { get; }

        public Units Units { get; }
    }

    public interface IAttributeDataCapture
    {
        IScalarDataItem CollectData();
    }

    public interface IEnumAttribute<T> : IDriverAttribute
    {
        T CurrentValue { get; set; }

        IDictionary<T, IEnumValueInformation> SupportedEnumValueInformationPairs { get; }
    }

    public interface IBooleanAttribute : IDriverAttribute
    {
        bool CurrentValue { get; }
    }

    public interface IIntegerAttribute
    {
        long CurrentValue { get; }
    }

    public interface IDoubleAttribute
    {
        double CurrentValue { get; }

        string Label { get; }

        IUnits Units { get; }

        void UpdateFormatting(DoubleFormattingMode mode, int digits, bool showTrailingZeros = true);
    }

    /// <summary>
    /// Base of the value attributes that are driver attributes by their interfaces. The driver
    /// members do nothing here: each derived attribute implements them again through its own
    /// IDriverAttribute in its base list.
    /// </summary>
    public abstract class DriverAttribute<T> : Attribute<T>, IDriverAttribute
    {
        protected DriverAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, T value, bool availableInMonitorMode)
            : base(accessBehavior, updateBehavior, helpSource, value, availableInMonitorMode)
        {
        }

        string IDriverAttribute.Tag => null;

        string IDriverAttribute.Grouping => null;

        bool IDriverAttribute.IsAuthored => false;

        void IDriverAttribute.Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter)
        {
        }

        void IDriverAttribute.Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter)
        {
        }

        void IDriverAttribute.QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        void IDriverAttribute.QueryAuthorship(IDriverOperations driverOperations)
        {
        }

        void IDriverAttribute.CheckState(IEnumerable<IDriverAttribute> attributes, InstrumentFramework.IDeviceCapabilities deviceCapabilities)
        {
        }

        void IDriverAttribute.CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, InstrumentFramework.IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        void IDriverAttribute.ResetAttribute()
        {
        }

        IEnumerable<IDriverAttribute> IDriverAttribute.GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes) => Enumerable.Empty<IDriverAttribute>();
    }

    public interface IAttributeExchange
    {
    }

    public interface IViewModelAttributeFactory
    {
    }

    public interface IUpdateActionFactory
    {
    }

    public interface IAttribute
    {
    }

    public class DoubleAttribute : NumericAttribute<double>, IDoubleAttribute
    {
        public DoubleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, double minimum, double maximum, double value, double epsilon, INumericValueFormatter valueFormatter, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, valueFormatter, availableInMonitorMode)
        {
        }

        public virtual IDoubleAttribute Duplicate() => (IDoubleAttribute)CopyAttribute();

        public void UpdateFormatting(DoubleFormattingMode mode, int digits, bool showTrailingZeros = true)
        {
            if (ValueFormatter is DoubleValueFormatter formatter)
            {
                formatter.FormatMode = mode;
                formatter.Digits = digits;
                formatter.ShowTrailingZeros = showTrailingZeros;
            }
        }
    }

    public class IntegerAttribute : NumericAttribute<long>, IIntegerAttribute
    {
        public IntegerAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, long minimum, long maximum, long value, long increment, INumericValueFormatter valueFormatter, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, valueFormatter, availableInMonitorMode)
        {
        }
    }

    public class IntegerCoercibleAttribute : IntegerAttribute
    {
        public IntegerCoercibleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, long minimum, long maximum, long value, long increment, INumericValueFormatter valueFormatter, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, increment, valueFormatter, availableInMonitorMode)
        {
        }
    }

    public class DoubleArrayAttribute : Attribute<double[]>
    {
        public DoubleArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, double[] value, double minimum, double maximum, double defaultElement, ICoercionStrategy<double> coercionStrategy, INumericValueFormatter valueFormatter, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, value, availableInMonitorMode)
        {
            Minimum = minimum;
            Maximum = maximum;
            ValueFormatter = valueFormatter;
            CoercionStrategy = coercionStrategy;
        }

        public double Minimum { get; private set; }

        public double Maximum { get; private set; }

        public IUnits Units { get; set; }

        public INumericValueFormatter ValueFormatter { get; }

        private ICoercionStrategy<double> CoercionStrategy { get; }

        public override double[] CurrentValue
        {
            get => base.CurrentValue;
            set => base.CurrentValue = CoercionStrategy == null ? value : CoercionStrategy.Coerce(value);
        }

        public override string CurrentValueAsString => string.Join(", ", (CurrentValue ?? new double[0]).Select(v => ValueFormatter?.Format(v) ?? v.ToString()));

        public void UpdateRangeAndValue(double[] value, double minimum, double maximum, IUnits units)
        {
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
            CurrentValue = value;
        }
    }

    public class BooleanAttribute : DriverAttribute<bool>, IBooleanAttribute
    {
        public BooleanAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, bool value, string trueText, string falseText, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, value, availableInMonitorMode)
        {
            TrueText = trueText;
            FalseText = falseText;
        }

        public string TrueText { get; }

        public string FalseText { get; }

        public override string CurrentValueAsString => CurrentValue ? TrueText : FalseText;
    }

    public class StringAttribute : Attribute<string>
    {
        public StringAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, string value, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, value, availableInMonitorMode)
        {
        }

        public IViewModelAttribute CreateReadOnlyStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string label, StringControlType controlType = StringControlType.ShortText)
            => new ViewModelAttribute(this, parent);
    }

    public class EnumAttribute<T> : InstrumentFramework.EnumAttribute<T>, IEnumAttribute<T>
    {
        public EnumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, IDictionary<T, IEnumValueInformation> supportedEnumValueInformationPairs, T value, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, supportedEnumValueInformationPairs, value, availableInMonitorMode)
        {
        }
    }

    public class ActionAttribute : Attribute<Action>
    {
        public ActionAttribute(AttributeAccessBehavior accessBehavior, ActionBehavior actionBehavior, HelpSource helpSource, Action value, bool availableInMonitorMode = true)
            : base(accessBehavior, UpdateBehavior.Manual, helpSource, value, availableInMonitorMode)
        {
            ActionBehavior = actionBehavior;
        }

        public ActionBehavior ActionBehavior { get; }

        public ICustomVisualStrategy CustomVisualStrategy { get; set; }
    }

    public class DriverActionAttribute : Attribute<Action<IDriverOperations>>
    {
        public DriverActionAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, Action<IDriverOperations> value, string actionName, string processDialogMessage, string initialSetupMessage, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, value, availableInMonitorMode)
        {
            ActionName = actionName;
            ProcessDialogMessage = processDialogMessage;
            InitialSetupMessage = initialSetupMessage;
        }

        public string ActionName { get; }

        public string ProcessDialogMessage { get; }

        public string InitialSetupMessage { get; }

        /// <summary>Set when the user asks for the action; the next configure runs it.</summary>
        public bool PerformAction { get; set; }

        public bool ConfigurationSuccess { get; protected set; } = true;

        public string ExceptionMessage { get; protected set; } = string.Empty;
    }

    public interface ICustomVisualStrategy
    {
    }

    public abstract class ActionAttributeCustomVisualStrategy : ICustomVisualStrategy
    {
        public abstract Action ToExecute { get; }
    }

    /// <summary>A trace attribute: data that is fetched, never configured; it starts with empty data.</summary>
    public abstract class TraceAttribute<T> : Attribute<T>
    {
        protected TraceAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, bool availableInMonitorMode, T empty = default)
            : base(accessBehavior, updateBehavior, helpSource, empty, availableInMonitorMode)
        {
        }
    }

    public class FloatSpectrumAttribute : TraceAttribute<Spectrum<float>>
    {
        public FloatSpectrumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, float minimum, float maximum, IUnits units, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, availableInMonitorMode, new Spectrum<float>(0))
        {
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
        }

        public float Minimum { get; private set; }

        public float Maximum { get; private set; }

        public IUnits Units { get; private set; }

        public string ChannelName { get; private set; }

        public void UpdateSpectrum(Spectrum<float> spectrum, float minimum, float maximum, IUnits units, string channelName)
        {
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
            ChannelName = channelName;
            CurrentValue = spectrum;
            MarkDirty();
        }
    }

    public class FloatSpectrumArrayAttribute : TraceAttribute<Spectrum<float>[]>
    {
        public FloatSpectrumArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, availableInMonitorMode, new[] { new Spectrum<float>(0) })
        {
        }

        public void UpdateSpectrum(Spectrum<float>[] spectrums)
        {
            CurrentValue = spectrums;
            MarkDirty();
        }
    }

    public class FloatWaveformAttribute : TraceAttribute<AnalogWaveform<float>>
    {
        public FloatWaveformAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, float minimum, float maximum, IUnits units, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, availableInMonitorMode, new AnalogWaveform<float>())
        {
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
        }

        public float Minimum { get; private set; }

        public float Maximum { get; private set; }

        public IUnits Units { get; private set; }

        public void UpdateWaveform(AnalogWaveform<float> waveform, float minimum, float maximum, IUnits units, string channelName)
        {
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
            CurrentValue = waveform;
            MarkDirty();
        }
    }

    public class FloatWaveformArrayAttribute : TraceAttribute<AnalogWaveform<float>[]>
    {
        public FloatWaveformArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, IEnumerable<string> plotLegendLabels)
            : base(accessBehavior, updateBehavior, helpSource, true, new[] { new AnalogWaveform<float>() })
        {
            PlotLegendLabels = plotLegendLabels;
        }

        public IEnumerable<string> PlotLegendLabels { get; }

        public void UpdateWaveform(AnalogWaveform<float>[] waveforms)
        {
            CurrentValue = waveforms;
            MarkDirty();
        }
    }

    public class ComplexSingleEnumerableArrayAttribute : TraceAttribute<GenericWaveform<ComplexSingle>[]>
    {
        public ComplexSingleEnumerableArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, IEnumerable<string> plotLegendLabels)
            : base(accessBehavior, updateBehavior, helpSource, true, new GenericWaveform<ComplexSingle>[0])
        {
            PlotLegendLabels = plotLegendLabels;
        }

        public IEnumerable<string> PlotLegendLabels { get; }

        public void UpdateData(IEnumerable<GenericWaveform<ComplexSingle>> data)
        {
            CurrentValue = data.ToArray();
            MarkDirty();
        }
    }

    public class PointWaveformAttribute : TraceAttribute<PointWaveform>
    {
        public PointWaveformAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, availableInMonitorMode, new PointWaveform(new double[0], new double[0]))
        {
        }

        public void UpdateData(PointWaveform data, string channelName)
        {
            CurrentValue = data;
            MarkDirty();
        }
    }

    public class PointWaveformArrayAttribute : TraceAttribute<PointWaveform[]>
    {
        public PointWaveformArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, IEnumerable<string> plotLegendLabels)
            : base(accessBehavior, updateBehavior, helpSource, true, new PointWaveform[0])
        {
            PlotLegendLabels = plotLegendLabels;
        }

        public IEnumerable<string> PlotLegendLabels { get; }

        public void UpdateData(IEnumerable<PointWaveform> data)
        {
            CurrentValue = data.ToArray();
            MarkDirty();
        }
    }

    /// <summary>One instance of a repeated group: its attributes and nested collections.</summary>
    public interface IRepeatedAttributeGroup
    {
        IEnumerable<IDriverAttribute> Attributes { get; }

        IEnumerable<IRepeatedAttributesCollection> RepeatedAttributesCollections { get; }
    }

    /// <summary>A count attribute, an index attribute and one group for each index below the count.</summary>
    public interface IRepeatedAttributesCollection
    {
        IDriverAttribute CountAttribute { get; }

        IDriverAttribute IndexAttribute { get; }

        IReadOnlyList<IRepeatedAttributeGroup> Groups { get; }
    }

    public static class RepeatedAttributeGroupFactory
    {
        public static IRepeatedAttributeGroup CreateRepeatedAttributeGroup(IEnumerable<IDriverAttribute> attributes, IEnumerable<IRepeatedAttributesCollection> repeatedAttributesCollections)
            => new RepeatedAttributeGroup(attributes.ToList(), repeatedAttributesCollections.ToList());

        private sealed record RepeatedAttributeGroup(IEnumerable<IDriverAttribute> Attributes, IEnumerable<IRepeatedAttributesCollection> RepeatedAttributesCollections) : IRepeatedAttributeGroup;
    }

    public static class RepeatedAttributesCollectionFactory
    {
        public static IRepeatedAttributesCollection CreateRepeatedAttributesCollection(IDriverAttribute countAttribute, IDriverAttribute indexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup)
            => new RepeatedAttributesCollection(countAttribute, indexAttribute, createGroup);

        private sealed class RepeatedAttributesCollection : IRepeatedAttributesCollection
        {
            public RepeatedAttributesCollection(IDriverAttribute countAttribute, IDriverAttribute indexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup)
            {
                CountAttribute = countAttribute;
                IndexAttribute = indexAttribute;
                var count = (int)((IIntegerAttribute)countAttribute).CurrentValue;
                Groups = Enumerable.Range(0, count).Select(index => createGroup(this, index)).ToList();
            }

            public IDriverAttribute CountAttribute { get; }

            public IDriverAttribute IndexAttribute { get; }

            public IReadOnlyList<IRepeatedAttributeGroup> Groups { get; }
        }
    }
}
