using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace Example
{
    /// <summary>Configuration and revert files, signal configurations and results.</summary>
    public sealed partial class Host
    {
        static partial void AddConfigurationCommands(Dictionary<string, Action<Host, string[]>> commands)
        {
            commands.Add("export", (host, args) => host.Export(args[0]));
            commands.Add("import", (host, args) => host.Import(args[0]));
            commands.Add("revert-save", (host, args) => host.Print("saved for revert", () => host._operations.SaveAllForRevert(args[0])));
            commands.Add("revert-load", (host, args) => { host._operations.LoadAllForRevert(args[0]); host.Reload("loaded for revert"); });
            commands.Add("session", (host, args) => host.Reopen(args[0]));
            commands.Add("signals", (host, args) => host.ListSignals());
            commands.Add("signal", (host, args) => { host.Set(SignalNameEnumAttribute.SignalNamesAttributeTag, args.Length > 0 ? args[0] : string.Empty); host.Reload(null); host.ListSignals(); });
            commands.Add("results", (host, args) => host.ListResults());
            commands.Add("result", (host, args) => host.ChangeResult(args.Length > 0 ? args[0] : string.Empty));
        }

        /// <summary>A FILE.json gets the configuration string the host keeps; any other path is DIR/PREFIX of the driver's configuration file.</summary>
        private void Export(string path)
        {
            if (Path.GetExtension(path) == ".json")
            {
                _operations.ExportConfiguration(Path.GetFileNameWithoutExtension(path), out var configuration, out var format);
                File.WriteAllText(path, configuration);
                _output.WriteLine($"exported {path} (format {format})");
                return;
            }

            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            var before = Directory.GetFiles(directory, "*.rfmxconfig");
            _operations.ExportConfigurationFile(directory, Path.GetFileName(path));
            foreach (var file in Directory.GetFiles(directory, "*.rfmxconfig").Except(before))
            {
                _output.WriteLine($"exported {file}");
            }
        }

        /// <summary>A FILE.json is a configuration string; any other file is a configuration file (.rfmxconfig or .tdms).</summary>
        private void Import(string path)
        {
            if (Path.GetExtension(path) == ".json")
            {
                _operations.ImportConfiguration(File.ReadAllText(path));
                Reload("imported " + path);
                return;
            }

            try
            {
                var status = _operations.ImportConfigurationFile(path, out var sfpOnlyAttributes);
                _output.WriteLine($"imported {path}: status {status}, SFP-only attributes '{sfpOnlyAttributes}'");
            }
            catch (Exception exception) when (exception is WarningException || exception is FileVersionMismatchException)
            {
                _output.WriteLine("warning: " + exception.Message);
            }

            Reload(null);
        }

        /// <summary>The open driver operations take a session of that kind: a new one after close or for another kind, which gets the configuration last exported or imported.</summary>
        private void Reopen(string kind)
        {
            _operations.InitializeSessionIfNecessaryForStandaloneMode(GrpcDeviceServerIdentifier.Default, _device.SourceIdentificationInformations,
                kind == "hardware" ? SessionType.Hardware : SessionType.Any, DataSource.Hardware);
            Reload($"session ({kind}) on {_device.DeviceName}");
        }

        /// <summary>Takes up the mode of the session's active signal again and queries the attribute list; with no signal a mode must be enabled.</summary>
        private void Reload(string done)
        {
            var configuration = _operations.GetSessionConfiguration();
            if (configuration.SignalExists)
            {
                _operations.UpdateMode(configuration.ActiveSignalModeName);
                foreach (var attribute in _attributes)
                {
                    attribute.Query(_operations);
                }

                CheckState();
            }

            if (done != null)
            {
                _output.WriteLine(configuration.SignalExists ? done : done + ": no signal configuration, enable a mode");
            }
        }

        private void ListSignals()
        {
            var configuration = _operations.GetSessionConfiguration();
            _output.WriteLine($"signals: {Choices<string>(SignalNameEnumAttribute.SignalNamesAttributeTag)}; " +
                $"session: {configuration.ActiveSignalConfigurationType} of {configuration.ActiveSignalModeName}, modes {string.Join(", ", configuration.LoadedModeNames)}");
        }

        private void ListResults() => _output.WriteLine($"results: {Choices<Result>(ResultNameEnumAttribute.ResultNamesAttributeTag)}");

        /// <summary>Makes a result of the active signal current: one it has, or a new one that the next acquisition fills.</summary>
        private void ChangeResult(string name)
        {
            var attribute = (ResultNameEnumAttribute)Find(ResultNameEnumAttribute.ResultNamesAttributeTag);
            attribute.Query(_operations);
            attribute.CurrentValue = attribute.SupportedEnumValueInformationPairs.Keys.Where(result => result.ResultName == name)
                .DefaultIfEmpty(new Result(name, ResultType.ActiveResult)).First();
            attribute.Configure(_operations);
            ListResults();
        }

        /// <summary>The choices of an enum attribute after a query, and its value: 'a', 'b' (current 'b').</summary>
        private string Choices<T>(string tag)
        {
            var attribute = Find(tag);
            attribute.Query(_operations);
            var choices = ((NationalInstruments.InstrumentFramework.EnumAttribute<T>)attribute).SupportedEnumValueInformationPairs.Values;
            return $"{string.Join(", ", choices.Select(choice => $"'{choice.ValueAsString}'"))} (current '{attribute.CurrentValueAsString}')";
        }
    }
}
