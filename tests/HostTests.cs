/*
 * Provides the shared Run helper, which feeds commands one per line to a new Host and returns
 * everything it printed. The tests cover the composed factory, debug settings stored for a local
 * device, and a full acquisition cycle, reading RFmxInstrMX.OpenSessions directly where output
 * text is not enough.
 */
using System.IO;
using System.Linq;
using Example;
using NationalInstruments.RFmx.InstrMX;
using StandInMode;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class HostTests
    {
        /// <summary>
        /// Each call builds its own Host and writers, so nothing held by a Host carries over
        /// between calls. Open sessions outlive the host, which is why the first test closes its
        /// session at the end.
        /// </summary>
        internal static string Run(params string[] commands)
        {
            var output = new StringWriter();
            new Host(output).Run(new StringReader(string.Join("\n", commands)));
            return output.ToString();
        }

        [Fact]
        public void ComposedFactoryOpensASessionAndCommitsTheConfiguredValue()
        {
            var output = Run("modes", "device demo", "open simulated", "mode Spectrum", "set Spectrum_CenterFrequency 2.5e9", "commit");

            Assert.Contains("mode Spectrum: Stand-in Spectrum", output);
            Assert.DoesNotContain("error", output);
            // The newest open session is the one this script opened. Reading the attribute and
            // state straight from it proves that the commit reached the session itself.
            var session = RFmxInstrMX.OpenSessions.Last();
            session.GetAttributeDouble(string.Empty, SpectrumMode.CenterFrequencyId, out var centerFrequency);
            Assert.Equal(2.5e9, centerFrequency);
            session.GetSignalConfigurationState(string.Empty, SpectrumMode.Personality, out var state, out _);
            Assert.Equal(RFmxInstrMXSignalConfigurationState.Committed, state);
            Run("device demo", "open simulated", "close");
        }

        [Fact]
        public void LocalDeviceKeepsItsDebugSessionSettingsInTheRegistry()
        {
            // The device is selected a second time before the read, so the reported settings come
            // from storage rather than from a value still held in memory.
            var output = Run("device Local1", "debug-settings enabled on", "device Local1", "debug-settings");

            Assert.EndsWith("debug session supported=False enabled=True out-of-process=False\n", output.Replace("\r", string.Empty));
        }

        [Fact]
        public void ExampleRunsTheAcquisitionCycle()
        {
            // Selecting 'Other OtherInstrument' is expected to fail with the unsupported SFP
            // error. The 1e99 span is expected to appear as 1 GHz. The unknown command 'bogus'
            // only adds an error line.
            var output = Run("modes", "device demo", "device Other OtherInstrument", "open simulated", "mode Spectrum",
                "set Spectrum_CenterFrequency 2e9", "get Spectrum_CenterFrequency", "set Spectrum_Span 1e99", "commit", "start", "wait", "status", "abort", "close", "bogus");

            Assert.Contains("device SimulatedRFSA: model 31121, Demo-RFSA", output);
            Assert.Contains("error: Error: Device doesn't support this SFP.", output);
            Assert.Contains("Spectrum_CenterFrequency = 2000000000 Hz", output);
            Assert.Contains("Spectrum_Span = 1000000000 Hz", output);
            Assert.Contains("measurement Complete", output);
            Assert.Contains("error: Error: unknown command 'bogus'", output);
        }
    }
}
