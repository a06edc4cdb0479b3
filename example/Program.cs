/*
 * Main hands the host a command source, the named file or standard input, and Host runs it line by
 * line: Execute splits a line into words, looks up the first in Commands, runs the action with the
 * rest, then prints any error and the notifications raised. Commands rely on state left by earlier
 * ones, so a script creates a device, opens a session and enables a mode before setting, getting
 * or running; Run composes `instrument rfsigan` first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using NationalInstruments.Composition;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.Hardware;

namespace Example
{
    public static class Program
    {
        /// <summary>Runs the commands of the file named by the argument, or of standard input.</summary>
        public static int Main(string[] args)
        {
            // A missing file makes StreamReader throw before any command runs; the using block
            // disposes the reader, or Console.In when no file is given.
            using (var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
            {
                new Host(Console.Out).Run(input);
            }

            // Always 0, since Execute catches every command's exception.
            return 0;
        }
    }

    /// <summary>Does the host's part: composes the plug-in, creates devices and sessions, runs commands.</summary>
    public sealed partial class Host
    {
        /// <summary>
        /// Matched against factory metadata in Compose and used as the default soft front panel in
        /// CreateDevice.
        /// </summary>
        private const string RFSigAnInstrument = "NationalInstruments.InstrumentFramework.RFSigAn";
        private const string RequiredFeatureToggle = "RequiredFeatureToggle";

        private readonly TextWriter _output;
        private readonly CompositionHost _compositionHost = new CompositionHost();
        private readonly DeviceManager _deviceManager = new DeviceManager();
        private readonly InstrumentNotificationCollection _notifications = new InstrumentNotificationCollection();
        /// <summary>
        /// Static, so a device name is added to the hardware registry at most once per process,
        /// across Host instances.
        /// </summary>
        private static readonly HashSet<string> _registeredDevices = new HashSet<string>();
        private CompositionContainer _container;
        private NationalInstruments.InstrumentFramework.IDriverFactory _factory;
        private IExceptionTranslator _translator;
        private NationalInstruments.InstrumentFramework.RFSigAn.IDeviceCapabilities _device;
        private NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations _operations;
        /// <summary>
        /// Replaced as a whole by EnableMode and Reset; Find, Set and CheckState read it.
        /// </summary>
        private List<IDriverAttribute> _attributes = new List<IDriverAttribute>();
        private List<IRepeatedAttributesCollection> _collections = new List<IRepeatedAttributesCollection>();
        private string _mode;

        public Host(TextWriter output)
        {
            _output = output;
            // Registered before any composition, because Compose exports this composition host
            // into each container it builds.
            _compositionHost.Register<IGrpcDeviceServerManager>(new GrpcDeviceServerManager());
        }

        public void Run(TextReader input)
        {
            // Composes the RFSigAn plug-in before the script's first line; a later `instrument`
            // command recomposes.
            Execute("instrument rfsigan");
            string line;
            while ((line = input.ReadLine()) != null)
            {
                // Blank lines and lines starting with # after leading blanks are skipped; others
                // are trimmed before running.
                if (!string.IsNullOrWhiteSpace(line) && !line.TrimStart().StartsWith("#"))
                {
                    Execute(line.Trim());
                }
            }
        }

        /// <summary>Runs one command and prints its result, then the notifications it raised.</summary>
        public void Execute(string line)
        {
            // Words split on spaces with empties dropped, so no argument can hold a space except
            // through `set`, which joins the rest back.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            _output.WriteLine("> " + line);
            try
            {
                // An empty line gives no words, so words[0] throws inside the try and is reported
                // like any other error.
                if (!Commands.TryGetValue(words[0], out var command))
                {
                    throw new ArgumentException($"unknown command '{words[0]}'");
                }

                command(this, words.Skip(1).ToArray());
            }
            catch (Exception exception)
            {
                // Before the first Compose there is no translator and the raw message is printed;
                // afterwards the translator's title, description and code are used when it returns
                // an error.
                var error = _translator?.ErrorDelegate(exception, "Error", null);
                _output.WriteLine(error == null ? "error: " + exception.Message : $"error: {error.Title}: {error.ShortDescription} ({error.Code})");
            }

            // Notifications are printed even after an error, then cleared so each appears once.
            foreach (var notification in _notifications)
            {
                _output.WriteLine($"notification {notification.Kind}: {notification.Title}: {notification.ShortDescription}");
            }

            _notifications.Clear();
        }

        /// <summary>
        /// Static and shared by all hosts; the static constructor adds the other files' commands,
        /// and Add throws on a duplicate name.
        /// </summary>
        private static readonly Dictionary<string, Action<Host, string[]>> Commands = new Dictionary<string, Action<Host, string[]>>
        {
            { "instrument", (host, args) => host.Compose(args[0] == "vna" ? "NationalInstruments.InstrumentFramework.Vna" : RFSigAnInstrument) },
            { "toggle", (host, args) => host.Print($"feature toggle {args[0]} {args[1]}", () => FeatureToggleSupport.SetFeatureEnabled(args[0], args[1] == "on")) },
            { "modes", (host, args) => host.ListModes() },
            { "device", (host, args) => host.CreateDevice(args[0], args.Length > 1 ? args[1] : null) },
            { "debug-settings", (host, args) => host.DebugSettings(args) },
            { "open", (host, args) => host.Open(args[0]) },
            { "mode", (host, args) => host.EnableMode(args[0]) },
            { "attrs", (host, args) => host.ListAttributes() },
            { "set", (host, args) => host.Set(args[0], string.Join(" ", args.Skip(1))) },
            { "get", (host, args) => host.Get(args[0]) },
            { "commit", (host, args) => host.Print("committed", () => host._operations.ValidateConfiguration()) },
            { "start", (host, args) => host.Print("started", () => { host._operations.Start(); host._operations.Initiate(); }) },
            { "wait", (host, args) => host.Wait(args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 10.0) },
            { "status", (host, args) => host.Status() },
            { "abort", (host, args) => host.Print("aborted", () => host._operations.Abort()) },
            { "close", (host, args) => host.Print("closed", () => host._operations.Close()) },
            { "reset", (host, args) => host.Reset() },
            { "utility", (host, args) => host.Utility() },
        };

        /// <summary>
        /// Each partial method adds its file's commands to Commands once, before the first Host is
        /// used.
        /// </summary>
        static Host()
        {
            AddConfigurationCommands(Commands);
            AddMarkerCommands(Commands);
            AddCalibrationCommands(Commands);
            AddMonitorCommands(Commands);
            AddAnalysisCommands(Commands);
            AddPanelCommands(Commands);
        }

        static partial void AddConfigurationCommands(Dictionary<string, Action<Host, string[]>> commands);

        static partial void AddMarkerCommands(Dictionary<string, Action<Host, string[]>> commands);

        static partial void AddCalibrationCommands(Dictionary<string, Action<Host, string[]>> commands);

        static partial void AddMonitorCommands(Dictionary<string, Action<Host, string[]>> commands);

        static partial void AddAnalysisCommands(Dictionary<string, Action<Host, string[]>> commands);

        static partial void AddPanelCommands(Dictionary<string, Action<Host, string[]>> commands);

        /// <summary>Composes the plug-in and the mode plug-ins, leaving out parts whose feature toggle is off.</summary>
        private void Compose(string instrument)
        {
            // Assembly.Load throws if either assembly cannot be found, so Compose fails before a
            // container is made.
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(Assembly.Load("NationalInstruments.InstrumentFramework.RFmx")),
                new AssemblyCatalog(Assembly.Load("StandInMode")));
            // Parts without the toggle metadata are always offered; a part with it is offered only
            // while that toggle is enabled.
            var offered = new FilteredCatalog(catalog, part =>
                !part.Metadata.TryGetValue(RequiredFeatureToggle, out var toggle) || FeatureToggleSupport.IsFeatureEnabled((string)toggle));
            _container = new CompositionContainer(offered);
            _container.ComposeExportedValue<ICompositionHost>(_compositionHost);

            // The first factory whose metadata names the instrument is used; none throws
            // ArgumentException.
            var export = _container.GetExports<NationalInstruments.InstrumentFramework.IDriverFactory, IDriverFactoryInformation>()
                .FirstOrDefault(factory => factory.Metadata.InstrumentName == instrument)
                ?? throw new ArgumentException($"no driver factory is offered for {instrument}");
            _factory = export.Value;
            _translator = _factory.CreateDriverExceptionTranslator();

            // The driver packages of the installed modes are known to the host.
            foreach (var mode in _container.GetExports<IModeFactory, IModeFactoryInformation>().Where(mode => mode.Metadata.SupportedInstruments.Contains(instrument)))
            {
                // Each mode that supports the instrument has its package recorded as installed at
                // the mode's minimum version.
                DriverPackageRegistry.SetInstalledVersion(mode.Metadata.PackageName, mode.Metadata.MinimumVersion);
            }

            // Requirements are checked before Initialize, whose cast throws InvalidCastException
            // for a factory without the RFSigAn interface.
            _factory.CheckDriverRequirements(_compositionHost, export.Metadata.DriverName, string.Empty, string.Empty, Enumerable.Empty<string>(), GrpcDeviceServerIdentifier.Default);
            ((NationalInstruments.InstrumentFramework.RFSigAn.IDriverFactory)_factory).Initialize(GrpcDeviceServerIdentifier.Default);
            _output.WriteLine($"instrument {instrument}: driver {export.Metadata.DriverName}");
        }

        private void ListModes()
        {
            var modes = (IModeFactories)_factory;
            foreach (var mode in modes.GetAvailableModes())
            {
                _output.WriteLine($"mode {mode}: {modes.GetModeFactoryDisplayName(mode)} ({modes.GetModeFactoryShortDisplayName(mode)})");
            }
        }

        /// <summary>Creates the demo device, or a local device that is first added to the hardware registry once.</summary>
        private void CreateDevice(string name, string softFrontPanel)
        {
            // Without a second word the RFSigAn instrument name is the only supported soft front
            // panel.
            var information = new DeviceCreationInformation { SupportedSoftFrontPanels = new[] { softFrontPanel ?? RFSigAnInstrument } };
            if (name == "demo")
            {
                // For the demo device the factory supplies the device name and product identifier.
                _factory.TryGetDemoModeDeviceInformation(out var deviceName, out var productIdentifier);
                information.DeviceName = deviceName;
                information.ProductIdentifier = productIdentifier;
            }
            else
            {
                // HashSet.Add returns false for a name already seen, so only the first `device
                // NAME` in a process adds a registry entry.
                if (_registeredDevices.Add(name))
                {
                    var bag = new PropertyBag();
                    bag.SetProperty(AttributeTag.DriverProgName0, new SysProperty("ni-vst"), true);
                    bag.SetProperty(AttributeTag.DriverUserAlias0, new SysProperty(name), true);
                    bag.SetProperty(AttributeTag.ModelName, new SysProperty("Demo-RFSA"), true);
                    bag.SetProperty(AttributeTag.ModelNumber, new SysProperty(31121u), true);
                    bag.SetProperty(AttributeTag.SerialNumber, new SysProperty("0001"), true);
                    HardwareManager.LocalInstance.AddItem(Guid.NewGuid(), bag);
                }

                information.DevicePresence = DevicePresence.Online;
                information.DeviceName = name;
            }

            // The new device replaces _device and is added to the device manager under the name it
            // reports.
            _device = (NationalInstruments.InstrumentFramework.RFSigAn.IDeviceCapabilities)_factory.CreateDevice(_deviceManager, information);
            _deviceManager.Add(_device.DeviceName, _device);
            _output.WriteLine($"device {_device.DeviceName}: model {_device.ProductIdentifier}, {_device.ProductName}, simulated as {_device.ModelNameForSimulation}, " +
                $"reference level in {_device.AmplitudeCapabilities.ReferenceLevelUnits}, mixer level {_device.AmplitudeCapabilities.MixerLevelSupported}, " +
                $"frequency settling {_device.FrequencyCapabilities.FrequencySettlingSupported}");
        }

        /// <summary>Prints the device's debug-session settings, after setting one if asked.</summary>
        private void DebugSettings(string[] args)
        {
            var settings = (NationalInstruments.InstrumentFramework.Debug.IRemoteDebugAttributeAccessor)_device;
            // With exactly two words a setting changes first: 'enabled' sets whether debug
            // sessions are enabled, any other first word sets out-of-process, and only 'on' means
            // true. Wait blocks and rethrows a failure wrapped in AggregateException.
            if (args.Length == 2)
            {
                var set = args[0] == "enabled" ? settings.SetDebugSessionEnabledAsync(args[1] == "on") : settings.SetDebugSessionServerOutOfProcessAsync(args[1] == "on");
                set.Wait();
            }

            _output.WriteLine($"debug session supported={settings.IsDebugSessionSupported()} enabled={settings.IsDebugSessionEnabled()} out-of-process={settings.IsDebugSessionServerOutOfProcess()}");
        }

        private void Open(string kind)
        {
            // Each open makes a new operations object for the current device's sources and
            // replaces the previous one without closing it.
            _operations = (NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations)_factory.CreateDriverOperations(_deviceManager, _notifications, false);
            _operations.InitializeSessionIfNecessaryForStandaloneMode(GrpcDeviceServerIdentifier.Default, _device.SourceIdentificationInformations,
                kind == "hardware" ? SessionType.Hardware : SessionType.Any, DataSource.Hardware);
            _output.WriteLine($"session open ({kind}) on {_device.DeviceName}");
        }

        /// <summary>Enables the mode with its default signal and makes its attribute list.</summary>
        private void EnableMode(string mode)
        {
            // The driver enables the mode first; attributes are then created, state-checked,
            // configured where the mode overrides a driver default, and finally queried.
            _operations.EnableModeWithDefaultSignal(mode);
            var modeManager = _device.CreateModeManager();
            var attributes = modeManager.CreateModeAttributes(mode, new AttributeCreationInfo(_pinMap)).ToList();
            var collections = modeManager.CreateModeRepeatedAttributesCollections(mode, attributes).ToList();
            // The flat list holds the mode's attributes plus every attribute of every group of
            // every repeated collection, so Find and Set reach both.
            _attributes = attributes.Concat(collections.SelectMany(collection => collection.Groups.SelectMany(group => group.Attributes))).ToList();
            (_mode, _collections) = (mode, collections);
            CheckState();
            // Only the mode's own attributes are keyed here; ToDictionary throws if two share a
            // tag.
            var byTag = attributes.ToDictionary(attribute => attribute.Tag);
            foreach (var attribute in modeManager.GetAttributesThatOverrideDriverDefault(mode, byTag, collections.ToDictionary(collection => collection.IndexAttribute.Tag)))
            {
                // Attributes whose default differs from the driver's are written to the driver
                // before the values are read back.
                attribute.Configure(_operations);
            }

            foreach (var attribute in _attributes)
            {
                attribute.Query(_operations);
            }

            _output.WriteLine($"mode {mode}: {_attributes.Count} attributes");
        }

        private void ListAttributes()
        {
            CheckState();
            foreach (var attribute in _attributes)
            {
                _output.WriteLine($"{attribute.Tag} | {attribute.Label} | {attribute.CurrentValueAsString} | " +
                    $"visible={attribute.Viewable} enabled={attribute.Enabled} available={attribute.Available}");
            }
        }

        /// <summary>Sets an attribute's value, configures it and lets every attribute follow the change.</summary>
        private void Set(string tag, string text)
        {
            var attribute = Find(tag);
            var type = attribute.GetType();
            // Walks from the runtime type up to the first class that itself declares a public
            // CurrentValue, so a property redeclared with `new` is found once instead of
            // GetProperty throwing AmbiguousMatchException; if none declares it, type becomes null
            // and the loop throws.
            while (type.GetProperty("CurrentValue", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) == null)
            {
                type = type.BaseType;
            }

            var property = type.GetProperty("CurrentValue", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            property.SetValue(attribute, Parse(attribute, property.PropertyType, text));
            // After configuring, states are rechecked and every attribute is offered the changed
            // one through CheckForConfigure, so dependent attributes can follow.
            attribute.Configure(_operations);
            CheckState();
            foreach (var each in _attributes)
            {
                each.CheckForConfigure(_attributes, new[] { attribute }, _device, _operations);
            }

            _output.WriteLine($"{tag} = {attribute.CurrentValueAsString}");
        }

        private void Get(string tag)
        {
            var attribute = Find(tag);
            // Queried first, so the printed value is what the driver holds now.
            attribute.Query(_operations);
            _output.WriteLine($"{tag} = {attribute.CurrentValueAsString}");
        }

        private void Wait(double timeout)
        {
            // The timeout defaults to 10 when no word is given; the measurement status is printed
            // whether or not the acquisition completed.
            _operations.WaitForAcquisitionComplete(timeout, out var completed);
            _output.WriteLine(completed ? "acquisition complete" : "acquisition not complete");
            Status();
        }

        private void Status()
        {
            _operations.CheckMeasurementStatus(out var status);
            _output.WriteLine($"measurement {status}");
        }

        /// <summary>Resets the session to the driver's defaults; it holds no mode until `mode NAME` builds the list again.</summary>
        private void Reset()
        {
            // After the driver reset the host drops its mode and attribute lists, so get and set
            // throw and attrs lists nothing until `mode NAME`.
            _operations.ResetSession();
            (_mode, _attributes, _collections) = (null, new List<IDriverAttribute>(), new List<IRepeatedAttributesCollection>());
            var configuration = _operations.GetSessionConfiguration();
            _output.WriteLine($"session reset: {configuration.ActiveSignalConfigurationType}, modes {string.Join(", ", configuration.LoadedModeNames)}");
        }

        /// <summary>Asks the factory's driver utility about the current device and session, as the host does.</summary>
        private void Utility()
        {
            var utility = _factory.DriverUtility;
            var sessions = (ISessionOperations)utility;
            var device = new DeviceDescriptor { DeviceName = _device.DeviceName };
            _output.WriteLine($"can monitor {utility.CanMonitorDevice(device)}, debug mode {utility.DoesDriverSupportDebugMode(new[] { device })}, persistent {utility.IsDevicePersistent(device)}");
            _output.WriteLine($"reserved by current task {sessions.IsSessionReservedByCurrentTask(_device.SourceIdentificationInformations.First().Source, _operations.SessionParameters)}, " +
                $"monitorable {sessions.IsSessionMonitorable(_device.DeviceName)}, high-priority session {sessions.DoesHighPrioritySessionExistForSource(_device.DeviceName)}");
        }

        private sealed class DeviceDescriptor : IDeviceDescriptor
        {
            public GrpcDeviceServerIdentifier Server => GrpcDeviceServerIdentifier.Default;

            public string DeviceName { get; set; }
        }

        /// <summary>
        /// The message is written only after the action returns; if it throws, Execute prints the
        /// error instead.
        /// </summary>
        private void Print(string done, Action action)
        {
            action();
            _output.WriteLine(done);
        }

        private void CheckState()
        {
            foreach (var attribute in _attributes)
            {
                attribute.CheckState(_attributes, _device);
            }
        }

        /// <summary>
        /// The first attribute with the exact tag is returned; none throws ArgumentException, which
        /// Execute prints.
        /// </summary>
        private IDriverAttribute Find(string tag) =>
            _attributes.FirstOrDefault(attribute => attribute.Tag == tag) ?? throw new ArgumentException($"no attribute {tag}");

        /// <summary>Reads a value of the attribute's type; an enum value may be given by its display text.</summary>
        private static object Parse(IDriverAttribute attribute, Type type, string text)
        {
            // Only attributes exposing SupportedEnumValueInformationPairs as a dictionary have
            // choices; for others pairs is null and the text is converted directly.
            var pairs = attribute.GetType().GetProperty("SupportedEnumValueInformationPairs")?.GetValue(attribute) as System.Collections.IDictionary;
            if (pairs != null)
            {
                foreach (System.Collections.DictionaryEntry pair in pairs)
                {
                    // A choice matches on its display text or on its key written with the
                    // invariant culture, so for a key 2 shown as 'Medium' both 'Medium' and '2'
                    // give 2.
                    if (((IEnumValueInformation)pair.Value).ValueAsString == text || Convert.ToString(pair.Key, CultureInfo.InvariantCulture) == text)
                    {
                        return pair.Key;
                    }
                }

                // String-typed enum attributes accept free text that matches no choice; others
                // throw.
                if (type != typeof(string))
                {
                    throw new ArgumentException($"'{text}' is not a value of {attribute.Tag}");
                }
            }

            // Convert.ChangeType uses the invariant culture, so '1.5' becomes 1.5 for a double and
            // 'true' becomes true for a bool; text that does not convert throws FormatException.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
