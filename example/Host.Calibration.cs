/*
 * Adds the self-calibration, de-embedding, calibration-plane, port, path and pin commands to the
 * host's command table. Each command forwards to the driver operations in _operations for the
 * device in _device. SelfCalibrate checks the device's capabilities and turns step names into omit
 * flags through SelfCalSteps, so an unsupported request throws before the driver calibrates. Plane
 * and table commands change the driver, then print the de-embedding attributes, which
 * PrintDeembedding reads by tag from the list built by `mode`.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RF.Calibration;
using NationalInstruments.InstrumentFramework.RF.Deembedding;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.RFmx.InstrMX;

namespace Example
{
    /// <summary>Self-calibration, de-embedding and port commands.</summary>
    public sealed partial class Host
    {
        /// <summary>The self-calibration steps by name: whether the device lets the step be omitted, and how the host marks it omitted.</summary>
        private static readonly Dictionary<string, (Func<ISelfCalStepsToOmitCapabilities, bool> Supported, Action<SelfCalStepsToOmitParameters> Omit)> SelfCalSteps =
            new Dictionary<string, (Func<ISelfCalStepsToOmitCapabilities, bool>, Action<SelfCalStepsToOmitParameters>)>
            {
                { "PreselectorAlignment", (c => c.PreselectorAlignmentSupported, p => p.PreselectorAlignment = true) },
                { "GainReference", (c => c.GainReferenceSupported, p => p.GainReference = true) },
                { "IFFlatness", (c => c.IFFlatnessSupported, p => p.IFFlatness = true) },
                { "DigitizerSelfCal", (c => c.DigitizerSelfCalSupported, p => p.DigitizerSelfCalSupported = true) },
                { "LOSelfCal", (c => c.LOSelfCalSupported, p => p.LOSelfCalSupported = true) },
                { "AmplitudeAccuracy", (c => c.AmplitudeAccuracySupported, p => p.AmplitudeAccuracy = true) },
                { "ResidualLOPower", (c => c.ResidualLOPowerSupported, p => p.ResidualLOPower = true) },
                { "ImageSuppression", (c => c.ImageSuppressionSupported, p => p.ImageSuppression = true) },
                { "SynthesizerAlignment", (c => c.SynthesizerAlignemntSupported, p => p.SynthesizerAlignment = true) },
                { "DCOffset", (c => c.DCOffsetSupported, p => p.DCOffset = true) },
            };

        /// <summary>
        /// Called once from Host's static constructor, so the model tables below are filled before
        /// any device is created. A missing required word throws IndexOutOfRangeException, which
        /// Execute prints as an error.
        /// </summary>
        static partial void AddCalibrationCommands(Dictionary<string, Action<Host, string[]>> commands)
        {
            // The demo devices (Demo-RFSA and Demo-VNA, simulated as models RFSA and VNA) report the ports and self-calibration paths of their models.
            RFmxInstrMX.ModelPorts["RFSA"] = new[] { "rf0", "rf1" };
            RFmxInstrMX.ModelPaths["RFSA"] = new[] { "path0", "path1" };
            RFmxInstrMX.ModelPorts["VNA"] = new[] { "port1", "port2" };
            // With no word FirstOrDefault yields null and no step is omitted; otherwise the word
            // is a comma-separated list such as GainReference,DCOffset.
            commands.Add("selfcal", (host, args) => host.SelfCalibrate(args.FirstOrDefault(), null));
            // Four numbers, parsed with the invariant culture, fill SelfCalRangeParameters in the
            // order its constructor takes them; a fifth word, if present, lists the steps to omit.
            commands.Add("selfcal-range", (host, args) => host.SelfCalibrate(args.ElementAtOrDefault(4),
                new SelfCalRangeParameters(Number(args[0]), Number(args[1]), Number(args[2]), Number(args[3]))));
            commands.Add("s2p", (host, args) => host.LoadS2p(args[0], args[1], args.ElementAtOrDefault(2) ?? string.Empty));
            commands.Add("planes", (host, args) => host.ListPlanes());
            commands.Add("plane", (host, args) => host.EnablePlane(args[0], args[1]));
            commands.Add("tables", (host, args) => host.ListTables(args[0], args[1]));
            commands.Add("table", (host, args) => host.SelectTable(args[0], args[1]));
            commands.Add("atten-type", (host, args) => host.SetAttenuationType(args[0], args[1], args[2]));
            commands.Add("ports", (host, args) => host.ListPorts());
            commands.Add("paths", (host, args) => host.ListPaths());
            // Without a fourth word the S2P file is an empty string, which AddPin treats as no
            // de-embedding file.
            commands.Add("pin", (host, args) => host.AddPin(args[0], args[1], args[2], args.ElementAtOrDefault(3) ?? string.Empty));
        }

        /// <summary>The host's pin map: the connections that the `pin` command gives it.</summary>
        private readonly PinMapService _pinMap = new PinMapService();

        /// <summary>
        /// Invariant culture, so the decimal point is always '.', whatever the machine's locale;
        /// text that is not a number throws FormatException.
        /// </summary>
        private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>Self-calibrates (over a range when one is given), omitting the comma-separated steps the device lets the user omit.</summary>
        private void SelfCalibrate(string steps, SelfCalRangeParameters range)
        {
            var capabilities = _device.SelfCalCapabilities;
            // A null step list becomes an empty array, so the omission checks are skipped and an
            // empty parameters object is passed; names match case-sensitively under the
            // dictionary's default comparer.
            var omitted = steps?.Split(',') ?? new string[0];
            // Ranged support is checked first, so a device without it rejects selfcal-range even
            // when no steps are named.
            if (range != null && !capabilities.SelfCalRangeSupported)
            {
                throw new ArgumentException("the device has no ranged self-calibration");
            }

            // Plain calibration needs SelfCalStepsToOmitSupported to omit steps, ranged
            // calibration needs SelfCalRangeStepsToOmitSupported.
            if (omitted.Length > 0 && !(range == null ? capabilities.SelfCalStepsToOmitSupported : capabilities.SelfCalRangeStepsToOmitSupported))
            {
                throw new ArgumentException("the device cannot omit self-calibration steps");
            }

            var parameters = new SelfCalStepsToOmitParameters();
            foreach (var step in omitted)
            {
                // Each name must be in SelfCalSteps and supported by the per-step capabilities,
                // consulted for both kinds; for 'GainReference,Foo' the first flag is set, then
                // Foo throws and the driver is never called.
                if (!SelfCalSteps.TryGetValue(step, out var known) || !known.Supported(capabilities.SelfCalStepsToOmitCapabilities))
                {
                    throw new ArgumentException($"'{step}' is not a self-calibration step the device can omit");
                }

                known.Omit(parameters);
            }

            var operations = (ISelfCalOperations)_operations;
            if (range == null)
            {
                operations.SelfCalibrate(_device.DeviceName, parameters);
            }
            else
            {
                operations.SelfCalibrateRange(_device.DeviceName, parameters, range);
            }

            _output.WriteLine("self-calibrated, steps omitted: " + (omitted.Length > 0 ? string.Join(", ", omitted) : "none"));
        }

        /// <summary>Loads the S2P file into a table named after the file on the port and calibration plane, then shows the de-embedding attributes.</summary>
        private void LoadS2p(string file, string port, string plane)
        {
            // The path is made absolute against the host's current directory and the table takes
            // the file name without extension, so cable.s2p becomes table cable; orientation,
            // interpolation and format are fixed.
            _operations.LoadSParameterExternalAttenuationTableFromS2pFile(new DeembeddingParameters(Path.GetFullPath(file), port, plane,
                Path.GetFileNameWithoutExtension(file), true, SParameterOrientation.Normal, InterpolationType.Linear, LinearInterpolationFormat.RectilinearCartesian));
            // Needs a mode's attribute list, because PrintDeembedding finds the de-embedding
            // attributes by tag and throws when they are absent.
            PrintDeembedding();
        }

        /// <summary>Adds a pin-map connection of the pin on the comma-separated sites to the current device's port, with its S2P file if given.</summary>
        private void AddPin(string pin, string sites, string port, string s2pFile)
        {
            // Sites '0,2' become the array {0, 2}, parsed with the current culture; the connection
            // goes to DeviceForPinMapMatching rather than DeviceName.
            _pinMap.AddConnection(pin, sites.Split(',').Select(int.Parse).ToArray(), _device.DeviceForPinMapMatching, port, s2pFile);
            _output.WriteLine($"pin {pin} on sites {sites}: {_device.DeviceForPinMapMatching}/{port}" + (s2pFile.Length > 0 ? ", de-embedding " + s2pFile : string.Empty));
        }

        private void ListPlanes()
        {
            var planes = new string[0];
            _operations.GetCalibrationPlaneNames(ref planes);
            foreach (var plane in planes)
            {
                _output.WriteLine($"plane '{plane}': {(_operations.GetCalibrationPlaneEnabled(plane) ? "enabled" : "disabled")}");
            }

            _output.WriteLine($"{planes.Length} calibration planes");
        }

        private void EnablePlane(string plane, string state)
        {
            // The state word must be exactly 'on' or 'off'; anything else throws before the driver
            // is touched.
            if (state == "on")
            {
                _operations.EnableCalibrationPlane(plane);
            }
            else if (state == "off")
            {
                _operations.DisableCalibrationPlane(plane);
            }
            else
            {
                throw new ArgumentException($"'{state}' is not on or off");
            }

            // The state is read back from the driver rather than taken from the request, then the
            // de-embedding attributes are reprinted.
            _output.WriteLine($"plane '{plane}': {(_operations.GetCalibrationPlaneEnabled(plane) ? "enabled" : "disabled")}");
            PrintDeembedding();
        }

        private void ListTables(string plane, string port)
        {
            var tables = new string[0];
            _operations.GetExternalAttenuationTableNames(plane, port, ref tables);
            _operations.GetActiveTableName(plane, port, out var active);
            _output.WriteLine($"tables on {plane}/{port}: {string.Join(", ", tables)} (active: {active})");
        }

        /// <summary>Makes the table active on the calibration plane for the selected port.</summary>
        private void SelectTable(string plane, string table)
        {
            _operations.GetSelectedPorts(out var port);
            var selector = SelectorStringUtility.AppendCalibrationPlaneToSelectorString(string.Empty, plane);
            // The table is chosen for the port the driver reports as selected; the selector always
            // names the plane and gets the port appended only when that selection is non-empty.
            _operations.SelectActiveExternalAttenuationTable(string.IsNullOrEmpty(port) ? selector : SelectorStringUtility.AppendPortToSelectorString(selector, port), table);
            PrintDeembedding();
        }

        /// <summary>Sets the S-parameter attenuation type, given as a value or text of the plug-in's attenuation type attribute.</summary>
        private void SetAttenuationType(string plane, string port, string text)
        {
            // The text goes through Parse against the attribute carrying the de-embedding
            // attenuation type tag, so a display text or a value is accepted, and a mode must be
            // enabled for that attribute to be found.
            var value = (long)Parse(Find(InstrAttributeTag.DeembeddingAttenuationType.ToString()), typeof(long), text);
            _operations.ConfigureSParameterExternalAttenuationType(plane, port, value);
            _operations.GetSParameterExternalAttenuationType(plane, port, out var type);
            _output.WriteLine($"attenuation type on {plane}/{port} = {type}");
        }

        private void ListPorts()
        {
            _operations.GetSelectedPorts(out var selected);
            _output.WriteLine("available ports: " + string.Join(", ", _operations.GetAvailablePorts()));
            _output.WriteLine("selected ports: " + selected);
            // First throws when the mode has no SelectedPortAttribute; otherwise Get queries it
            // and prints its value.
            Get(_attributes.OfType<SelectedPortAttribute>().First().Tag);
        }

        private void ListPaths()
        {
            var paths = new string[0];
            ((ISelfCalOperations)_operations).GetAvailablePaths(ref paths);
            _output.WriteLine("available paths: " + (paths.Length > 0 ? string.Join(", ", paths) : "none"));
        }

        private void PrintDeembedding()
        {
            // Three fixed tags are read first, then the tag of every DeembeddingFilePathAttribute;
            // Get throws on the first tag missing from the list, so later tags are not printed.
            var tags = new[] { InstrAttributeTag.DeembeddingStatus, InstrAttributeTag.DeembeddingApplied, InstrAttributeTag.DeembeddingActiveTableName }.Select(tag => tag.ToString());
            foreach (var tag in tags.Concat(_attributes.OfType<DeembeddingFilePathAttribute>().Select(attribute => attribute.Tag)))
            {
                Get(tag);
            }
        }
    }
}
