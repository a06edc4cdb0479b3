/*
 * Runs each test on one Host instance with commands sent one at a time, so session, debug and
 * monitor state persists between Execute calls within a test. Monitor builds the common scene: a
 * standalone client commits a 2.5 GHz measurement, leaves 3 GHz set, opens a debug session and
 * closes, then a monitoring client turns monitoring on and polls. Each test uses its own device
 * name so that the Session lookup finds only its own session.
 */
using System.IO;
using System.Linq;
using Example;
using NationalInstruments.RFmx.InstrMX;
using StandInMode;
using Xunit;

namespace Tests
{
    /// <summary>Monitor and debug mode from the host example: a standalone client measures, a program holds a debug session, a monitoring client watches.</summary>
    public class MonitorTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh writer and Host.
        /// </summary>
        private readonly StringWriter _output = new StringWriter();
        private readonly Host _host;

        public MonitorTests()
        {
            _host = new Host(_output);
        }

        /// <summary>The standalone client measures at 2.5 GHz and leaves 3 GHz set; then it closes and a monitoring client joins the debug session.</summary>
        private void Monitor(string device) => Execute("instrument rfsigan", $"device {device}", "open hardware", "mode Spectrum",
            "set Spectrum_CenterFrequency 2.5e9", "commit", "start", "wait", "set Spectrum_CenterFrequency 3e9",
            "debug-session open", "close", "monitor-client", "monitor on", "monitor-status", "poll");

        private void Execute(params string[] commands)
        {
            foreach (var command in commands)
            {
                // Commands go to the same host one by one, unlike HostTests.Run, which builds a
                // new host for a whole script.
                _host.Execute(command);
            }
        }

        /// <summary>
        /// Single throws when no open session, or more than one, has this resource name.
        /// </summary>
        private static RFmxInstrMX Session(string device) => RFmxInstrMX.OpenSessions.Single(session => session.ResourceName == device);

        [Fact]
        public void MonitoringClientReadsTheSnapshotOfTheStandaloneMeasurement()
        {
            Monitor("J11Snapshot");
            // The value is read between read and end-read. The expected 2.5 GHz is the committed
            // measurement's value, not the 3 GHz set afterwards.
            Execute("read", "get Spectrum_CenterFrequency", "end-read", "debug-session close", "close");

            var output = _output.ToString();
            Assert.Contains("debug status Enabled, ActiveMonitor", output);
            Assert.Contains("reading snapshot (validated True)", output);
            Assert.Contains("Spectrum_CenterFrequency = 2500000000 Hz", output);
            Assert.DoesNotContain("error", output);
        }

        [Fact]
        public void MonitorModeOffReturnsToTheStandaloneCommit()
        {
            Monitor("J11Off");
            Execute("mode Spectrum", "set Spectrum_Span 2e6", "commit");
            // While monitoring, the commit is expected to leave the signal Uncommitted. After the
            // debug session is closed and monitoring turned off, the same commit must reach
            // Committed.
            Session("J11Off").GetSignalConfigurationState(string.Empty, SpectrumMode.Personality, out var monitoring, out _);
            Execute("debug-session close", "monitor off", "monitor-status", "commit");
            Session("J11Off").GetSignalConfigurationState(string.Empty, SpectrumMode.Personality, out var standalone, out _);
            Execute("close");

            Assert.Equal(RFmxInstrMXSignalConfigurationState.Uncommitted, monitoring);
            Assert.Equal(RFmxInstrMXSignalConfigurationState.Committed, standalone);
            Assert.Contains("monitor mode Off, debug status Off, StandAlone", _output.ToString());
        }

        /// <summary>A client that turned monitoring on with no debug session waits; the host's poll tells it when a program opens one, and it unregisters at its end.</summary>
        [Fact]
        public void WaitingMonitorSeesTheDeviceAppear()
        {
            // device-changed is run before and after the debug session opens. The expected False
            // then True shows the waiting client seeing the device appear.
            Execute("instrument rfsigan", "device J11Wait", "open hardware", "monitor on", "monitor-status", "device-changed",
                "debug-session open", "device-changed", "debug-session close", "unregister");

            var output = _output.ToString();
            Assert.Contains("debug status WaitingForSessions, WaitingForSessions", output);
            // Substring(22) removes the 22-character prefix 'device state changed: ' and leaves
            // just the state.
            Assert.Equal(new[] { "False", "True" }, output.Split('\n').Where(line => line.StartsWith("device state changed: ")).Select(line => line.Trim().Substring(22)));
            Assert.Contains("snapshot interest in J11Wait: False", output);
        }

        [Fact]
        public void InvalidSessionWhileMonitoringIsReported()
        {
            Monitor("J11Invalid");
            var session = Session("J11Invalid");
            // Close is repeated until the session reports that it is disposed, so the monitor is
            // left holding a session that is no longer valid.
            while (!session.IsDisposed)
            {
                session.Close();
            }

            // Only output printed after this point is checked, so nothing from the setup can
            // satisfy the assertions.
            var before = _output.ToString().Length;
            Execute("poll");

            Assert.Contains("error:", _output.ToString().Substring(before));
            Assert.Contains("Error code: -379900", _output.ToString().Substring(before));
        }
    }
}
