/*
 * Builds attributes through AttributeFactory, adds them to the example host's private attribute
 * list, drives them with host commands, and reads the results straight from the simulated
 * RFmxInstrMX session. The constructor opens a simulated session in Spectrum mode and uses
 * reflection to get the host's _attributes and _operations. Any attribute added to that list is
 * then reachable by the host's set, get and attrs commands. Run clears the shared StringWriter
 * before each batch, so it returns only that batch's output. Driver and Author read the session by
 * identifier, which lets a test check what a command actually wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NationalInstruments;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.RFmx.InstrMX;
using StandInMode;
using Xunit;
using static NationalInstruments.InstrumentFramework.AttributeAccess;
using static NationalInstruments.InstrumentFramework.UpdateBehavior;
using Range = NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Range;
using HostSide = NationalInstruments.InstrumentFramework.RFSigAn;
using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;
using IDriverOperations = NationalInstruments.InstrumentFramework.RFmx.RFSigAn.IDriverOperations;

namespace Tests
{
    /// <summary>Attributes made through AttributeFactory as a mode makes them, in the example host's list on a simulated session of the stand-in mode.</summary>
    public sealed class AttributeFactoryTests : IDisposable
    {
        /// <summary>
        /// Factory attributes share the Spectrum mode's selector map, so their selector strings
        /// match those the mode builds for its own attributes.
        /// </summary>
        private static readonly Dictionary<string, int> Signal = SpectrumMode.SignalSelector;
        private readonly DefaultStateChecker _checker = new DefaultStateChecker();
        private readonly StringWriter _output = new StringWriter();
        private readonly Example.Host _host;
        private readonly List<IDriverAttribute> _attributes;
        private readonly IDriverOperations _operations;
        private readonly RFmxInstrMX _session;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with its own host and
        /// simulated session.
        /// </summary>
        public AttributeFactoryTests()
        {
            _host = new Example.Host(_output);
            _host.Run(new StringReader("device demo\nopen simulated\nmode Spectrum"));
            _attributes = Field<List<IDriverAttribute>>("_attributes");
            _operations = (IDriverOperations)Field<HostSide.IDriverOperations>("_operations");
            // The session opened by the script above is taken as the last entry in OpenSessions.
            _session = RFmxInstrMX.OpenSessions.Last();
        }

        public void Dispose()
        {
            // One test enables this toggle, and it is reset here so that later tests start with it
            // off.
            FeatureToggleSupport.SetFeatureEnabled(IFRFSigAnFeatureToggles.RFmxSM2Features, false);
            _host.Execute("close");
        }

        [Fact]
        public void ScalarKindsWriteTheDriverAndReadItBack()
        {
            // Each factory attribute gets its own identifier in the 0x2000xx series, so Driver can
            // read back exactly the value that attribute wrote.
            Add(AttributeFactory.CreateDoubleAttribute(ReadWrite, Configure, 0x200001, Signal, true, false, "Double", "Factory_Double", "", _checker, 5, new DefaultMetricUnitsChecker(Units.Hertz), new DefaultDoubleRangeChecker(0, 1e9), new FrequencyFormatter()));
            Add(AttributeFactory.CreateIntegerAttribute(ReadWrite, Configure, 0x200002, Signal, true, false, "Integer", "Factory_Integer", "", _checker, 3, new DefaultIntegerUnitsChecker(Units.None), new DefaultIntegerRangeChecker(0, 10)));
            Add(AttributeFactory.CreateIntegerCoercibleAttribute(ReadWrite, Configure, 0x200003, Signal, true, false, "Coercible", "Factory_Coercible", "", _checker, 1, new DefaultIntegerUnitsChecker(Units.None), new Range(1, 4)));
            Add(AttributeFactory.CreateBooleanAttribute(ReadWrite, Configure, 0x200004, Signal, true, false, "Boolean", "Factory_Boolean", "", _checker, false));
            Add(AttributeFactory.CreateBooleanEnumAttribute(ReadWrite, Configure, 0x200005, Signal, true, false, "Boolean Enum", "Factory_BooleanEnum", "", _checker, false));
            Add(AttributeFactory.CreateStringAttribute(ReadWrite, Configure, 0x200006, Signal, true, false, "String", "Factory_String", "", _checker, "x"));
            Add(AttributeFactory.CreateMeasurementEnabledAttribute(ReadWrite, RequiresCommit, 0x200007, 0x200008, Signal, true, false, "Enabled", "Factory_Enabled", "", _checker, false));
            // The read-only sum covers the integer and coercible identifiers: after the sets below
            // it is 7 + 4 = 11.
            Add(AttributeFactory.CreateCumulativeIntegerAttribute(ReadOnly, Configure, new[] { 0x200002, 0x200003 }, Signal, true, "Sum", "Factory_Sum", "", _checker, 0));

            Assert.Contains("Factory_Double = 2500000 Hz", Run("set Factory_Double 2.5e6"));
            // 9 lies above Range(1, 4), so it is coerced to 4, and that 4 is the value checked in
            // the driver below.
            Assert.Contains("Factory_Coercible = 4", Run("set Factory_Coercible 9"));
            Run("set Factory_Integer 7", "set Factory_Boolean True", "set Factory_BooleanEnum True", "set Factory_String hello", "set Factory_Enabled True");
            // The boolean enum kind stores True as the integer 1, whereas the plain boolean kind
            // stores a bool.
            Assert.Equal((2.5e6, 7, 4, true, 1, "hello"), (Driver<double>(0x200001), Driver<int>(0x200002), Driver<int>(0x200003), Driver<bool>(0x200004), Driver<int>(0x200005), Driver<string>(0x200006)));
            // The measurement-enabled kind writes both of its identifiers, 0x200007 and 0x200008.
            Assert.True(Driver<bool>(0x200007) && Driver<bool>(0x200008));
            Assert.Contains("Factory_Sum = 11", Run("get Factory_Sum"));

            // These writes go straight to the session and bypass the host, which shows that get
            // reads the driver and not a cached value.
            _session.SetAttributeDouble(string.Empty, 0x200001, 1.25e6);
            _session.SetAttributeInt(string.Empty, 0x200005, 0);
            _session.SetAttributeString(string.Empty, 0x200006, "world");
            // The expected text includes the "> get" echo lines, so the three gets must print in
            // this order with nothing between them.
            Assert.Contains("Factory_Double = 1250000 Hz\n> get Factory_BooleanEnum\nFactory_BooleanEnum = False\n> get Factory_String\nFactory_String = world", Run("get Factory_Double", "get Factory_BooleanEnum", "get Factory_String"));
        }

        [Fact]
        public void EnumKindsWriteTheirValueAndTheDefaultsTheyImply()
        {
            // The enum map has no entry for 1, and "High" writes driver value 2.
            Add(AttributeFactory.CreateEnumAttribute(ReadWrite, Configure, 0x200011, Signal, true, false, "Enum", "Factory_Enum", "", _checker, new Dictionary<long, string> { { 0, "Low" }, { 2, "High" } }, 0L));
            Add(AttributeFactory.CreateTriggerTypeAttribute(0x200012, Signal, "Factory_TriggerType", "", (int)RFmxInstrMXTriggerType.None, 0x200013, 0x200014));
            var path = Add(AttributeFactory.CreateSelectedPathAttribute(0x200015, Signal, "Factory_Path", "Path", _checker));

            Run("set Factory_Enum High", "set Factory_TriggerType Digital Edge");
            // Setting the trigger type to Digital Edge also writes "PXI_Trig0" to the source
            // identifier 0x200013 given to the factory.
            Assert.Equal((2, (int)RFmxInstrMXTriggerType.DigitalEdge, "PXI_Trig0"), (Driver<int>(0x200011), Driver<int>(0x200012), Driver<string>(0x200013)));
            _session.SetAttributeInt(string.Empty, 0x200011, 0);
            Assert.Contains("Factory_Enum = Low", Run("get Factory_Enum"));

            // Start and advance trigger types write a default digital edge source, which the checker then shows; the LO source goes to both LOs.
            var source = Find(InstrAttributeTag.Start_Trigger_DigitalEdge_Source.ToString());
            Assert.False(source.Viewable);
            Run("set Start_TriggerType Digital Edge", "set Advance_TriggerType Digital Edge", "set LO_CommonLOSource Onboard");
            Assert.True(source.Viewable);
            Assert.Equal((1, "PXI_Trig0", 1), (Driver<int>(98), Driver<string>((int)RFmxInstrMXPropertyId.TriggerDigEdgeSource), Driver<int>(103)));
            // Identifier 59 is read once with the LO 1 selector and once with the LO 2 selector,
            // and both must hold the common value Onboard.
            Assert.Equal(new[] { "Onboard", "Onboard" }, new[] { 1, 2 }.Select(lo => Driver<string>(59, RFmxInstrMX.BuildLOString(string.Empty, lo))));

            // The selected path is available only with its feature toggle; it then offers the driver's paths.
            Assert.False(path.Available);
            // The paths are added after the toggle is enabled; the expected text comes from the
            // set command, because the get runs first.
            FeatureToggleSupport.SetFeatureEnabled(IFRFSigAnFeatureToggles.RFmxSM2Features, true);
            _session.AvailablePaths.AddRange(new[] { "PathA", "PathB" });
            Assert.Contains("Factory_Path = PathB", Run("get Factory_Path", "set Factory_Path PathB"));
            Assert.True(path.Available && path.Viewable);
            Assert.Equal("PathB", Driver<string>(0x200015));
        }

        // Fetch delegates as a mode writes them: they read the spectrum that the stand-in mode measured.
        private static Spectrum<float> Measured(IDriverOperations operations, double timeout) => ((SpectrumModeOperations)operations.ModeOperations).FetchSpectrum(timeout);

        /// <summary>
        /// The measured samples are reused unchanged as the waveform's Y values.
        /// </summary>
        private static AnalogWaveform<float> Waveform(Spectrum<float> spectrum) => new AnalogWaveform<float>(spectrum.Samples, new PrecisionWaveformTiming(new PrecisionTimeSpan(1e-6), DateTime.Now, new PrecisionTimeSpan(2e-6)));

        /// <summary>
        /// Each magnitude becomes the real part, with an imaginary part of zero, and the timing is
        /// copied from Waveform.
        /// </summary>
        private static GenericWaveform<ComplexSingle> IQ(Spectrum<float> spectrum) => new GenericWaveform<ComplexSingle>(spectrum.Samples.Select(v => new ComplexSingle(v, 0)).ToArray(), Waveform(spectrum).PrecisionTiming);

        /// <summary>
        /// X values are StartFrequency + i × FrequencyIncrement; for example, a start of 999.5 MHz
        /// with a 1 kHz step puts index 2 at 999.502 MHz.
        /// </summary>
        private static HostSide.PointWaveform Points(Spectrum<float> spectrum) => new HostSide.PointWaveform(
            Enumerable.Range(0, spectrum.SampleCount).Select(i => spectrum.StartFrequency + i * spectrum.FrequencyIncrement).ToArray(), spectrum.Samples.Select(v => (double)v).ToArray());

        [Fact]
        public void ArrayAndTraceKindsReadTheMeasuredData()
        {
            // The array starts at the default {1}, with one digit after the decimal point when it
            // is shown.
            var array = (DoubleArrayAttribute)Add(AttributeFactory.CreateDoubleArrayAttribute(ReadWrite, Configure, 0x200021, Signal, true, false, "Array", "Factory_Array", "", _checker, new double[] { 1 }, 0,
                new NoCoercionStrategy(), new DefaultMetricUnitsChecker(Units.Hertz), new DefaultDoubleRangeChecker(0, 1e9), 1, DoubleFormattingMode.DigitsAfterDecimal));
            array.CurrentValue = new[] { 1e3, 2e3 };
            // Configure is called directly instead of through a host command; it writes
            // CurrentValue to identifier 0x200021.
            array.Configure(_operations);
            Assert.Equal(new[] { 1e3, 2e3 }, Driver<double[]>(0x200021));
            _session.SetAttributeDoubleArray(string.Empty, 0x200021, new[] { 5e3 });
            // 5e3 prints as "5000.0" because the formatting keeps one digit after the decimal
            // point.
            Assert.Contains("Factory_Array = 5000.0", Run("get Factory_Array"));

            // The array kinds take a single-element selector builder, so each fetch delegate
            // receives a selector array.
            var (dBm, volts, one) = (new DefaultMetricUnitsChecker(Units.Dbm), new DefaultMetricUnitsChecker(Units.Volts), new SingleElementSelectorStringsBuilder(Signal));
            // Seven trace kinds, each with a fetch delegate that returns 0 and fills its output
            // from the same measured spectrum.
            var traces = new[]
            {
                AttributeFactory.CreateFloatSpectrumAttribute(ReadOnly, Manual, 0, Signal, true, "Spectrum", "Factory_Spectrum", "", _checker,
                    (IDriverOperations o, string s, double t, ref Spectrum<float> data) => { data = Measured(o, t); return 0; }, dBm),
                AttributeFactory.CreateFloatSpectrumArrayAttribute(ReadOnly, Manual, 0, Signal, true, "Spectra", "Factory_Spectra", "", _checker, one,
                    (IDriverOperations o, string[] s, double t, out Spectrum<float>[] data) => { data = new[] { Measured(o, t) }; return 0; }, dBm),
                AttributeFactory.CreateFloatWaveformAttribute(ReadOnly, Manual, 0, Signal, true, "Waveform", "Factory_Waveform", "", _checker,
                    (IDriverOperations o, string s, double t, ref AnalogWaveform<float> data) => { data = Waveform(Measured(o, t)); return 0; }, volts),
                AttributeFactory.CreateFloatWaveformArrayAttribute(ReadOnly, Manual, 0, Signal, true, "Waveforms", "Factory_Waveforms", "", _checker, one,
                    (IDriverOperations o, string[] s, double t, out AnalogWaveform<float>[] data) => { data = new[] { Waveform(Measured(o, t)) }; return 0; }, volts),
                AttributeFactory.CreateComplexSingleArrayAttribute(ReadOnly, Manual, 0, Signal, true, "IQ", "Factory_IQ", "", _checker, one,
                    (IDriverOperations o, string[] s, double t, out IEnumerable<GenericWaveform<ComplexSingle>> data) => { data = new[] { IQ(Measured(o, t)) }; return 0; }, volts, new[] { "IQ" }),
                AttributeFactory.CreatePointWaveformAttribute(ReadOnly, Manual, 0, Signal, true, "Points", "Factory_Points", "", _checker,
                    (IDriverOperations o, string s, double t, ref HostSide.PointWaveform data) => { data = Points(Measured(o, t)); return 0; }, Units.Hertz, dBm),
                AttributeFactory.CreatePointWaveformArrayAttribute(ReadOnly, Manual, 0, Signal, true, "Point Sets", "Factory_PointSets", "", _checker, one, Units.Hertz,
                    (IDriverOperations o, string[] s, double t, out IEnumerable<HostSide.PointWaveform> data) => { data = new[] { Points(Measured(o, t)) }; return 0; }, dBm),
            }.Cast<IRFmxTraceAttribute>().ToList();
            // Each trace is state-checked with null capabilities before anything has been
            // measured.
            traces.ForEach(trace => Add(trace).CheckState(_attributes, null));
            Assert.All(traces, trace => Assert.False(trace.SamplesAvailable));

            // A measurement must be committed, started and waited for before Query can fetch
            // samples.
            Run("commit", "start", "wait");
            traces.ForEach(trace => trace.Query(_operations));
            Assert.All(traces, trace => Assert.True(trace.SamplesAvailable));
            // The Y units follow the checker passed to each factory: dBm for the spectrum and
            // point kinds, and volts for the waveform and IQ kinds.
            Assert.Equal(new[] { "dBm", "dBm", "V", "V", "V", "dBm", "dBm" }, traces.Select(trace => trace.YAxisUnits.UnitsLabel));
            // The single and array waveform kinds wrap the same data, so their initial marker X
            // must match.
            Assert.Equal(traces[2].GetInitialMarkerXLocation(), traces[3].GetInitialMarkerXLocation());

            // A zero span measures one point: the initial marker sits on it.
            Run("set Spectrum_Span 0", "commit", "start", "wait");
            // Only the two spectrum kinds are queried again after the zero-span measurement.
            traces.Take(2).ToList().ForEach(trace => trace.Query(_operations));
            var point = ((HostSide.FloatSpectrumAttribute)traces[0]).CurrentValue.Samples.Single();
            Assert.Equal(new double[] { point, point }, traces.Take(2).Select(trace => trace.GetInitialMarkerYLocation()));
        }

        [Fact]
        public void MarkerKindsFollowTheMeasuredTrace()
        {
            // The trace must hold measured data before a marker is turned on and a peak search is
            // run.
            Run("commit", "start", "wait", "get Spectrum_Trace");
            Assert.Contains("Spectrum_MarkerType = Normal", Run("set Spectrum_MarkerType Normal"));
            Assert.True(Find(SpectrumMode.MarkerXTag).Viewable && Find(SpectrumMode.MarkerYTag).Viewable);
            Assert.False(Find(SpectrumMode.ReferenceMarkerTag).Viewable);

            Run("set Spectrum_PeakSearch Peak");
            // The marker X identifier is read with the "marker0" selector, which is the selector
            // the mode's first marker uses.
            Assert.Equal(1e9 + 100e3, Driver<double>(SpectrumMode.MarkerXId, "marker0"));
            Assert.Contains("Spectrum_MarkerX = 1000100000 Hz", Run("get Spectrum_MarkerX"));
            // The pattern accepts any value starting with -19.99, so small differences in the
            // measured level do not fail the test.
            Assert.Matches(@"Spectrum_MarkerY = -19\.99\d* dBm", Run("get Spectrum_MarkerY"));

            Run("set Spectrum_MarkerType Off");
            Assert.False(Find(SpectrumMode.MarkerXTag).Viewable);
            // Turning the marker off puts authorship of marker X back to Default.
            Assert.Equal(RFmxInstrMXAttributeAuthor.Default, Author(SpectrumMode.MarkerXId, "marker0"));
        }

        [Fact]
        public void StartAndStopFrequencyConfigureCenterAndSpanTogether()
        {
            var range = new DefaultDoubleRangeChecker(0, 26.5e9);
            Add(AttributeFactory.CreateStartFrequencyAttribute(Signal, "Start", "Factory_Start", "", "Factory_Stop", SpectrumMode.CenterFrequencyId, SpectrumMode.SpanId, range, new FrequencyFormatter()));
            Add(AttributeFactory.CreateStopFrequencyAttribute(Signal, "Stop", "Factory_Stop", "", "Factory_Start", SpectrumMode.CenterFrequencyId, SpectrumMode.SpanId, range, new FrequencyFormatter()));

            // attrs runs twice, so the second listing shows the values after the gets. 999.5 MHz
            // and 1000.5 MHz imply a center of 1 GHz and a span of 1 MHz.
            var shown = Run("attrs", "get Factory_Start", "get Factory_Stop", "attrs");
            Assert.Contains("Factory_Start | Start | 999500000 Hz | visible=True enabled=True", shown);
            Assert.Contains("Factory_Stop | Stop | 1000500000 Hz | visible=True enabled=True", shown);
            Run("set Factory_Stop 1.0025e9");
            // With the start held at 999.5 MHz, a stop of 1002.5 MHz gives a center of (999.5 +
            // 1002.5) / 2 = 1001 MHz and a span of 3 MHz, as asserted.
            Assert.Equal((1.001e9, 3e6), (Driver<double>(SpectrumMode.CenterFrequencyId), Driver<double>(SpectrumMode.SpanId)));
        }

        [Fact]
        public void AutoLevelAndActionKindsChangeTheDriverOnlyWhenAsked()
        {
            Add(AttributeFactory.CreateAutoAttribute(ReadWrite, Configure, Signal, "Auto RBW", "Factory_AutoRbw", "", _checker, SpectrumMode.RbwId, true));
            // The auto state checker follows Factory_AutoRbw, so RBW is disabled while auto is
            // True, and that is its default.
            var rbw = Add(AttributeFactory.CreateDoubleAttribute(ReadWrite, Configure, SpectrumMode.RbwId, Signal, true, false, "RBW", "Factory_Rbw", "", new AutoAttributeStateChecker("Factory_AutoRbw"), 10e3,
                new DefaultMetricUnitsChecker(Units.Hertz), new DefaultDoubleRangeChecker(1, 10e6), new FrequencyFormatter()));
            // attrs is run before Enabled is read, because Enabled is expected to reflect auto's
            // default of True only after the host has listed the attributes.
            Run("attrs");
            Assert.False(rbw.Enabled);
            Run("set Factory_AutoRbw False", "set Factory_Rbw 30e3");
            Assert.Equal((true, 30e3, RFmxInstrMXAttributeAuthor.User), (rbw.Enabled, Driver<double>(SpectrumMode.RbwId), Author(SpectrumMode.RbwId)));
            Run("set Factory_AutoRbw True");
            // Setting auto back to True disables RBW again and returns the driver value's author
            // to Default.
            Assert.Equal((false, RFmxInstrMXAttributeAuthor.Default), (rbw.Enabled, Author(SpectrumMode.RbwId)));

            // Auto level sets the reference level 10 dB above the tone (-20 dBm); both reference level kinds read it back.
            _session.SetAttributeInt(string.Empty, 0x200031, (int)RFmxInstrMXPowerUnits.DBW);
            Add(AttributeFactory.CreateReferenceLevelInDbmUnitAttribute(Signal, "Factory_RefDbm", "", SpectrumMode.ReferenceLevelId));
            Add(AttributeFactory.CreateReferenceLevelInPowerUnitAttribute(Signal, "Factory_RefPower", "", SpectrumMode.ReferenceLevelId, 0x200031));
            Run("set Spectrum_AutoLevel True");
            Assert.Equal(-10, Driver<double>(SpectrumMode.ReferenceLevelId));
            // The dBm kind shows -10.00, and the power-unit kind shows -10 dBm in dBW: -10 - 30 =
            // -40.00.
            Assert.Contains("Factory_RefDbm = -10.00\n> get Factory_RefPower\nFactory_RefPower = -40.00", Run("attrs", "get Factory_RefDbm", "get Factory_RefPower"));

            // A driver action runs on the next configure once the host asks for it, and records a failure.
            var commit = (NationalInstruments.InstrumentFramework.RFmx.RFSigAn.DriverActionAttribute)AttributeFactory.CreateDriverActionAttribute(ReadWrite, Configure, "Commit", "Factory_Commit", "", _checker,
                operations => operations.ValidateConfiguration(), "Commit");
            // An RBW of 1 GHz is written straight to the session so that ValidateConfiguration has
            // a reason to fail.
            _session.SetAttributeDouble(string.Empty, SpectrumMode.RbwId, 1e9);
            // Without PerformAction, Configure does not run the action, so it reports success
            // despite the bad RBW.
            commit.Configure(_operations);
            Assert.True(commit.ConfigurationSuccess);
            commit.PerformAction = true;
            // Once PerformAction is set, the same Configure runs validation; the failure is kept
            // in ConfigurationSuccess and ExceptionMessage.
            commit.Configure(_operations);
            Assert.False(commit.ConfigurationSuccess);
            Assert.StartsWith("The RBW 1000000000 Hz is wider than the span", commit.ExceptionMessage);
        }

        /// <summary>
        /// GetField returns null if the field is not found, so a renamed host field makes this
        /// throw NullReferenceException.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(Example.Host).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_host);

        private T Add<T>(T attribute) where T : IDriverAttribute
        {
            // Adding to the host's own list is what makes the attribute visible to set, get and
            // attrs.
            _attributes.Add(attribute);
            return attribute;
        }

        private IDriverAttribute Find(string tag) => _attributes.First(attribute => attribute.Tag == tag);

        /// <summary>
        /// The buffer is cleared first, so the returned text covers only these lines and their
        /// "&gt; " echoes.
        /// </summary>
        private string Run(params string[] lines)
        {
            _output.GetStringBuilder().Clear();
            Array.ForEach(lines, _host.Execute);
            return _output.ToString();
        }

        /// <summary>
        /// Builds the getter name from T: double becomes GetAttributeDouble, and double[] becomes
        /// GetAttributeDoubleArray. Invoke copies the out value into arguments[2]; the returned
        /// status is ignored.
        /// </summary>
        private T Driver<T>(int identifier, string selector = "")
        {
            var arguments = new object[] { selector, identifier, null };
            var type = typeof(T) == typeof(bool) ? "Bool" : typeof(T) == typeof(int) ? "Int" : typeof(T).Name.Replace("[]", "Array");
            typeof(RFmxInstrMX).GetMethod("GetAttribute" + type).Invoke(_session, arguments);
            return (T)arguments[2];
        }

        /// <summary>
        /// A nonzero status from GetAttributeAuthor is mapped to Invalid, so a failed read cannot
        /// match an expected author.
        /// </summary>
        private RFmxInstrMXAttributeAuthor Author(int identifier, string selector = "") => _session.GetAttributeAuthor(selector, identifier, out var author) == 0 ? author : RFmxInstrMXAttributeAuthor.Invalid;
    }
}
