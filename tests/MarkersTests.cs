/*
 * Runs the host on a measured Spectrum session with a tone at 1.0002 GHz. The tests check peak
 * search, marker placement, notifications when no peaks are found, software start triggering, and
 * auto-level. Every script starts with the Measured commands and ends with close, so no session
 * stays open afterwards.
 */
using System.Linq;
using NationalInstruments.RFmx.InstrMX;
using Xunit;

namespace Tests
{
    public class MarkersTests
    {
        private static readonly string[] Measured = { "device demo", "open simulated", "mode Spectrum", "set Spectrum_ToneFrequency 1.0002e9", "commit", "start", "wait" };

        private static string Run(params string[] commands) => HostTests.Run(Measured.Concat(commands).Append("close").ToArray());

        [Fact]
        public void PeakSearchPutsTheMarkerOnTheToneAndKeepsTheResult()
        {
            // Peak search lands on the tone, reading -20.00. Moving the marker to 1.0001 GHz reads
            // -80.00 there. The status check then confirms that the earlier measurement is still
            // reported as complete.
            var output = Run("peak 0", "fetch 0", "marker 0 x 1.0001e9", "fetch 0", "status");

            Assert.Contains("marker0: x = 1000200000, y = -20.00", output);
            Assert.Contains("marker0: x = 1000100000, y = -80.00", output);
            Assert.Contains("> status\nmeasurement Complete", output.Replace("\r", string.Empty));
            Assert.DoesNotContain("notification", output);
        }

        [Fact]
        public void PeakSearchOnATraceWithoutPeaksRaisesTheNotification()
        {
            // With a peak threshold of 0 and a new measurement, both the peak search and the
            // search to the right are expected to raise the no-peaks notification.
            var output = Run("set Spectrum_PeakThreshold 0", "commit", "start", "wait", "peak 0", "next 0 right");

            // Splitting on the notification text gives one more piece than there are matches,
            // hence the minus one.
            Assert.Equal(2, output.Split("notification Message: NoPeaksFoundWarningTitle: NoPeaksFoundWarningMessage").Length - 1);
        }

        [Fact]
        public void SoftwareStartTriggerEndsTheWaitOfAMeasurement()
        {
            // With a software trigger the measurement stays InProgress until 'trigger start' is
            // sent. The trigger type is set back to None before close.
            var output = Run("set Spectrum_TriggerType Software", "commit", "start", "status", "trigger start", "status", "set Spectrum_TriggerType None");

            Assert.Contains("measurement InProgress\n> trigger start\nsoftware start trigger sent\n> status\nmeasurement Complete", output.Replace("\r", string.Empty));
        }

        [Fact]
        public void AutoLevelSetsTheReferenceLevelFromTheSignalOrWarns()
        {
            // The first auto-level is expected to set the reference level to -10 dBm. The second,
            // with 0 as its first argument, is expected to end in the failed warning instead.
            var output = Run("autolevel 0.01 0", "get Spectrum_ReferenceLevel", "autolevel 0 0");

            Assert.Contains("Spectrum_ReferenceLevel = -10 dBm", output);
            Assert.Contains("notification Warning: AutoLevelFailedMessage", output);
        }
    }
}
