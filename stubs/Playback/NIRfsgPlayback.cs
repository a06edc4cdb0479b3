// Stand-in for the RFSG playback library: reads an IQ waveform file (TDMS, group "waveforms", first channel of interleaved I/Q floats with t0 and dt in seconds).
using System;
using NationalInstruments.Tdms;

namespace NationalInstruments.ModularInstruments.NIRfsgPlayback
{
    public static class NIRfsgPlayback
    {
        /// <summary>Reads the waveform; a missing file, group, channel or property throws.</summary>
        public static int ReadWaveformFromFileComplex(string filePath, ref ComplexWaveform<ComplexSingle> waveform)
        {
            using (var file = new TdmsFile(filePath, new TdmsFileOptions(TdmsFileFormat.Version20, TdmsFileAccess.Read, true, false, TdmsByteOrder.Native)))
            {
                var channel = file.GetChannelGroup("waveforms").GetChannels()[0];
                var data = channel.GetData<float>();
                var samples = new ComplexSingle[data.Length / 2];
                for (int i = 0; i < samples.Length; i++)
                {
                    samples[i] = new ComplexSingle(data[2 * i], data[2 * i + 1]);
                }
                var timing = new PrecisionWaveformTiming(new PrecisionTimeSpan(channel.GetProperty("dt").GetValue<double>()), DateTime.MinValue,
                    new PrecisionTimeSpan(channel.GetProperty("t0").GetValue<double>()));
                waveform = new ComplexWaveform<ComplexSingle>(samples, timing) { ChannelName = channel.Name };
            }
            return 0;
        }
    }
}
