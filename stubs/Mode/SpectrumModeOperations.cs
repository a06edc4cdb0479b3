// Stand-in mode plug-in: the spectrum mode's measurement on the driver stand-in (one tone over a noise floor, markers, auto level).
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.RFmx.InstrMX;
using Host = NationalInstruments.InstrumentFramework.RFSigAn;

namespace StandInMode
{
    /// <summary>
    /// Runs the mode on one driver session. Initiate reads the settings of the active signal from the driver and
    /// computes the spectrum: a noise floor 80 dB below the reference level plus one tone shaped by a Gaussian RBW
    /// filter, from center - span/2 to center + span/2 in RBW steps. The spectrum becomes the result when the
    /// driver's acquisition (and a software trigger, if the trigger type asks for one) has completed.
    /// </summary>
    public sealed class SpectrumModeOperations : IModeOperations
    {
        public const double MinimumReferenceLevel = -130, MaximumReferenceLevel = 30;

        /// <summary>A warning the personality posts when the tone is above the reference level.</summary>
        public const int OverloadWarningCode = 373700;

        private const double NoiseFloorBelowReferenceLevel = 80, AutoLevelMargin = 10;
        private const int MaximumPoints = 100001, MaximumIQSamples = 4096;

        private RFmxInstrMX _session;
        private readonly Dictionary<string, SignalState> _signals = new Dictionary<string, SignalState>();
        private int _unreportedWarnings;

        public SpectrumModeOperations(RFmxAttributeInfo limitedConfigurationChangeAttributeInfo)
        {
            LimitedConfigurationChangeAttributeInfo = limitedConfigurationChangeAttributeInfo;
        }

        public string ActiveSignalName { get; private set; } = string.Empty;

        public string CurrentResultName => CurrentResult.ResultName;

        public Result CurrentResult
        {
            get => Signal.Result;
            private set => Signal.Result = value;
        }

        public RFmxInstrMXPersonalities PersonalityID => SpectrumMode.Personality;

        public bool CachedResultAvailable => Signal.Trace != null;

        public RFmxAttributeInfo LimitedConfigurationChangeAttributeInfo { get; }

        private string SignalSelector => SelectorStringUtility.BuildSignalString(ActiveSignalName);

        /// <summary>Where the settings of the current result are: the signal, or the driver's copy in a snapshot.</summary>
        private string ResultSelector => CurrentResult.IsSnapshot()
            ? SelectorStringUtility.BuildResultString(ActiveSignalName, CurrentResult.SnapshotResultName)
            : SignalSelector;

        public void Initialize(string signalName, RFmxInstrMX instrSession) => ChangeSignalConfigurationName(signalName, instrSession);

        public void InitializeForMonitorMode(string signalName, Result result, RFmxInstrMX instrSession)
        {
            UseSession(instrSession);
            (ActiveSignalName, CurrentResult) = (signalName ?? string.Empty, result);
        }

        /// <summary>Switches to another signal of this personality, creating it in the driver if it does not exist yet.</summary>
        public void ChangeSignalConfigurationName(string newSignalName, RFmxInstrMX instrSession)
        {
            UseSession(instrSession);
            ActiveSignalName = newSignalName ?? string.Empty;
            _session.CreateSignalConfiguration(PersonalityID, SelectorStringUtility.GetUnqualifiedSignalName(ActiveSignalName));
        }

        public void ChangeResult(Result result) => CurrentResult = result;

        /// <summary>The results the driver keeps for the active signal, and the current one.</summary>
        public IEnumerable<Result> GetAllResults()
        {
            _session.GetResultNames(PersonalityID, SignalSelector, out var names);
            return names.Select(name => new Result(name, ResultType.ActiveResult)).Append(CurrentResult).Distinct().ToList();
        }

        public int AbortMeasurements(string selectorString)
        {
            _session.AbortMeasurements(PersonalityID, SignalSelector);
            Signal.PendingTrace = null;
            return 0;
        }

