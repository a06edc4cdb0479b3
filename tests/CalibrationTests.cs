/*
 * Runs host scripts against a simulated session to check de-embedding tables loaded from S2P
 * files, self-calibration and port lists. Each test writes its inputs, runs one script and
 * searches the combined output; two tests also read the last opened session. One test loads a
 * table directly onto a port, and another lets a pin map connection load its file when the port is
 * committed.
 */
using System.IO;
using System.Linq;
using NationalInstruments.RFmx.InstrMX;
using Xunit;

namespace Tests
{
    /// <summary>Self-calibration, de-embedding and ports, run through the host example.</summary>
    public class CalibrationTests
    {
        /// <summary>
        /// The warning that a self-calibration validity check raises; it is searched for on both
        /// sides of the self-calibration.
        /// </summary>
        private const string ValidityWarning = "notification Warning: SelfCalValidityCheckWarningTitle";

        [Fact]
        public void S2pFileLoadsIntoATableThatIsActiveOnThePlane()
        {
            var file = Path.Combine(Path.GetTempPath(), "cable.s2p");
            // A Touchstone file with frequencies in MHz, S-parameters in dB and angle, and a 50 Ω
            // reference, giving two frequency rows of four parameter pairs each.
            File.WriteAllText(file, "! a cable\n# MHz S DB R 50\n100 -30 0 -0.5 -10 -0.5 -10 -30 0\n1000 -25 0 -1 -20 -1 -20 -25 0\n");

            // The last command loads a missing file, which must produce a warning rather than stop
            // the script.
            var output = HostTests.Run("device demo", "open simulated", "mode Spectrum", "set Spectrum_SelectedPorts rf0",
                "s2p " + file + " rf0 PlaneA", "tables PlaneA rf0", "s2p " + file + ".missing rf0 PlaneA");

            Assert.Contains("DeembeddingActiveTableName = PlaneA/cable", output);
            Assert.Contains("DeembeddingStatus = DeembeddingTableLoaded", output);
            Assert.Contains("DeembeddingApplied = True", output);
            // The table is named after the file without its extension and becomes the active table
            // on PlaneA/rf0.
            Assert.Contains("tables on PlaneA/rf0: cable (active: cable)", output);
            Assert.Contains("notification Warning: LoadS2PFailed: S-parameter file not found", output);
        }

        [Fact]
        public void PinMapConnectionLoadsItsS2pFileIntoItsTableWhenItsPortIsCommitted()
        {
            var file = Path.Combine(Path.GetTempPath(), "pa.s2p");
            File.WriteAllText(file, "# MHz S DB R 50\n100 -30 0 -0.5 -10 -0.5 -10 -30 0\n");

            // The pin map is set before the session opens; the table is named from the pin and
            // site, PA_Site0, and loads only once the port is committed.
            var output = HostTests.Run("device demo", "pin PA 0 rf1 " + file, "open simulated", "mode Spectrum", "plane PlaneA on",
                "set Spectrum_SelectedPorts Site0/PA", "commit", "tables PlaneA rf1");

            Assert.Contains("tables on PlaneA/rf1: PA_Site0 (active: PA_Site0)", output);
        }

        [Fact]
        public void SelfCalibrationPassesTheOmittedStepsAndEndsTheValidityWarning()
        {
            // Auto validity checking and the auto interval are turned off, so the explicit
            // settings take effect and the warning appears before self-calibration.
            var output = HostTests.Run("device demo", "open simulated", "mode Spectrum",
                "set Advanced_SelfCalibration_AutoSelfCalValidityCheck False", "set Advanced_SelfCalibration_SelfCalValidityCheck Enabled",
                "set Advanced_SelfCalibration_AutoSelfCalValidityCheckTimeInterval False", "set Advanced_SelfCalibration_SelfCalValidityCheckTimeInterval 3600",
                "commit", "selfcal GainReference,LOSelfCal", "commit");

            // The steps named in the command are the ones recorded as omitted.
            Assert.Equal(RFmxInstrMXSelfCalibrateSteps.GainReference | RFmxInstrMXSelfCalibrateSteps.LOSelfCal, RFmxInstrMX.OpenSessions.Last().LastSelfCalibrateStepsOmitted);
            // parts[0] is the output before self-calibration and parts[1] is the output after it,
            // so the warning must appear only in the first part.
            var parts = output.Split("self-calibrated");
            Assert.Contains(ValidityWarning, parts[0]);
            Assert.DoesNotContain(ValidityWarning, parts[1]);
        }

        [Fact]
        public void AvailablePortsComeFromTheDevice()
        {
            var output = HostTests.Run("device demo", "open simulated", "mode Spectrum", "set Spectrum_SelectedPorts rf1", "ports");

            var devicePorts = RFmxInstrMX.OpenSessions.Last().AvailablePorts;
            // The list must not be empty, otherwise the joined text would match trivially.
            Assert.NotEmpty(devicePorts);
            Assert.Contains("available ports: " + string.Join(", ", devicePorts), output);
            Assert.Contains("selected ports: rf1", output);
            Assert.Contains("Spectrum_SelectedPorts = rf1", output);
        }
    }
}
