/*
 * Writes a small TDMS file with one spectrum channel and checks that the reader detects spectral
 * data and reads back the start frequency, increment and samples. A path that does not exist gives
 * no waveform type.
 */
using System.Collections.Generic;
using System.IO;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using Xunit;

namespace Tests
{
    public class TdmsFileReaderTests
    {
        [Fact]
        public void SpectrumFileIsRecognisedAndReadBack()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tdms");
            // The NI_RF_WaveformType property marks the channel as a spectrum. f0 and df are
            // expected back as the start frequency and frequency increment.
            TdmsTestFile.Write(path, "waveforms", "spectrum",
                new Dictionary<string, object> { { "NI_RF_WaveformType", "Spectrum" }, { "f0", 1e9 }, { "df", 1e3 } },
                new[] { -90f, -20f, -85f });

            Assert.True(TdmsFileReader.ContainsSpectralData(path));
            var spectrum = TdmsFileReader.ReadFirstSpectrumWaveform(path);
            Assert.Equal(1e9, spectrum.StartFrequency);
            Assert.Equal(1e3, spectrum.FrequencyIncrement);
            Assert.Equal(new[] { -90f, -20f, -85f }, spectrum.Samples);
            File.Delete(path);
        }

        [Fact]
        public void MissingFileIsNoSpectrum()
        {
            // A missing file returns false without throwing and leaves the type as an empty
            // string.
            Assert.False(TdmsFileReader.TryGetWaveformType("/nonexistent/file.tdms", out var type));
            Assert.Equal(string.Empty, type);
        }
    }
}
