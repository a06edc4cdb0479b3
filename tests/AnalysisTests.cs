/*
 * Writes a TDMS file with given waveform properties and samples, feeds it to the example host's
 * analyze command in Spectrum mode, and checks the printed output. Analyze runs a fixed script: it
 * opens a file session, analyzes the file, puts a normal marker on its peak, reads the marker's X
 * position and closes the session. The file is deleted even when the run throws. The third test
 * writes no file and points analyze at a path that does not exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class AnalysisTests
    {
        private static string Analyze(string path, IDictionary<string, object> properties, float[] data)
        {
            // The file must exist before the script starts, because the analyze command reads it
            // during the run.
            TdmsTestFile.Write(path, "waveforms", "waveform", properties, data);
            try
            {
                return HostTests.Run("device demo", "open file", "mode Spectrum", "analyze " + path,
                    "set Spectrum_MarkerType Normal", "set Spectrum_PeakSearch Peak", "get Spectrum_MarkerX", "close");
            }
            finally
            {
                // The delete sits in the finally block so that a failing run still removes its
                // random temp file.
                File.Delete(path);
            }
        }

        [Fact]
        public void SpectrumFileIsAnalyzedAndAMarkerFindsItsPeak()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tdms");
            var output = Analyze(path, new Dictionary<string, object> { { "NI_RF_WaveformType", "Spectrum" }, { "f0", 1e9 }, { "df", 1e3 } },
                new[] { -90f, -80f, -20f, -70f, -95f });

            Assert.Contains("session open (file)", output);
            Assert.Contains("analyzed " + path, output);
            // The peak of -20 is at index 2, so the marker sits at f0 + 2 × df = 1e9 + 2 × 1e3 =
            // 1,000,002,000 Hz.
            Assert.Contains("Spectrum_MarkerX = 1000002000 Hz", output);
            Assert.DoesNotContain("error", output);
        }

        [Fact]
        public void IQFileIsReadByThePlaybackLibraryAndAnalyzed()
        {
            // 64 samples at 1 MS/s of a tone 8 bins (125 kHz) above the 1 GHz center frequency.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tdms");
            // Each t yields an interleaved I/Q pair of amplitude 0.1 whose phase advances by π/4
            // each sample, which is one eighth of a cycle. At dt = 1e-6 that is 1e6 / 8 = 125 kHz,
            // and over 64 samples it makes 8 whole cycles.
            var data = Enumerable.Range(0, 64).SelectMany(t => new[] { (float)Math.Cos(Math.PI * t / 4) / 10, (float)Math.Sin(Math.PI * t / 4) / 10 }).ToArray();
            var output = Analyze(path, new Dictionary<string, object> { { "NI_RF_WaveformType", "IQ" }, { "t0", 0.0 }, { "dt", 1e-6 } }, data);

            Assert.Contains("analyzed " + path, output);
            Assert.Contains("Spectrum_MarkerX = 1000125000 Hz", output);
            // A readable IQ file must raise no notification, unlike the missing file in the next
            // test.
            Assert.DoesNotContain("notification", output);
        }

        [Fact]
        public void BadFileGivesTheWarningAndIsNotAnalyzed()
        {
            // No file is written, so the read fails, and both the read-failure warning and the
            // invalid-source warning are expected.
            var output = HostTests.Run("device demo", "open file", "mode Spectrum", "analyze /nonexistent/file.tdms");

            Assert.Contains("not analyzed /nonexistent/file.tdms", output);
            Assert.Contains("notification Warning: ReadReferenceWaveformFailedMessage", output);
            Assert.Contains("notification Warning: InvalidDataSource", output);
        }
    }
}
