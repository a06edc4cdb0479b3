// Stand-in for the host framework's attribute model: the attribute base classes (current value,
// clean/dirty, available/visible/enabled, formatting, help source), the attribute interfaces
// and the units and formatting helpers that the plug-in's attributes use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>Access as a mode plug-in states it; the project maps each value to Settable or NotSettable.</summary>
    public enum AttributeAccess
    {
        NotSettable = 0,
        None = NotSettable,
        ReadOnly = NotSettable,
        AlwaysReadOnly = NotSettable,
        MonitorModeReadOnly = NotSettable,
        Settable = 1,
        ReadWrite = Settable,
        All = Settable,
        Normal = Settable,
        Serialize = Settable,
        AlwaysReadWrite = Settable,
        ReadWriteInitialWrite = Settable,
    }

    public enum AttributeAccessBehavior
    {
        AlwaysReadOnly,
        AlwaysReadWrite,
        MonitorModeReadOnly,
        MonitorModeOrInactiveInControllerModeReadOnly,
    }

    [Flags]
    public enum UpdateBehavior
    {
        Manual = 0,
        Always = 1,
        ClearMeasurements = 2,
        Configure = 4,
        ConfigureOnSet = 8,
        Custom = 16,
        GetValueFromDriver = 32,
        NoImmediateApply = 64,
        OnlyWhenChanged = 128,
        QueryInMonitorMode = 256,
        RFmxConfigure = 512,
        ReconfigureImmediately = 1024,
        ReorderValuesOnColdModify = 2048,
        RequiresCommit = 4096,
        RequiresConfiguration = 8192,
        RevalidateValueOnWarmModify = 16384,
        SimpleSynchronous = 32768,
        StateAttribute = 65536,
    }

    public sealed class HelpSource : IHelpSource
    {
        public HelpSource()
        {
        }

        public HelpSource(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; }
    }

    public interface IChannelParameters
    {
    }

    /// <summary>The base units a value is shown in.</summary>
    public enum Units
    {
        None,
        Null = None,
        Unitless = None,
        Unspecified = None,
        Hertz,
        Second,
        Seconds = Second,
        Time = Second,
        Decibel,
        Decibels = Decibel,
        dB = Decibel,
        DecibelMilliwatt,
        DecibelMilliwatts = DecibelMilliwatt,
        Dbm = DecibelMilliwatt,
        Percentage,
        Volts,
        Degrees,
        DegreeCelsius,
        Linear,
        RootMeanSquare,
        DecibelWatt,
        DecibelVolt,
        DecibelMillivolt,
        DecibelMicrovolt,
        Watts,
        VoltsSquared,
        VoltsPeakToPeak,
    }

    /// <summary>Plain units: a base unit, optionally over another, with its symbol.</summary>
    internal sealed class PlainUnits : IUnits
    {
        private static readonly Dictionary<Units, string> Symbols = new Dictionary<Units, string>
        {
            { Units.Hertz, "Hz" }, { Units.Second, "s" }, { Units.Decibel, "dB" }, { Units.DecibelMilliwatt, "dBm" },
            { Units.Percentage, "%" }, { Units.Volts, "V" }, { Units.Degrees, "deg" }, { Units.DegreeCelsius, "°C" },
            { Units.RootMeanSquare, "rms" }, { Units.DecibelWatt, "dBW" }, { Units.DecibelVolt, "dBV" },
            { Units.DecibelMillivolt, "dBmV" }, { Units.DecibelMicrovolt, "dBuV" }, { Units.Watts, "W" },
            { Units.VoltsSquared, "V^2" }, { Units.VoltsPeakToPeak, "Vpp" },
        };

        public PlainUnits(Units baseUnits, Units? denominator = null)
        {
            BaseUnits = baseUnits;
            UnitsLabel = Symbol(baseUnits) + (denominator.HasValue ? "/" + Symbol(denominator.Value) : string.Empty);
        }

        public Units BaseUnits { get; }

        public string UnitsLabel { get; }

        public string FormattedUnits => UnitsLabel;

        private static string Symbol(Units units) => Symbols.TryGetValue(units, out var symbol) ? symbol : string.Empty;
    }

    public static class UnitsFactory
    {
        public static IUnits CreateMetricUnits(Units units) => new PlainUnits(units);

        public static IUnits CreateIntegerUnits(Units units) => new PlainUnits(units);
    }

    public static class UnitsUtility
    {
        public static IUnits CreateMetricUnits(Units numerator, Units denominator) => new PlainUnits(numerator, denominator);

        public static IUnits CreateMetricUnitsWithSupportedEntryPrefixes(Units units) => new PlainUnits(units);

        public static IUnits CreateIntegerUnits(Units units) => new PlainUnits(units);
    }

    public static class PowerUnitsUtility
    {
        /// <summary>Maps a power-unit name (as the capabilities and the driver spell it) to its units.</summary>
        public static Units GetUnitsForPowerUnitsStringValue(string powerUnits)
        {
            switch (powerUnits)
            {
                case "dBm": return Units.DecibelMilliwatt;
                case "dBW": return Units.DecibelWatt;
                case "dBV": return Units.DecibelVolt;
                case "dBmV": return Units.DecibelMillivolt;
                case "dBuV": return Units.DecibelMicrovolt;
                case "W": return Units.Watts;
                case "Volts": return Units.Volts;
                case "Volts Squared": return Units.VoltsSquared;
                case "VoltsPeakToPeak": return Units.VoltsPeakToPeak;
                default: return Units.None;
            }
        }
    }

    /// <summary>Shows a value with its units.</summary>
    public interface INumericValueFormatter
    {
        INumericValueFormatter Duplicate();

        string Format(object value);
    }

    public class DoubleValueFormatter : INumericValueFormatter
    {
        public DoubleValueFormatter(IUnits units, DoubleFormattingMode formatMode, int digits, MetricValueFormat metricValueFormat = MetricValueFormat.Nominal)
        {
            Units = units;
            FormatMode = formatMode;
            Digits = digits;
            MetricValueFormat = metricValueFormat;
        }

        public IUnits Units { get; set; }

        public DoubleFormattingMode FormatMode { get; set; }

        public int Digits { get; set; }

        public MetricValueFormat MetricValueFormat { get; }

        public bool ShowTrailingZeros { get; set; } = true;

        public virtual INumericValueFormatter Duplicate() => (INumericValueFormatter)MemberwiseClone();

        public virtual string Format(object value)
        {
            var number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            var text = FormatMode == DoubleFormattingMode.SignificantDigits ? number.ToString("G" + Digits, CultureInfo.InvariantCulture)
                : FormatMode == DoubleFormattingMode.DigitsAfterDecimal ? number.ToString("F" + Math.Max(0, Digits), CultureInfo.InvariantCulture)
                : number.ToString("G", CultureInfo.InvariantCulture);
            return text;
        }
    }

    public class IntegerValueFormatter : INumericValueFormatter
    {
        public INumericValueFormatter Duplicate() => new IntegerValueFormatter();

        public string Format(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public static class NumericValueFormatterFactory
    {
        public static DoubleValueFormatter CreateDoubleValueFormatter(IUnits units, DoubleFormattingMode mode, int digits, MetricValueFormat metricValueFormat = MetricValueFormat.Nominal)
            => new DoubleValueFormatter(units, mode, digits, metricValueFormat);
    }

    public interface ICoercionStrategy<T>
    {
        T[] Coerce(T[] value);
    }

    public sealed class NoCoercionStrategy : ICoercionStrategy<double>
    {
        public double[] Coerce(double[] value) => value;
    }

    /// <summary>A display text for one enum value.</summary>
    public interface IEnumValueInformation
    {
        string ValueAsString { get; }
    }

    public sealed class EnumValueInformation : IEnumValueInformation
    {
        public EnumValueInformation(string valueAsString)
        {
            ValueAsString = valueAsString;
        }

        public string ValueAsString { get; }

        public override string ToString() => ValueAsString;
    }

    public interface IAttribute
    {
        string Label { get; }

        bool Available { get; }

        bool Enabled { get; }

        bool Viewable { get; set; }

        bool IsDirty { get; }

        string CurrentValueAsString { get; }

        void MarkClean();

        void MarkDirty();
    }

    public interface IUpdateAction
    {
        void Execute();
    }

    public sealed class UpdateAction : IUpdateAction
    {
        private readonly Action _action;
        private readonly Action _completion;

        public UpdateAction(Action action, Action completion, UpdateBehavior updateBehavior)
        {
            _action = action;
            _completion = completion;
            UpdateBehavior = updateBehavior;
        }

        public UpdateBehavior UpdateBehavior { get; }

        public void Execute()
        {
            _action();
            _completion?.Invoke();
        }
    }

    /// <summary>The host's base of every attribute: a current value with its display state.</summary>
    public abstract class Attribute<T> : IAttribute
    {
        private T _currentValue;
        private bool _viewable = true;
        private readonly HashSet<AttributeAccessModifier> _accessModifiers = new HashSet<AttributeAccessModifier>();
        private AvailabilityModifierFlags _availabilityFlags;

        protected Attribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, T value, bool availableInMonitorMode)
        {
            AccessBehavior = accessBehavior;
            UpdateBehavior = updateBehavior;
            HelpSource = helpSource;
            DefaultValue = value;
            _currentValue = value;
            AvailableInMonitorMode = availableInMonitorMode;
        }

        public AttributeAccessBehavior AccessBehavior { get; }

        public UpdateBehavior UpdateBehavior { get; }

        public HelpSource HelpSource { get; }

        public bool AvailableInMonitorMode { get; }

        protected T DefaultValue { get; }

        public virtual T CurrentValue
        {
            get => _currentValue;
            set
            {
                if (!EqualityComparer<T>.Default.Equals(_currentValue, value))
                {
                    _currentValue = value;
                    MarkDirty();
                }
            }
        }

        public virtual string CurrentValueAsString => Convert.ToString(CurrentValue, CultureInfo.InvariantCulture);

        public string Label { get; set; }

        public bool IsDirty { get; private set; }

        public bool Available => _availabilityFlags == AvailabilityModifierFlags.None;

        public bool Enabled => !_accessModifiers.Contains(AttributeAccessModifier.DisabledControl);

        public bool Viewable
        {
            get => _viewable;
            set
            {
                if (_viewable != value)
                {
                    _viewable = value;
                    MarkDirty();
                }
            }
        }

        public void MarkDirty() => IsDirty = true;

        public void MarkClean() => IsDirty = false;

        public void AddAccessModifier(AttributeAccessModifier modifier)
        {
            if (_accessModifiers.Add(modifier))
            {
                MarkDirty();
            }
        }

        public void RemoveAccessModifier(AttributeAccessModifier modifier)
        {
            if (_accessModifiers.Remove(modifier))
            {
                MarkDirty();
            }
        }

        public void AddAvailabilityModifierFlag(AvailabilityModifierFlags flag)
        {
            if ((_availabilityFlags & flag) != flag)
            {
                _availabilityFlags |= flag;
                MarkDirty();
            }
        }

        public void RemoveAvailabilityModifierFlag(AvailabilityModifierFlags flag)
        {
            if ((_availabilityFlags & flag) != 0)
            {
                _availabilityFlags &= ~flag;
                MarkDirty();
            }
        }

        public virtual void ResetValueToDefault() => CurrentValue = DefaultValue;

        public virtual IUpdateAction CreateUpdateAction(object value, Action completion) => new UpdateAction(() => CurrentValue = (T)value, completion, UpdateBehavior);

        public virtual IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent) => new ViewModelAttribute(this, parent);

        /// <summary>Copies the display state and value of <paramref name="other"/> into this attribute.</summary>
        protected virtual void DeepCopyAttribute(Attribute<T> other)
        {
            _currentValue = other._currentValue;
            _viewable = other._viewable;
            _availabilityFlags = other._availabilityFlags;
            _accessModifiers.Clear();
            _accessModifiers.UnionWith(other._accessModifiers);
            Label = other.Label;
            IsDirty = other.IsDirty;
        }

        /// <summary>Returns a copy made through <see cref="DeepCopyAttribute"/>.</summary>
        protected Attribute<T> CopyAttribute()
        {
            var copy = (Attribute<T>)MemberwiseClone();
            copy.DeepCopyAttribute(this);
            return copy;
        }
    }

    /// <summary>A numeric attribute with a range that the value is coerced into.</summary>
    public abstract class NumericAttribute<T> : Attribute<T> where T : IComparable<T>
    {
        protected NumericAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, T minimum, T maximum, T value, INumericValueFormatter valueFormatter, bool availableInMonitorMode)
            : base(accessBehavior, updateBehavior, helpSource, value, availableInMonitorMode)
        {
            Minimum = minimum;
            Maximum = maximum;
            ValueFormatter = valueFormatter;
            // Until a units checker sets other units, the attribute has its formatter's units.
            Units = (valueFormatter as DoubleValueFormatter)?.Units;
            base.CurrentValue = Coerce(value);
        }

        public T Minimum { get; private set; }

        public T Maximum { get; private set; }

        public IUnits Units { get; set; }

        public INumericValueFormatter ValueFormatter { get; protected set; }

        public override T CurrentValue
        {
            get => base.CurrentValue;
            set => base.CurrentValue = Coerce(value);
        }

        /// <summary>The value as its formatter shows it, followed by the attribute's units.</summary>
        public override string CurrentValueAsString =>
            ((ValueFormatter?.Format(CurrentValue) ?? base.CurrentValueAsString) + " " + Units?.UnitsLabel).TrimEnd();

        public void UpdateRangeAndValue(T value, T minimum, T maximum, IUnits units)
        {
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
            CurrentValue = value;
        }

        private T Coerce(T value)
        {
            if (value.CompareTo(Minimum) < 0)
            {
                return Minimum;
            }

            return value.CompareTo(Maximum) > 0 ? Maximum : value;
        }
    }

    /// <summary>An attribute whose value is one of a set, each with its display text.</summary>
    public class EnumAttribute<T> : DriverAttribute<T>
    {
        public EnumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, HelpSource helpSource, IDictionary<T, IEnumValueInformation> supportedEnumValueInformationPairs, T value, bool availableInMonitorMode = true)
            : base(accessBehavior, updateBehavior, helpSource, value, availableInMonitorMode)
        {
            SupportedEnumValueInformationPairs = supportedEnumValueInformationPairs;
        }

        public IDictionary<T, IEnumValueInformation> SupportedEnumValueInformationPairs { get; private set; }

        public override string CurrentValueAsString =>
            CurrentValue != null && SupportedEnumValueInformationPairs != null && SupportedEnumValueInformationPairs.TryGetValue(CurrentValue, out var information)
                ? information.ValueAsString
                : base.CurrentValueAsString;

        public static IDictionary<T, IEnumValueInformation> ConvertEnumStringPairsToInformationPairs(IDictionary<T, string> enumStringPairs)
            => enumStringPairs.ToDictionary(pair => pair.Key, pair => (IEnumValueInformation)new EnumValueInformation(pair.Value));

        public void UpdateSupportedEnumValueInformationPairs(IDictionary<T, IEnumValueInformation> supportedEnumValueInformationPairs)
        {
            SupportedEnumValueInformationPairs = supportedEnumValueInformationPairs;
            MarkDirty();
        }

        public void UpdateSupportedEnumValueInformationPairsAndValue(IDictionary<T, IEnumValueInformation> supportedEnumValueInformationPairs, T value)
        {
            UpdateSupportedEnumValueInformationPairs(supportedEnumValueInformationPairs);
            CurrentValue = value;
        }

        public void UpdateSupportedEnumValuePairsAndValue(IDictionary<T, string> supportedEnumValuePairs, T value)
            => UpdateSupportedEnumValueInformationPairsAndValue(ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs), value);

        public IViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string label, EnumControlType controlType)
            => new ViewModelAttribute(this, parent);
    }
}
