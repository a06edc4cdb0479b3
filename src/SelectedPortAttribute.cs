using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Semiconductor.Specifications;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RF.Deembedding;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// SelectedPortAttribute uses the availablePorts property from the RFmxDriverOperations to initialize the enum values and labels.
    /// For driverships that don't support the PortName selector string, it uses a default port name.
    /// </summary>
    public class SelectedPortAttribute : EnumAttribute<RF.Port>
    {
        /// <summary>
        /// This name denotes the default port name. The attribute defaults to this value if port config is not supported.
        /// </summary>
        public const string DummyDefaultPortName = "NoPortSelected";

        /// <summary>
        /// Stored separately because Configure, Query and ApplyDeembeddingFromPinMapFile branch on
        /// it after construction.
        /// </summary>
        private readonly bool _configureToRFmx;
        private readonly string _portLabel;
        private readonly string _sitePinLabel;
        private readonly bool _isDeembeddingSupported;
        //This sohuld map to the semantic value of this attribute.
        private static readonly Port _dummyDefaultPort = new Port(DummyDefaultPortName);
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        private const bool DefaultInterpolationTypeSupport = true;

        /// <summary>
        /// Creates a new instance of the SelectedPortAttribute class.
        /// </summary>
        /// <param name="identifier">Selected port attribute identifier</param>
        /// <param name="selectorStringBuilder">Port selector string builder</param>
        /// <param name="tag">RFmx attribute tag name for the selected port attribute</param>
        /// <param name="configureToRFmx">Configure attribute to RFmx</param>
        /// <param name="portLabel">The selected port attribute label when pin map is not configured</param>
        /// <param name="sitePinLabel">The selected port attribute label when pin map is configured</param>
        /// <param name="pinMapService">Pin map service</param>
        /// <param name="isDeembeddingSupported">Indicates whether ES deembedding is supported</param>
        public SelectedPortAttribute(
            int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            string tag,
            bool configureToRFmx,
            string portLabel,
            string sitePinLabel,
            IPinMapService pinMapService,
            bool isDeembeddingSupported) :
            this(
            identifier,
            selectorStringBuilder,
            tag,
            configureToRFmx,
            portLabel,
            sitePinLabel,
            CreateNonDefaultPortValueStateChecker(tag),
            pinMapService,
            isDeembeddingSupported)
        { }

        /// <summary>
        /// Starts with a single dummy port as both the only enum choice and the default value, so
        /// the attribute is defined before any driver query fills in the real ports.
        /// </summary>
        internal SelectedPortAttribute(
            int identifier,
            ISelectorStringBuilder selectorStringBuilder,
            string tag,
            bool configureToRFmx,
            string portLabel,
            string sitePinLabel,
            IStateChecker stateChecker,
            IPinMapService pinMapService,
            bool isDeembeddingSupported) :
            base(
                AttributeAccess.ReadWrite,
                UpdateBehavior.QueryInMonitorMode,
                identifier,
                selectorStringBuilder,
                configureToRFmx,
                false,
                portLabel,
                tag,
                string.Empty,
                stateChecker,
                ConvertEnumStringPairsToInformationPairs(new Dictionary<RF.Port, string>
                {
                    {_dummyDefaultPort, DummyDefaultPortName }
                }),
                _dummyDefaultPort,
                true,
                true)
        {
            _configureToRFmx = configureToRFmx;
            _isDeembeddingSupported = isDeembeddingSupported;
            _portLabel = portLabel;
            _sitePinLabel = sitePinLabel;
            // Marks the attribute clean after construction so the initial dummy value is not
            // treated as a pending change.
            MarkClean();

            // Assigned after MarkClean, and Configure, Query and GetAvailablePortEnumValuePairs
            // all read it, so it must be non-null before any of them runs.
            PinMapService = pinMapService;
        }

        internal IPinMapService PinMapService { get; }

        /// <summary>
        /// Creates a new instance of NonDefaultEnumStateChecker, which will determine when this Attribute
        /// has a non-default value.
        /// </summary>
        /// <param name="tag">RFmx attribute tag name for the selected port attribute</param>
        public static IStateChecker CreateNonDefaultPortValueStateChecker(string tag)
        {
            // The dummy port is the default, so any real port selection counts as a non-default
            // state.
            return new NonDefaultValueEnumStateChecker<RF.Port>(tag, _dummyDefaultPort);
        }

        /// <inheritdoc/>
        public override void Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters? channelParameter = null)
        {
            // When the attribute does not configure RFmx, nothing is written to the driver,
            // including deembedding.
            if (!_configureToRFmx)
            {
                return;
            }

            // This cast throws if the caller passes driver operations that do not implement
            // IDriverOperationsInternal.
            var driverOperationsInternal = (IDriverOperationsInternal)driverOperations;

            //  Set Port Attribute in driver
            if(CurrentValue.PortName == DummyDefaultPortName && !IsPortSelectedInDriverValid(driverOperationsInternal, SelectorStringBuilder, Identifier))
            {
                //  Since port is not initially valid, prevent exceptions from port attribute by setting valid port
                SetFirstAvailablePortToDriver(driverOperationsInternal, SelectorStringBuilder, Identifier);
            }

            // With a valid pin map, a dummy value is replaced by the driver's port through Query,
            // so a real port can still be written and deembedded below.
            if (CurrentValue.PortName == DummyDefaultPortName && PinMapService.FileIsValid)
            {
                //  Since setting driver attribute to Dummy port will fail,
                //  query the selected port from driver.
                Query(driverOperations);
            }

            //  RFmx instrument does not require a port name.  Therefore, configure RFmx instrument only if a valid port name is provided.
            if ((string.IsNullOrEmpty(CurrentValue.PortName)) || (CurrentValue.PortName == DummyDefaultPortName))
                return;

            // The same selector string serves both the reset and the set path below.
            string allChannelSelectorString = SelectorStringBuilder.GetSelectorString(driverOperationsInternal, SelectorStringUtility.ConfigureActions);

            // A pending reset replaces the port write for this pass; the flag is cleared so the
            // next Configure writes the port again.
            if (PendingReset)
            {
                driverOperationsInternal.ResetAttribute(SelectorStringDictionary.Keys, allChannelSelectorString, Identifier);
                PendingReset = false;
            }
            else
            {
                //  Apply the selected port in the PinMap file to the SFP driver if applicable
                driverOperationsInternal.SetStringAttribute(allChannelSelectorString, Identifier, CurrentValue.PortName);
            }

            // Deembedding runs after the port is set or reset, and only when a real port name
            // passed the early return.
            if (_isDeembeddingSupported)
            {
                //  Apply the EV and ES deembedding settings in the PinMap file to the SFP driver.
                ApplyDeembeddingFromPinMapFile(driverOperationsInternal, CurrentValue);
            }
        }

        /// <summary>
        /// Checks if the port selected in the driver is contained in the available ports list.
        /// </summary>
        /// <returns>true if the port in the driver is in the available ports, else false.</returns>
        public static bool IsPortSelectedInDriverValid(IDriverOperations driverOperations, ISelectorStringBuilder selectorStringBuilder, int identifier)
        {
            // Empty availability means the driver cannot report ports, so validity is assumed
            // instead of forcing a port change.
            IEnumerable<string> availablePortNames = driverOperations.GetAvailablePorts();

            //  We can't tell if the port is valid, so we will default to valid.
            if (!availablePortNames.Any())
            {
                return true;
            }

            string selectorString = selectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);
            try
            {
                //  Query actual attribute value since this method gets port names from pin map.
                driverOperations.GetStringAttribute(
                    selectorString,
                    identifier,
                    out string? desiredPortName);
                // Ordinal, case-sensitive membership; a null queried name is not contained, so the
                // result is false.
                return availablePortNames.Contains(desiredPortName);
            }
            catch (Exception)
            {
                //  The inability to query the desired port name may not mean that the port will be invalid.
                //  For example, for ESVM driver-ships, we cannot query the selected port when new K marker is added.
                //  Hence, we return true here instead of false.
                return true;
            }
        }

        /// <summary>
        /// Writes the first reported port so later port-dependent attributes do not fail; does
        /// nothing when no ports are reported.
        /// </summary>
        public static void SetFirstAvailablePortToDriver(IDriverOperations driverOperations, ISelectorStringBuilder selectorStringBuilder, int identifier)
        {
            IEnumerable<string> availablePortNames = driverOperations.GetAvailablePorts();

            //  We can't set valid port, since there's no ports.
            if (!availablePortNames.Any())
            {
                return;
            }

            string selectorString = selectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);
            driverOperations.SetStringAttribute(selectorString, identifier, availablePortNames.First());
        }

        /// <inheritdoc/>
        public override void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters? channelParameter = null)
        {
            // Validated query reads the applied driver value.
            Query(driverOperations, true);
        }

        /// <inheritdoc/>
        public override void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
            // Unvalidated query reads the desired (not yet applied) driver value.
            Query(driverOperations, false);
        }

        /// <inheritdoc/>
        public override void ResetValueToDefault()
        {
            // Reset also shrinks the choices back to the single dummy port, dropping ports learned
            // from earlier queries.
            var supportedEnumValuePairsAndValue = new Dictionary<RF.Port, string>
            {
                {_dummyDefaultPort, DummyDefaultPortName }
            };

            UpdateSupportedEnumValuePairsAndValue(supportedEnumValuePairsAndValue, _dummyDefaultPort);
            base.ResetValueToDefault();
        }

        /// <inheritdoc/>
        public override IUpdateAction CreateUpdateAction(object value, Action completion)
        {
            Port portValue;
            if (value is string stringValue)
            {
                //  Check if display alias matches existing enum values.
                var matchingPair = SupportedEnumValueInformationPairs.FirstOrDefault(kvp =>
                    string.Equals(stringValue, kvp.Key.PortName, StringComparison.OrdinalIgnoreCase));
                // Case-insensitive match so a typed name reuses the existing Port object, keeping
                // its site, pin and deembedding data.
                portValue = matchingPair.Key;

                //  If it doesn't, add a new port.
                if (matchingPair.Equals(default(KeyValuePair<Port, IEnumValueInformation>)))
                {
                    // An unmatched name produces a plain Port with no site or deembedding
                    // information.
                    portValue = new Port(stringValue);
                }
            }
            else
            {
                portValue = (Port)value;
            }
            return new UpdateAction(() => CurrentValue = portValue, completion, UpdateBehavior);
        }

        /// <summary>
        /// Gets available port enum value pairs to update to UI.
        /// </summary>
        /// <param name="availablePorts">Available port names</param>
        /// <param name="deviceName">Device name</param>
        /// <returns>The available port enum value pairs.</returns>
        public IDictionary<RF.Port, string> GetAvailablePortEnumValuePairs(string[] availablePorts, string deviceName)
        {
            Port[] ports;
            if(PinMapService.FileIsValid)
            {
                GetSitePinAwarePorts(availablePorts, deviceName, out ports);
            }
            else
            {
                //  Update available ports attribute when there isn't a pin map file.
                ports = availablePorts.Select(portName => new Port(portName)).ToArray();
            }
            // With a pin map, several ports can share one PortName but differ in display alias,
            // one entry per site-pin connection.
            var displayLabels = ports.Select(port => port.DisplayAlias).ToArray();
            var supportedEnumValuePairsAndValue = new Dictionary<Port, string>();
            // AddRangeIfNew keeps the first entry, so a later port with a duplicate key is dropped
            // rather than throwing.
            for (int i = 0; i < ports.Length; i++)
            {
                //  This method prevents enum key errors if distinct port objects
                //  return the same enum display name.
                supportedEnumValuePairsAndValue.AddRangeIfNew(
                    new Dictionary<Port, string>
                    {
                        {ports[i], displayLabels[i]}
                    });
            }
            return supportedEnumValuePairsAndValue;
        }

        /// <summary>
        /// Checks if SFP has a selected port.
        /// </summary>
        /// <returns>true if SFP has a valid selected port.</returns>
        public bool IsValidSelectedPortName()
        {
            return !CurrentValue.PortName.Equals(DummyDefaultPortName);
        }

        /// <summary>
        /// One port is returned unchanged; several ports with the same name become one Muxed port
        /// whose alias joins all the connection aliases.
        /// </summary>
        private static Port CreateMuxedPort(List<Port> ports)
        {
            if (ports.Count == 1)
            {
                return ports.First();
            }

            string displayAlias = PinSiteUtility.CreateDisplayAliasForConnections(ports.Select(port => port.DisplayAlias));
            string displayAliasWithoutSite = PinSiteUtility.CreateDisplayAliasForConnections(ports.Select(port => port.DisplayAliasWithoutSite));

            // A Muxed port carries no deembedding file or table, so ApplyDeembeddingFromPinMapFile
            // skips it.
            return new Port(
                    ports.First().PortName,
                    displayAliasWithoutSite,
                    displayAlias,
                    string.Empty,
                    string.Empty,
                    SParameterOrientation.Normal,
                    PortConnectionType.Muxed);
        }

        /// <summary>
        /// Every pin-map connection of a port becomes its own Port; ports with no connection are
        /// kept as plain ports so none disappear from the list.
        /// </summary>
        private void GetSitePinAwarePorts(string[] portNames, string deviceName, out Port[] ports)
        {
            var portList = new List<Port>();
            for (int i = 0; i < portNames.Length; i++)
            {
                var connections = PinSiteUtility.GetConnectionsMatchingPortAndInstrumentName(portNames[i], deviceName, PinMapService);
                if (connections.Any())
                {
                    // More than one connection on one instrument port means it is shared across
                    // pins or sites and is marked MuxedDebugRequired.
                    PortConnectionType portConnectionType = connections.Count() > 1 ? PortConnectionType.MuxedDebugRequired : PortConnectionType.SingleSite;
                    foreach (IConnection connection in connections)
                    {
                        string siteAwarePortToRFmx = PinSiteUtility.CreateSitePinAliasForConnection(connection);
                        string connectionPin = connection.Pin.Name;
                        var deembeddingFileFullPath = connection.DeembeddingFilePath;
                        SParameterOrientation deembeddingOrientation = PinSiteUtility.GetSParameterOrientationFromConnection(connection);
                        // The table name uses only the first site number of the connection.
                        string deembeddingTableName = PinSiteUtility.CreateDeembeddingTableNameWithSFPNamingScheme(connection.Pin.Name, connection.SiteNumbers[0].ToString());
                        portList.Add(new Port(
                            portNames[i],
                            connectionPin,
                            siteAwarePortToRFmx,
                            deembeddingFileFullPath,
                            deembeddingTableName,
                            deembeddingOrientation,
                            portConnectionType));
                    }
                }
                else
                {
                    portList.Add(new Port(portNames[i]));
                }
            }
            ports = portList.ToArray();
        }

        /// <summary>
        /// Picks the Port object to show for the name the driver reports; the order of the checks
        /// below matters.
        /// </summary>
        private Port SelectPort(InstrumentFramework.IDriverOperations driverOperations, IEnumerable<Port> ports, string activePortName)
        {
            var portsWithMatchingPortName = ports.Where(port => port.PortName == activePortName).ToList();

            //  Create a port with the queried value if configuration is unsupported.
            if (portsWithMatchingPortName.Count == 0)
            {
                return new Port(activePortName);
            }

            //  Mismatch of port configurations or only one option is available or site pin configurations are irrelevant.
            if (portsWithMatchingPortName.Count == 1)
            {
                return portsWithMatchingPortName.First();
            }

            //Handle the case where the port is muxed.
            //When the device is not in Monitor Mode, the CurrentValue of selected port will only differ
            //from the queried value when a site pin configuration is changed. When this occurs, we must keep
            //the current site pin configuration and only query the results for debugging, if necessary.
            if(CurrentValue.PortName == activePortName)
            {
                return CurrentValue;
            }

            // Reached only when the user had not chosen this port, so all its connections are
            // shown combined.
            return CreateMuxedPort(portsWithMatchingPortName);
        }

        private void Query(InstrumentFramework.IDriverOperations driverOperations, bool isValidated)
        {
            // An unavailable attribute is not queried and keeps its current choices.
            if (!Available)
            {
                return;
            }

            var driverOperationsInternal = (IDriverOperationsInternal)driverOperations;
            string[] availablePorts = new string[0];
            driverOperationsInternal.GetAvailablePorts(ref availablePorts);
            // Without any reported ports the enum is left untouched, so the dummy value survives.
            if (availablePorts.Length == 0)
            {
                return;
            }

            try
            {
                string activePortName;
                string attributeSelectString = string.Empty;
                if (_configureToRFmx)
                {
                    if (isValidated)
                    {
                        attributeSelectString = SelectorStringBuilder.GetSelectorString(driverOperationsInternal, SelectorStringUtility.QueryActions);
                        driverOperationsInternal.GetStringAttribute(attributeSelectString, Identifier, out activePortName);
                    }
                    else
                    {
                        attributeSelectString = SelectorStringBuilder.GetSelectorString(driverOperationsInternal, SelectorStringUtility.QueryDesiredActions);
                        driverOperationsInternal.GetDesiredStringAttribute(attributeSelectString, Identifier, out activePortName);
                    }
                }
                else
                {
                    // Without RFmx configuration the driver is not queried: the dummy falls back
                    // to the first available port, otherwise the current choice stays.
                    activePortName = CurrentValue.PortName == DummyDefaultPortName ? availablePorts.FirstOrDefault() : CurrentValue.PortName;
                }

                //  In certain cases, the RFmx query may return a port name that isn't in the driver's available ports.
                //  This should never be the case, but this code prevents errors when a port not in available ports is returned.
                if (!availablePorts.Contains(activePortName))
                {
                    //  Since active port has to be equal to a port
                    //  In the enum value pairs, we add it to the available ports.
                    availablePorts = availablePorts.Append(activePortName).ToArray();
                }

                var deviceName = driverOperationsInternal.SelectedDevice;
                // The cast result is used without a null check, so the device capabilities must be
                // the RFSigAn kind.
                string deviceForPinMapMatching = ((driverOperations.DeviceManager.GetDeviceCapabilities(deviceName)) as InstrumentFramework.RFSigAn.IDeviceCapabilities).DeviceForPinMapMatching;
                IDictionary<Port, string> supportedEnumValuePairsAndValue = GetAvailablePortEnumValuePairs(availablePorts, deviceForPinMapMatching);
                Port selectedPort = SelectPort(driverOperations, supportedEnumValuePairsAndValue.Keys, activePortName);

                //  We need to capture any port names returned by RFmx, even in the event that the Pin map does not contain the port name.
                //  This ensures that we handle the case where RFmx is configured to a port name different than what is in the pin map.
                if (!supportedEnumValuePairsAndValue.ContainsKey(selectedPort))
                {
                    supportedEnumValuePairsAndValue.AddRange(new Dictionary<RF.Port, string> { { selectedPort, selectedPort.DisplayAlias } });
                }

                UpdateSupportedEnumValuePairsAndValue(supportedEnumValuePairsAndValue, selectedPort);
                // The label switches with pin map activity, so it is refreshed on every successful
                // query.
                Label = PinMapService.IsActive ? _sitePinLabel : _portLabel;
            }
            catch (Exception ex)
            {
                // Only fatal monitor-mode errors propagate; others leave the previous values in
                // place.
                if (driverOperationsInternal.GetFlagsForMonitorModeException(ex).HasFlag(Debug.MonitorModeExceptionFlags.Fatal))
                {
                    throw;
                }
            }
        }

        private void ApplyDeembeddingFromPinMapFile(IDriverOperationsInternal driverOperations, Port port)
        {
            // Nothing to deembed without a table name; Muxed ports have none by construction.
            if (string.IsNullOrEmpty(port.DeembeddingTableName) || port.PortConnectionType == RF.PortConnectionType.Muxed)
            {
                return;
            }

            //  In Monitor Mode, we are always able to deembed muxed measurements that have already been acquired.
            if (MonitorModeUtility.GetInstrumentDebugState(driverOperations.MonitorMode, driverOperations.DebugStatus) == Debug.InstrumentDebugState.On
                && port.PortConnectionType != PortConnectionType.MuxedDebugRequired)
            {
                return;
            }

            //  if applying ES deembedding, we need to load the S2P file into the driver's deembedding tables
            //  if applying EV we just need to select the corresponding deembedding table

            //Check if Deembedding table is already loaded
            bool tableAlreadyLoaded = false;
            var calPlane = string.Empty;
            string[] calibrationPlaneNames = new string[0];
            driverOperations.GetCalibrationPlaneNames(ref calibrationPlaneNames);

            // The first calibration plane that already holds the table wins, and its name is
            // reused for selection below.
            foreach (var cal in calibrationPlaneNames)
            {
                string[] deembeddingTables = new string[0];
                driverOperations.GetExternalAttenuationTableNames(cal, port.PortName, ref deembeddingTables);
                // Table names are matched case-insensitively.
                tableAlreadyLoaded = deembeddingTables.
                    Where(x => x.Equals(port.DeembeddingTableName, StringComparison.OrdinalIgnoreCase)).
                    Any();

                if (tableAlreadyLoaded)
                {
                    calPlane = cal;
                    break;
                }
            }

            // Loading needs a file; with no path the port is left without deembedding.
            if (!tableAlreadyLoaded)
            {
                if (string.IsNullOrEmpty(port.DeembeddingFilePath))
                {
                    return;
                }
                // Prefers the first enabled calibration plane, then any plane, else an empty name.
                IEnumerable<string> enabledCalPlane = calibrationPlaneNames.Where(calPlane => driverOperations.GetCalibrationPlaneEnabled(calPlane));
                calPlane = enabledCalPlane.Any() ? enabledCalPlane.First() : calibrationPlaneNames.Any() ? calibrationPlaneNames.First() : string.Empty;
                var deembeddingParams = new DeembeddingParameters(
                                            deembeddingFileFullPath: PinSiteUtility.GetDeembeddingFullFilePath(port.DeembeddingFilePath, PinMapService),
                                            port: port.PortName,
                                            deembeddingCalibrationPlaneName: calPlane,
                                            deembeddingTableName: port.DeembeddingTableName,
                                            activeDeembeddingTable: true,
                                            sParameterOrientation: port.DeembeddingOrientation,
                                            interpolationType: InterpolationType.High,
                                            linInterpolationFormat: LinearInterpolationFormat.RectilinearCartesian);

                driverOperations.LoadSParameterExternalAttenuationTableFromS2pFile(deembeddingParams);
            }
            else
            {
                var selectorString = string.Empty;

                // An empty plane leaves the selector with only the port part.
                if (!string.Equals(calPlane, string.Empty, StringComparison.OrdinalIgnoreCase))
                {
                    selectorString = SelectorStringUtility.AppendCalibrationPlaneToSelectorString(selectorString, calPlane);
                }

                selectorString = SelectorStringUtility.AppendPortToSelectorString(selectorString, port.PortName);
                driverOperations.SelectActiveExternalAttenuationTable(selectorString, port.DeembeddingTableName);
            }
        }
    }
}