        /// <summary>
        /// Checks the settings as the instrument does, then commits the active signal; returns 1 when
        /// the driver raised a warning, else 0.
        /// </summary>
        public int Commit(string selectorString)
        {
            var (center, span, rbw) = (Value(SignalSelector, SpectrumMode.CenterFrequencyId), Value(SignalSelector, SpectrumMode.SpanId), Value(SignalSelector, SpectrumMode.RbwId));
            if (center - span / 2 < 0)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidFrequencyRange, $"The span {span} Hz around {center} Hz starts below 0 Hz.");
            }
            if (span > 0 && rbw > span)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"The RBW {rbw} Hz is wider than the span {span} Hz.");
            }
            return _session.Commit(PersonalityID, SignalSelector) != 0 ? 1 : 0;
        }

        public void Dispose() => _signals.Clear();

        /// <summary>"signal::name" (nothing for the default signal or an instrument dictionary), then "marker0" and the like for the other keys.</summary>
        public int GetSelectorString(IDictionary<string, int> baseSelectorString, out string value, SelectorStringActionBuilder stringAppendActions = null)
        {
            var selector = baseSelectorString.ContainsKey("InstrSignal") ? string.Empty : SignalSelector;
            foreach (var pair in baseSelectorString.Where(pair => pair.Key != SpectrumMode.SignalKey && pair.Key != "InstrSignal"))
            {
                selector = SelectorStringUtility.AppendSelectorString(selector, (pair.Key == SpectrumMode.MarkerKey ? "marker" : pair.Key) + pair.Value);
            }
            foreach (var action in stringAppendActions?.ModeSelectorStringAppendActions ?? Enumerable.Empty<SelectorStringActionBuilder.ModeSelectorStringBuilderDelegate>())
            {
                action(this, baseSelectorString, ref selector);
            }
            value = selector;
            return 0;
        }

        /// <summary>For a snapshot result, adds the snapshot's result specifier.</summary>
        public void GetSnapshotStringSpecifiers(IDictionary<string, int> selectorStringDictionary, ref string selectorString)
        {
            if (CurrentResult.IsSnapshot())
            {
                selectorString = SelectorStringUtility.AppendSelectorString(selectorString, "result::" + CurrentResult.SnapshotResultName);
            }
        }

        public int Initiate()
        {
            var settings = ReadSettings(SignalSelector);
            _session.Initiate(PersonalityID, SignalSelector, CurrentResult.ResultName, Value(SignalSelector, SpectrumMode.TriggerTypeId) == (int)RFmxInstrMXTriggerType.Software);
            Signal.PendingTrace = settings.Enabled ? ComputeSpectrum(settings) : new Spectrum<float>(0);
            Signal.PendingOverload = settings.Enabled && settings.ToneLevel > settings.ReferenceLevel;
            return 0;
        }

        public void AnalyzeIQWaveform(ComplexWaveform<ComplexSingle> waveform)
        {
            var data = (waveform ?? throw new ArgumentNullException(nameof(waveform), "No IQ waveform was read.")).GetRawData().Take(MaximumIQSamples).ToArray();
            int count = data.Length;
            double binWidth = 1 / waveform.PrecisionTiming.SampleInterval.TotalSeconds / count;
            var samples = new float[count];
            for (int k = 0; k < count; k++)
            {
                double real = 0, imaginary = 0, omega = -2 * Math.PI * (k - count / 2) / count;
                for (int t = 0; t < count; t++)
                {
                    real += data[t].Real * Math.Cos(omega * t) - data[t].Imaginary * Math.Sin(omega * t);
                    imaginary += data[t].Real * Math.Sin(omega * t) + data[t].Imaginary * Math.Cos(omega * t);
                }
                // Peak volts into 50 ohm: P[mW] = |v|^2 / (2 * 50) * 1000.
                samples[k] = (float)(10 * Math.Log10(10 * (real * real + imaginary * imaginary) / ((double)count * count)));
            }
            var spectrum = new Spectrum<float>(count)
            {
                StartFrequency = Value(SignalSelector, SpectrumMode.CenterFrequencyId) - count / 2 * binWidth,
                FrequencyIncrement = binWidth,
                ChannelName = SpectrumMode.Name,
            };
            spectrum.Append(samples);
            AnalyzeSpectrumWaveform(spectrum);
        }

        public void AnalyzeSpectrumWaveform(Spectrum<float> spectrum)
        {
            (Signal.Trace, Signal.PendingTrace) = (spectrum, null);
        }

        /// <summary>Timeout in seconds: 0 polls, -1 waits without limit; a running measurement throws the driver's -380401.</summary>
        public int WaitForMeasurementComplete(double timeout, IInstrumentNotificationCollection notificationCollection)
        {
            Complete(timeout);
            var warnings = _unreportedWarnings;
            _unreportedWarnings = 0;
            return warnings;
        }

        public int ResetAttribute(string selectorString, int identifier) => _session.ResetAttribute(selectorString, (RFmxInstrMXPropertyId)identifier);

        public int ConfigureFrequencyStartStop(string selectorString, double startFrequency, double stopFrequency)
        {
            if (!(stopFrequency >= startFrequency))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidFrequencyRange, $"Stop frequency {stopFrequency} Hz is below start frequency {startFrequency} Hz.");
            }
            _session.SetAttributeDouble(SignalSelector, SpectrumMode.CenterFrequencyId, (startFrequency + stopFrequency) / 2);
            return _session.SetAttributeDouble(SignalSelector, SpectrumMode.SpanId, stopFrequency - startFrequency);
        }

        public int ImportGenerationConfiguration(string filePath) => throw new NotSupportedException("The spectrum mode does not import generation configurations.");

        public bool IsMeasurementDone()
        {
            try
            {
                Complete(0);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int EnableDefaultMeasurement()
        {
            _session.CreateSignalConfiguration(PersonalityID, SelectorStringUtility.GetUnqualifiedSignalName(ActiveSignalName));
            return _session.SetAttributeBool(SignalSelector, SpectrumMode.MeasurementEnabledId, true);
        }

        /// <summary>Measures the peak at the highest reference level over the bandwidth (the span when 0), then sets the reference level to the peak plus a margin.</summary>
        public void AutoLevel(double measurementInterval, double measurementBandwidth)
        {
            if (!(measurementInterval > 0))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid auto level measurement interval {measurementInterval} s.");
            }
            var settings = ReadSettings(SignalSelector) with { ReferenceLevel = MaximumReferenceLevel, Enabled = true };
            settings = measurementBandwidth > 0 ? settings with { Span = measurementBandwidth } : settings;
            var peak = ComputeSpectrum(settings).Samples.Max();
            var referenceLevel = Math.Clamp(Math.Round(peak + AutoLevelMargin), MinimumReferenceLevel, MaximumReferenceLevel);
            _session.SetAttributeDouble(SignalSelector, SpectrumMode.ReferenceLevelId, referenceLevel);
        }

        public void GetSelectedPorts(out string selectedPorts) => _session.GetAttributeString(SignalSelector, SpectrumMode.SelectedPortsId, out selectedPorts);

        public void SendSoftwareEdgeTrigger() => _session.SendSoftwareEdgeStartTrigger();

        /// <summary>The spectrum of the current result, after waiting for the measurement; a snapshot's spectrum is computed from its settings.</summary>
        public Spectrum<float> FetchSpectrum(double timeout)
        {
            Complete(timeout);
            return CurrentTrace() ?? throw new RFmxInstrMXException(RFmxInstrMXException.UnavailableTrace, "No spectrum has been measured.");
        }

        /// <summary>Moves the marker to the highest peak; numberOfPeaks counts the local maxima at or above the peak threshold.</summary>
        public int PeakSearch(string selectorString, out int numberOfPeaks)
        {
            var trace = CurrentTrace();
            var peaks = FindPeaks(trace);
            numberOfPeaks = peaks.Count;
            if (peaks.Count > 0)
            {
                var samples = trace.Samples;
                ConfigureMarkerXLocation(selectorString, Frequency(trace, peaks.OrderByDescending(index => samples[index]).First()));
            }
            return 0;
        }

        /// <summary>Moves the marker to the next lower peak (NextHigher), or to the nearest peak on its left or right.</summary>
        public int NextPeak(string selectorString, Host.MarkerPeakSearch markerNextPeak, out bool peaksFound)
        {
            var trace = CurrentTrace();
            var samples = trace?.Samples ?? new float[0];
            _session.GetAttributeDouble(selectorString, SpectrumMode.MarkerXId, out double x);
            var peaks = FindPeaks(trace);
            int? next = null;
            if (markerNextPeak == Host.MarkerPeakSearch.NextLeft)
            {
                next = peaks.Where(index => Frequency(trace, index) < x).Select(index => (int?)index).LastOrDefault();
            }
            else if (markerNextPeak == Host.MarkerPeakSearch.NextRight)
            {
                next = peaks.Where(index => Frequency(trace, index) > x).Select(index => (int?)index).FirstOrDefault();
            }
            else if (markerNextPeak == Host.MarkerPeakSearch.NextHigher && samples.Length > 0)
            {
                var level = samples[NearestIndex(trace, x)];
                next = peaks.Where(index => samples[index] < level).OrderByDescending(index => samples[index]).Select(index => (int?)index).FirstOrDefault();
            }
            else if (markerNextPeak == Host.MarkerPeakSearch.Peak)
            {
                PeakSearch(selectorString, out int count);
                next = count > 0 ? NearestIndex(trace, x) : null;
            }
            peaksFound = next.HasValue;
            if (next.HasValue && markerNextPeak != Host.MarkerPeakSearch.Peak)
            {
                ConfigureMarkerXLocation(selectorString, Frequency(trace, next.Value));
            }
            return 0;
        }

        /// <summary>X from the driver; Y is the spectrum at X, or the stored Y for a fixed marker.</summary>
        public int FetchXY(string selectorString, out double xLocation, out double yLocation)
        {
            var trace = CurrentTrace() ?? throw new RFmxInstrMXException(RFmxInstrMXException.UnavailableTrace, "No spectrum has been measured.");
            _session.GetAttributeDouble(selectorString, SpectrumMode.MarkerXId, out xLocation);
            _session.GetAttributeInt(selectorString, SpectrumMode.MarkerTypeId, out int markerType);
            _session.GetAttributeDouble(selectorString, SpectrumMode.MarkerYId, out yLocation);
            yLocation = markerType == 3 || trace.SampleCount == 0 ? yLocation : trace.Samples[NearestIndex(trace, xLocation)];
            return 0;
        }

        public int ConfigureMarkerXLocation(string selectorString, double xLocation) => _session.SetAttributeDouble(selectorString, SpectrumMode.MarkerXId, xLocation);

        public int ConfigureMarkerYLocation(string selectorString, double yLocation) => _session.SetAttributeDouble(selectorString, SpectrumMode.MarkerYId, yLocation);

        /// <summary>Waits for the trigger and the driver's acquisition, then makes the computed spectrum the result.</summary>
        private void Complete(double timeout)
        {
            if (CurrentResult.IsSnapshot() || (Signal.PendingTrace == null && Signal.Trace != null))
            {
                return;
            }
            if (Signal.PendingTrace == null)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.UnavailableTrace, "No measurement has been initiated on this signal.");
            }
            // The driver's acquisition starts at the software start trigger when the trigger type asks for one.
            _session.WaitForAcquisitionComplete(timeout);
            if (Signal.PendingOverload)
            {
                _session.SetWarning(OverloadWarningCode, "The tone is above the reference level; the signal analyzer is overloaded.");
                _unreportedWarnings++;
            }
            (Signal.Trace, Signal.PendingTrace) = (Signal.PendingTrace, null);
        }

        /// <summary>The spectrum and results of the active signal: each signal keeps its own.</summary>
        private SignalState Signal => _signals.TryGetValue(ActiveSignalName, out var state) ? state : _signals[ActiveSignalName] = new SignalState();

        /// <summary>Another driver session holds none of the signals' spectra.</summary>
        private void UseSession(RFmxInstrMX instrSession)
        {
            if (!ReferenceEquals(_session, instrSession))
            {
                _signals.Clear();
            }
            _session = instrSession;
        }

        private Spectrum<float> CurrentTrace() => CurrentResult.IsSnapshot() ? ComputeSpectrum(ReadSettings(ResultSelector)) : Signal.Trace;

        /// <summary>A value the signal holds in the driver, or the personality's default when nobody has set it.</summary>
        private double Value(string selector, int identifier)
        {
            _session.GetAttributeAuthor(selector, identifier, out var author);
            if (author == RFmxInstrMXAttributeAuthor.Default)
            {
                return SpectrumMode.Defaults[identifier];
            }
            _session.GetAttributeDouble(selector, identifier, out double value);
            return value;
        }

        private Settings ReadSettings(string selector) => new Settings(
            Value(selector, SpectrumMode.CenterFrequencyId), Value(selector, SpectrumMode.SpanId), Value(selector, SpectrumMode.ReferenceLevelId),
            Value(selector, SpectrumMode.RbwId), Value(selector, SpectrumMode.ToneFrequencyId), Value(selector, SpectrumMode.ToneLevelId),
            Value(selector, SpectrumMode.PeakThresholdId), Value(selector, SpectrumMode.MeasurementEnabledId) != 0);

        private static Spectrum<float> ComputeSpectrum(Settings settings)
        {
            double rbw = Math.Max(settings.Rbw, 1), span = Math.Max(settings.Span, 0);
            double step = Math.Max(rbw, span / (MaximumPoints - 1));
            int count = (int)Math.Floor(span / step + 1e-9) + 1;
            double start = settings.CenterFrequency - span / 2;
            double noise = Math.Pow(10, (settings.ReferenceLevel - NoiseFloorBelowReferenceLevel) / 10), tone = Math.Pow(10, settings.ToneLevel / 10);
            var samples = new float[count];
            for (int i = 0; i < count; i++)
            {
                double offset = (start + i * step - settings.ToneFrequency) / rbw;
                samples[i] = (float)(10 * Math.Log10(noise + tone * Math.Exp(-4 * Math.Log(2) * offset * offset)));
            }
            var spectrum = new Spectrum<float>(count) { StartFrequency = start, FrequencyIncrement = step, ChannelName = SpectrumMode.Name };
            spectrum.Append(samples);
            return spectrum;
        }

        /// <summary>Indices of the local maxima (a run of equal samples counts once, at its middle) at or above the peak threshold; a flat trace has none.</summary>
        private List<int> FindPeaks(Spectrum<float> trace)
        {
            var peaks = new List<int>();
            var samples = trace?.Samples ?? new float[0];
            double threshold = Value(SignalSelector, SpectrumMode.PeakThresholdId);
            for (int first = 0, last; first < samples.Length; first = last + 1)
            {
                for (last = first; last + 1 < samples.Length && samples[last + 1] == samples[first]; last++)
                {
                }
                bool aboveLeft = first == 0 || samples[first - 1] < samples[first];
                bool aboveRight = last == samples.Length - 1 || samples[last + 1] < samples[first];
                if (aboveLeft && aboveRight && (first > 0 || last < samples.Length - 1) && samples[first] >= threshold)
                {
                    peaks.Add((first + last) / 2);
                }
            }
            return peaks;
        }

        private static double Frequency(Spectrum<float> trace, int index) => trace.StartFrequency + index * trace.FrequencyIncrement;

        private static int NearestIndex(Spectrum<float> trace, double frequency) => trace.FrequencyIncrement > 0
            ? (int)Math.Clamp(Math.Round((frequency - trace.StartFrequency) / trace.FrequencyIncrement), 0, trace.SampleCount - 1)
            : 0;

        private sealed class SignalState
        {
            public Spectrum<float> Trace, PendingTrace;
            public bool PendingOverload;
            public Result Result = new Result(string.Empty, ResultType.ActiveResult);
        }

        private sealed record Settings(double CenterFrequency, double Span, double ReferenceLevel, double Rbw, double ToneFrequency, double ToneLevel, double PeakThreshold, bool Enabled);
    }
}
