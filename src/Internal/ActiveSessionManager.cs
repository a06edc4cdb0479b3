/*
 * Owns the single driver session one RFSigAn client works with. That session is a hardware session
 * shared through GlobalHardwareSessionManager, a simulated session built locally, or an
 * analysis-only session for file data. Each Initialize method records the server, channel source
 * and data source, then adds the session to SessionCollection, keyed by server, source and session
 * type. InstrSession, Close and the validity checks look the session up again with those same
 * keys. RemoveAndDisposeSessionIfInvalid drops a session whose type, data source or hardware state
 * no longer fits, after which another Initialize call can run.
 */
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;
using NationalInstruments.RFmx.InstrMX;
using System;
using System.Diagnostics.Contracts;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class ActiveSessionManager
    {
        /// <summary>
        /// Replaced by every Initialize method; lookups made before any initialization use the
        /// default identifier.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; private set; } = GrpcDeviceServerIdentifier.Default;

        private readonly IDeviceManager _deviceManager;

        /// <summary>
        /// Data source recorded at initialization; RemoveAndDisposeSessionIfIncorrectType compares
        /// it with the caller's data source to decide whether the session must be replaced.
        /// </summary>
        private InstrumentFramework.RFSigAn.DataSource _dataSource;
        /// <summary>
        /// Channel source of the current session, empty until an Initialize method runs; together
        /// with Server it is the key for every SessionCollection lookup.
        /// </summary>
        private string _selectedSource = string.Empty;
        private readonly IGrpcDeviceServerManager _serverManager;

        /// <summary>
        /// Drawn once per manager instance and passed to the global manager both when the hardware
        /// session is opened and when it is closed, so both calls name the same client.
        /// </summary>
        public int UniqueSessionIdentifier { get; } = SessionIdentifierGenerator.Instance.GetUniqueIdentifier();

        private DriverSessionCollection<RFmxInstrMX> SessionCollection { get; } = new DriverSessionCollection<RFmxInstrMX>();

        public ActiveSessionManager(IDeviceManager deviceManager, IGrpcDeviceServerManager serverManager)
        {
            _deviceManager = deviceManager;
            _serverManager = serverManager;
        }

        public RFmxInstrMX InstrSession
        {
            get
            {
                // SessionType.Any returns whichever type is stored for the current source and
                // server, so callers need not know whether it is hardware, simulated or file
                // based.
                return SessionCollection[Server, _selectedSource, SessionType.Any];
            }
        }

        public string SelectedDevice
        {
            // The hardware session is opened and closed under this device name, not under the full
            // channel source.
            get { return _selectedSource.GetDeviceNameFromChannelSource(); }
        }

        private bool AnySession
        {
            get
            {
                // Checks the whole collection, not only entries for the current source.
                return SessionCollection.Any(SessionType.Any);
            }
        }

        private bool IsHardwareSession
        {
            get
            {
                return SessionCollection.ContainsSession(_selectedSource, SessionType.Hardware, Server);
            }
        }

        /// <summary>
        /// Runs two checks in order: first a session of the wrong type or data source is closed and
        /// cleared, then a hardware session that no longer answers is closed and removed. removed
        /// is true only when the collection holds no session at all afterward; with no session at
        /// entry it stays false and nothing is closed.
        /// </summary>
        public void RemoveAndDisposeSessionIfInvalid(SessionType preferredSessionType, InstrumentFramework.RFSigAn.DataSource dataSource, out bool removed)
        {
            removed = false;
            if (!AnySession)
            {
                return;
            }

            RemoveAndDisposeSessionIfIncorrectType(preferredSessionType, dataSource);
            RemoveAndDisposeHardwareSessionIfInvalid();
            removed = !AnySession;
        }

        public void InitializeHardwareSession(GrpcDeviceServerIdentifier serverIdentifier, string source, string optionString)
        {
            Verifier.VerifyArgumentIsNotNull(serverIdentifier, nameof(serverIdentifier));
            AssertNoSession();

            Server = serverIdentifier;
            _selectedSource = source;
            _dataSource = InstrumentFramework.RFSigAn.DataSource.Hardware;
            // The server is registered with the global manager before the snapshot-interest and
            // session calls, which address it through Server.
            GlobalHardwareSessionManager.Instance.RegisterServer(Server, _serverManager);
            RegisterSpecialClientSnapshotInterest(SelectedDevice);

            string modelName;
            string accessory;
            _deviceManager.GetModelNamesForSource(source, out modelName, out accessory);
            // The shared global manager creates the session under the device name and this
            // manager's identifier; it is then recorded as a Hardware entry under the full source.
            var hardwareSession = GlobalHardwareSessionManager.Instance.InitializeSession(Server, SelectedDevice, optionString, UniqueSessionIdentifier, modelName);
            SessionCollection.AddSession(source, SessionType.Hardware, hardwareSession, Server);
        }

        public void InitializeSimulatedSession(SourceIdentificationInformation sourceIdentificationInformation)
        {
            AssertNoSession();

            Server = sourceIdentificationInformation.Server;
            _selectedSource = sourceIdentificationInformation.Source;
            // Simulated sessions carry the Hardware data source but are stored as InstrSession
            // type, so the type check keeps them only when the caller's preferred type is not
            // Hardware.
            _dataSource = InstrumentFramework.RFSigAn.DataSource.Hardware;

            var optionString = GetOptionString(sourceIdentificationInformation);
            // Appending a new GUID gives each simulated session its own resource name, so two
            // simulated sessions for the same device never share one.
            var resourceName = SelectedDevice + Guid.NewGuid();

            GlobalHardwareSessionManager.Instance.RegisterServer(Server, _serverManager);

            // Built directly rather than through the global manager, so CloseSession closes it
            // itself instead of going through the shared manager.
            var instrSession = new RFmxInstrMX(
                sourceIdentificationInformation.Server.UniqueId,
                resourceName,
                optionString);
            SessionCollection.AddSession(sourceIdentificationInformation.Source, SessionType.InstrSession, instrSession, sourceIdentificationInformation.Server);
        }

        public void InitializeAnalysisFromFileSession(SourceIdentificationInformation sourceIdentificationInformation)
        {
            AssertNoSession();

            Server = sourceIdentificationInformation.Server;
            _selectedSource = sourceIdentificationInformation.Source;
            // For the File data source the expected type is always InstrSession, so this session
            // passes the type check as long as the caller also passes File.
            _dataSource = InstrumentFramework.RFSigAn.DataSource.File;

            GlobalHardwareSessionManager.Instance.RegisterServer(Server, _serverManager);
            // An empty resource name with the "AnalysisOnly=1" option string opens a session tied
            // to no device resource.
            var instrSession = new RFmxInstrMX(
                sourceIdentificationInformation.Server.UniqueId,
                resourceName: string.Empty,
                optionString: "AnalysisOnly=1");

            SessionCollection.AddSession(sourceIdentificationInformation.Source, SessionType.InstrSession, instrSession, sourceIdentificationInformation.Server);
        }

        public void Close()
        {
            // Does nothing when no session exists for the current source and server, so repeated
            // calls are harmless.
            if (SessionCollection.ContainsSession(_selectedSource, SessionType.Any, Server))
            {
                // Closing must come before Clear, because CloseSession finds the session and its
                // type through the collection.
                CloseSession();
                SessionCollection.Clear(_selectedSource, Server);
            }
        }

        /// <summary>
        /// A null or disposed session is invalid; otherwise a model query probes the driver.
        /// Exceptions rejected by ShouldExceptionBeCaught propagate. A caught exception marks the
        /// session invalid only when IsSessionInvalid says so, so other driver errors still count
        /// as valid.
        /// </summary>
        public bool IsSessionValid()
        {
            var instSession = InstrSession;
            if (instSession == null || instSession.IsDisposed)
            {
                return false;
            }
            try
            {
                string modelName;
                instSession.GetInstrumentModel(string.Empty, out modelName);
                return true;
            }
            catch (Exception exception) when (exception.ShouldExceptionBeCaught())
            {
                return !exception.IsSessionInvalid();
            }
        }

        /// <summary>
        /// A hardware session is shared, so the global manager is told that this client's
        /// identifier is done with it; any other session is closed directly.
        /// </summary>
        private void CloseSession()
        {
            if (IsHardwareSession)
            {
                GlobalHardwareSessionManager.Instance.CloseSession(Server, SelectedDevice, UniqueSessionIdentifier);
            }
            else
            {
                InstrSession.Close();
            }
        }

        private void RemoveAndDisposeHardwareSessionIfInvalid()
        {
            if (!IsHardwareSession)
            {
                return;
            }

            if (!IsSessionValid())
            {
                // Images are not cleared here because an invalid session means that the resource has been
                // either closed or reset in some way, and any requests from the client to snapshot a trace
                // should indicate that the trace is invalid
                CloseSession();
                // Only the Hardware entry is removed here, while type mismatches clear every entry
                // for the source.
                SessionCollection.RemoveSession(_selectedSource, SessionType.Hardware, Server);
            }
        }

        private void RemoveAndDisposeSessionIfIncorrectType(SessionType preferredSessionType, InstrumentFramework.RFSigAn.DataSource dataSource)
        {
            // Example: preferred Hardware with data source File expects InstrSession, so a stored
            // Hardware session is closed and every entry for the source is cleared. A changed data
            // source alone also triggers the clear.
            var expectedSessionType = GetExpectedSessionType(preferredSessionType, dataSource);
            if (!SessionCollection.ContainsSession(_selectedSource, expectedSessionType, Server) || dataSource != _dataSource)
            {
                CloseSession();
                SessionCollection.Clear(_selectedSource, Server);
            }
        }

        private static SessionType GetExpectedSessionType(SessionType preferredSessionType, InstrumentFramework.RFSigAn.DataSource dataSource)
        {
            // Only the pair Hardware preferred type with Hardware data source expects a Hardware
            // session; every other pair expects InstrSession.
            return preferredSessionType == SessionType.Hardware && dataSource == InstrumentFramework.RFSigAn.DataSource.Hardware
                ? SessionType.Hardware
                : SessionType.InstrSession;
        }

        [ContractAbbreviator]
        private void AssertNoSession()
        {
        }

        private void RegisterSpecialClientSnapshotInterest(string resourceName)
        {
            try
            {
                // For a remote server the unique identifier is passed alongside the resource name
                // and logged as "serverId.resourceName"; a local server uses the resource name
                // alone.
                if (Server.IsRemote)
                {
                    IFRFmxEventSource.Log.RegisterSpecialClientSnapshotInterestCalled(Server.UniqueId + "." + resourceName);
                    RFmxInstrMX.RegisterSpecialClientSnapshotInterest(Server.UniqueId, resourceName);
                }
                else
                {
                    IFRFmxEventSource.Log.RegisterSpecialClientSnapshotInterestCalled(resourceName);
                    RFmxInstrMX.RegisterSpecialClientSnapshotInterest(resourceName);
                }
            }
            catch (Exception)
            {
                // Prior to RFmx 2.2 this function confirms that the SMO has been started and there were known issues around trying to
                // start up the SMO when snapshotting multi-channel files in the web tools. So if for some reason the call above fails
                // we want the session manager to continuing working. There is nothing the simulation client can do to recover at this
                // point, most likely a dependency of RFMx does not exist.
            }
        }

        private string GetOptionString(SourceIdentificationInformation sourceIdentificationInformation)
        {
            // A direct cast, so capabilities that are not RFSigAn device capabilities throw
            // InvalidCastException.
            var deviceCapabilities = (InstrumentFramework.RFSigAn.IDeviceCapabilities)_deviceManager.GetDeviceCapabilitiesForSource(sourceIdentificationInformation);
            var modelNameForSimulation = deviceCapabilities.ModelNameForSimulation;
            var simulationSetup = deviceCapabilities.SimulationSetup;
            // Example: model "A1" with no setup gives "Simulate=1, RFmxSetup=Model:A1"; with setup
            // "X" the setup follows a semicolon, giving "Simulate=1, RFmxSetup=Model:A1;X".
            if (string.IsNullOrEmpty(simulationSetup))
            {
                return string.Format("Simulate=1, RFmxSetup=Model:{0}", modelNameForSimulation);
            }

            return string.Format("Simulate=1, RFmxSetup=Model:{0};{1}", modelNameForSimulation, simulationSetup);
        }
    }
}
