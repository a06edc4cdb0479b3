/*
 * Adds file analysis to the host's command table. "open file" replaces the host's driver
 * operations with a file-fed session, and any other "open" goes to the handler that was registered
 * before. "analyze" reports whether the driver analyzed the named file.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace Example
{
    /// <summary>Analysis from file: an analysis-only session and the analysis of a spectrum or IQ waveform file.</summary>
    public sealed partial class Host
    {
        static partial void AddAnalysisCommands(Dictionary<string, Action<Host, string[]>> commands)
        {
            // The earlier "open" handler is kept here for the fallback; if "open" was not added
            // before, this indexer throws KeyNotFoundException.
            var open = commands["open"];
            commands["open"] = (host, args) =>
            {
                if (args.Length > 0 && args[0] == "file")
                {
                    host.OpenFile();
                }
                else
                {
                    open(host, args);
                }
            };
            // Needs a file argument: with none, args[0] throws IndexOutOfRangeException.
            commands.Add("analyze", (host, args) => host._output.WriteLine(host._operations.TryAnalyzeFromFile(args[0]) ? $"analyzed {args[0]}" : $"not analyzed {args[0]}"));
        }

        /// <summary>Driver operations and an analysis-only session (data from files, no hardware) on the device.</summary>
        private void OpenFile()
        {
            _operations = (NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations)_factory.CreateDriverOperations(_deviceManager, _notifications, false);
            // Reopen passes DataSource.Hardware, whereas this session takes its data from files.
            _operations.InitializeSessionIfNecessaryForStandaloneMode(GrpcDeviceServerIdentifier.Default, _device.SourceIdentificationInformations, SessionType.Any, DataSource.File);
            _output.WriteLine($"session open (file) on {_device.DeviceName}");
        }
    }
}
