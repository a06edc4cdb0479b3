/*
 * Drives the host example through scripted commands to check several round trips: configuration
 * export and import, revert save and load, warnings for configuration files from other SFP
 * versions, and the signal and result lists. Each test passes its commands to the local Run helper
 * and gets back everything the host printed as one string, which the assertions search. Files go
 * into fresh temporary directories.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Configuration and revert files, signals and results through the host example.</summary>
    public class ConfigurationTests
    {
        /// <summary>
        /// Every script first selects the demo device, opens a simulated session and enters
        /// Spectrum mode. The test's own commands follow, and HostTests.Run captures the whole
        /// output.
        /// </summary>
        private static string Run(params string[] commands) =>
            HostTests.Run(new[] { "device demo", "open simulated", "mode Spectrum" }.Concat(commands).ToArray());

        [Fact]
        public void ExportedConfigurationComesBackInANewSessionAndImportedIntoAFreshOne()
        {
            var directory = Directory.CreateTempSubdirectory().FullName;
            // An export target ending in 'cfg-' is expected to be completed with the device name
            // and the .rfmxconfig extension, giving this path. The assertion below looks for this
            // path in the output.
            var file = Path.Combine(directory, "cfg-SimulatedRFSA.rfmxconfig");
            // The last get runs after the session is closed and reopened, and the test expects it
            // to still report 2.5 GHz.
            var exported = Run("set Spectrum_CenterFrequency 2.5e9", $"export {directory}/cfg-", $"export {directory}/cfg.json",
                "close", "session simulated", "get Spectrum_CenterFrequency");
            Assert.Contains("exported " + file, exported);
            Assert.Contains("(format 24.0.0)", exported);
            Assert.EndsWith("Spectrum_CenterFrequency = 2500000000 Hz", exported.Trim());

            // This script runs on a fresh host. The .rfmxconfig import must restore 2.5 GHz. The
            // value is then changed to 3 GHz, and the JSON import must bring 2.5 GHz back.
            var imported = Run($"import {file}", "get Spectrum_CenterFrequency",
                "set Spectrum_CenterFrequency 3e9", $"import {directory}/cfg.json", "get Spectrum_CenterFrequency");

            Assert.DoesNotContain("error", imported);
            // Counting lines rather than using Contains proves that both imports took effect. If
            // the JSON import failed, the second get would show 3 GHz and the count would be 1.
            Assert.Equal(2, imported.Split('\n').Count(line => line.Trim() == "Spectrum_CenterFrequency = 2500000000 Hz"));
        }

        [Fact]
        public void RevertLoadTakesBackTheValuesSavedForRevert()
        {
            var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "revert");
            // Span is saved at 2 MHz and changed to 5 MHz. The revert load must then restore 2
            // MHz, which is the last line printed.
            var output = Run("set Spectrum_Span 2e6", $"revert-save {file}", "set Spectrum_Span 5e6", $"revert-load {file}", "get Spectrum_Span");
            Assert.EndsWith("Spectrum_Span = 2000000 Hz", output.Trim());
        }

        [Fact]
        public void ConfigurationFileOfAnotherSfpVersionGivesTheProjectsWarning()
        {
            var directory = Directory.CreateTempSubdirectory().FullName;
            // Both files declare SFP version 99.0. They differ only in the lowest compatible
            // version (99.0 here, 1.0 below), and the host is expected to give a different warning
            // for each.
            var mismatch = WriteSfpFile(Path.Combine(directory, "mismatch.tdms"), "99.0");
            var higher = WriteSfpFile(Path.Combine(directory, "higher.tdms"), "1.0");
            // The JSON export at 2.7 GHz is appended as the Configuration property of an RFmx
            // group in the 1.0 file. Importing that file must still apply the value after its
            // warning.
            Run("set Spectrum_CenterFrequency 2.7e9", $"export {directory}/cfg.json");
            TdmsTestFile.Write(higher, "RFmx", "Driver", new Dictionary<string, object>(), new float[0],
                new Dictionary<string, object> { ["Configuration"] = File.ReadAllText(Path.Combine(directory, "cfg.json")) }, append: true);

            var output = Run($"import {mismatch}", $"import {higher}", "get Spectrum_CenterFrequency");

            Assert.Contains("warning: ImportConfigurationVersionMismatchMessage", output);
            Assert.Contains("warning: ImportConfigurationHigherVersionMessage", output);
            Assert.Contains("Spectrum_CenterFrequency = 2700000000 Hz", output);
            Assert.DoesNotContain("error", output);
        }

        [Fact]
        public void SignalsAndTheirResultsShowInTheLists()
        {
            // The expected lists show that a bare result or signal command selects the default
            // empty name. They also show that default entries are listed alongside named ones, in
            // the order given below.
            var output = Run("signal Wide", "signals", "result R1", "start", "wait", "result", "signal", "signal Wide", "results");

            Assert.Contains("signals: '', 'Wide' (current 'Wide'); session: SingleSignal of Spectrum, modes Spectrum", output);
            Assert.EndsWith("results: 'R1', '' (current '')", output.Trim());
        }

        /// <summary>A file with the SFP group of a newer plug-in (version 99.0) that this driver (24.0.0) may read from the lowest version on.</summary>
        private static string WriteSfpFile(string path, string lowestCompatibleVersion)
        {
            // The file has an SFP group with one Attributes channel described as
            // Spectrum_AutoLevel, no samples, and the two version strings as properties.
            TdmsTestFile.Write(path, "SFP", "Attributes", new Dictionary<string, object> { ["description"] = "Spectrum_AutoLevel" }, new float[0],
                new Dictionary<string, object> { ["Lowest_Compatible_SFP_Version"] = lowestCompatibleVersion, ["SFP_Version"] = "99.0" });
            return path;
        }
    }
}
