using NationalInstruments.Tdms;
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Reads waveform files for RFmxSpecAn.
    /// </summary>
    public static class TdmsFileReader
    {
        private const string GroupName = "waveforms";
        private const string WaveformTypeProperty = "NI_RF_WaveformType";
        private const string SpectrumWaveformType = "Spectrum";
        private const string StartFrequencyProperty = "f0";
        private const string FrequencyIncrementProperty = "df";

        /// <summary>
        /// The file is opened for reading only, so these readers never write to it.
        /// </summary>
        private static TdmsFileOptions ReadOnlyTdmsFileOptions { get; } = new TdmsFileOptions(TdmsFileFormat.WriteMode_Header, TdmsFileAccess.Read, true, false, TdmsByteOrder.Native);

        /// <summary>
        /// Determines whether the specified stream contains RFmx waveform of type Spectrum.
        /// </summary>
        /// <param name="filePath">The file containing the RFmx waveform.</param>
        /// <returns>Whether or not the TDMS file contains SPectrum data.</returns>
        public static bool ContainsSpectralData(string filePath)
        {
            return TryGetWaveformType(filePath, out var waveformType) && waveformType.Equals(SpectrumWaveformType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tries to retrieve waveform type from the specified stream.
        /// </summary>
        /// <param name="filePath">The file whose stream to read into.</param>
        /// <param name="waveformType">Out parameter to return the waveform type from the stream if any.</param>
        /// <returns>True if valid RFmx format is found.</returns>
        public static bool TryGetWaveformType(string filePath, out string waveformType)
        {
            // Any failure, such as a missing file, group, channel or property, is reported as
            // false with an empty type instead of an exception.
            try
            {
                using (var file = new TdmsFile(filePath, ReadOnlyTdmsFileOptions))
                {
                    var group = file.GetChannelGroup(GroupName);
                    // Only the first channel in the "waveforms" group is read. Any others are
                    // ignored.
                    var channel = group.GetChannels()[0];
                    waveformType = channel.GetProperty(WaveformTypeProperty).GetValue<string>();
                    return true;
                }
            }
            catch
            {
                waveformType = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Reads the spectrum waveform from the specified stream.
        /// </summary>
        /// <param name="filePath">The file whose stream to read from.</param>
        /// <returns>Spectrum waveform.</returns>
        public static Spectrum<float> ReadFirstSpectrumWaveform(string filePath)
        {
            // Unlike TryGetWaveformType, this method lets every failure propagate. Call
            // ContainsSpectralData first to check the file.
            using (var file = new TdmsFile(filePath, ReadOnlyTdmsFileOptions))
            {
                var group = file.GetChannelGroup(GroupName);
                var channel = group.GetChannels()[0];
                var data = channel.GetData<float>();
                // The spectrum starts empty and is filled with the channel data. Its start
                // frequency and step come from the f0 and df channel properties.
                var spectrumWaveform = new Spectrum<float>(0);
                spectrumWaveform.Append(data);
                spectrumWaveform.StartFrequency = channel.GetProperty(StartFrequencyProperty).GetValue<double>();
                spectrumWaveform.FrequencyIncrement = channel.GetProperty(FrequencyIncrementProperty).GetValue<double>();
                return spectrumWaveform;
            }
        }
    }
}
