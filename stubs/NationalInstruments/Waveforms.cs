// Stand-in for the host's waveform data types (NationalInstruments root namespace): plain
// containers holding only the members that the plug-in uses.
using System.Collections.Generic;

namespace NationalInstruments
{
    /// <summary>A frequency-domain trace: samples from StartFrequency in steps of FrequencyIncrement.</summary>
    public class Spectrum<T>
    {
        private readonly List<T> _samples;

        public Spectrum(int capacity)
        {
            _samples = new List<T>(capacity);
        }

        public double StartFrequency { get; set; }

        public double FrequencyIncrement { get; set; }

        public string ChannelName { get; set; } = string.Empty;

        public int SampleCount => _samples.Count;

        public T[] Samples => _samples.ToArray();

        public void Append(T[] samples) => _samples.AddRange(samples);
    }
}

namespace NationalInstruments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>A complex number of two floats (one IQ sample).</summary>
    public readonly struct ComplexSingle
    {
        public ComplexSingle(float real, float imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public float Real { get; }

        public float Imaginary { get; }
    }

    /// <summary>A time span kept as double seconds, fine enough for sample intervals below 100 ns.</summary>
    public readonly struct PrecisionTimeSpan
    {
        public PrecisionTimeSpan(double totalSeconds)
        {
            TotalSeconds = totalSeconds;
        }

        public double TotalSeconds { get; }
    }

    /// <summary>Regular timing of a waveform: time between samples, absolute start, and offset of the first sample.</summary>
    public sealed class PrecisionWaveformTiming
    {
        public PrecisionWaveformTiming(PrecisionTimeSpan sampleInterval, DateTime startTime, PrecisionTimeSpan timeOffset)
        {
            SampleInterval = sampleInterval;
            StartTime = startTime;
            TimeOffset = timeOffset;
        }

        public PrecisionTimeSpan SampleInterval { get; }

        public DateTime StartTime { get; }

        public PrecisionTimeSpan TimeOffset { get; }
    }

    public sealed class WaveformSample<T>
    {
        public WaveformSample(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    /// <summary>Samples of any type with timing and a channel name.</summary>
    public class GenericWaveform<T>
    {
        private readonly T[] _data;

        /// <summary>An empty waveform with a 1 s sample interval.</summary>
        public GenericWaveform()
            : this(new T[0], new PrecisionWaveformTiming(new PrecisionTimeSpan(1), DateTime.MinValue, new PrecisionTimeSpan(0)))
        {
        }

        public GenericWaveform(T[] data, PrecisionWaveformTiming timing)
        {
            _data = (T[])(data ?? new T[0]).Clone();
            PrecisionTiming = timing;
        }

        public string ChannelName { get; set; } = string.Empty;

        public PrecisionWaveformTiming PrecisionTiming { get; set; }

        public int SampleCount => _data.Length;

        public IReadOnlyList<WaveformSample<T>> Samples => _data.Select(value => new WaveformSample<T>(value)).ToArray();

        public T[] GetRawData() => (T[])_data.Clone();
    }

    public class AnalogWaveform<T> : GenericWaveform<T>
    {
        public AnalogWaveform()
        {
        }

        public AnalogWaveform(T[] data, PrecisionWaveformTiming timing) : base(data, timing)
        {
        }
    }

    public class ComplexWaveform<T> : GenericWaveform<T>
    {
        public ComplexWaveform()
        {
        }

        public ComplexWaveform(T[] data, PrecisionWaveformTiming timing) : base(data, timing)
        {
        }
    }
}
