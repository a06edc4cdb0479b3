using NationalInstruments.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Grpc.Core;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.RFmx.Internal;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// This class cannot be instantiated directly. It is exposed as a singleton and should be accessed via the GlobalHardwareSessionManager.Instance
    /// element.
    /// Handles hardware sessions. It contains all of the sessions currently open. Because the sessions must be opened for the current instrument,
    /// all of the session are requested via the current instance and visible for the all instrument in the same execution.
    /// </summary>
    internal sealed class GlobalHardwareSessionManager
    {
        // All accesses to the _sessionsBySourceByServer dictionary from outside this class *must* be done using the this lock object.
        private static readonly object _syncObject = new object();

        /// <summary>
        /// The driver abstraction, which the test-only constructor lets a fake replace.
        /// </summary>
        private readonly IRFmxInstrMX _rfmxInstrMX;

        /// <summary>
        /// Static class initializer. For information about type initialization, see MSDN.
        /// </summary>
        static GlobalHardwareSessionManager()
        {
            Instance = new GlobalHardwareSessionManager();
        }

        /// <summary>
        /// Holds at most one session per resource on each server; a server key exists only after
        /// RegisterServer, and AddSession relies on that.
        /// </summary>
        private readonly Dictionary<GrpcDeviceServerIdentifier, Dictionary<string, Session>> _sessionsBySourceByServer = new Dictionary<GrpcDeviceServerIdentifier, Dictionary<string, Session>>();

        private GlobalHardwareSessionManager()
        {
            _rfmxInstrMX = new RFmxInstrMXWrapper();
        }

        /// <summary>
        /// This constructor is only used for the unit tests. It allows a fake driver to be used for the rfmxInstrMX variable.
        /// </summary>
        internal GlobalHardwareSessionManager(IRFmxInstrMX fakeDriver)
        {
            _rfmxInstrMX = fakeDriver;
        }

        /// <summary>
        /// Gets the singleton instance of the GlobalHardwareSessionManager
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Caps", Justification = "Normal Singleton naming")]
        public static GlobalHardwareSessionManager Instance { get; }

        /// <summary>
        /// This method is called by the RFmx InstrumentHardwareSession class during the Initialize method of all of the instruments. Any session already open
        /// for the resource is closed and removed before a new RFmxInstrMX session is opened and stored.
        /// </summary>
        /// <param name="resourceName">String with the name of the resource (Source/Name in IliUIA or PC External in RFmxNI5840)</param>
        /// <param name="optionString">Option strings for the RFmxInstrMX Session constructor. The values to set initial settings.</param>
        /// <param name="sessionIdentifier">Integer with the information about the type of session requested (IQGenerator, CWGenerator, SAnalyzer ...)</param>
        /// <param name="serverIdentifier">DeviceIdentifier for the device</param>
        /// <param name="modelName">Model name of the device.</param>
        /// <returns>The RFmxInstrMX with the session opened in software.</returns>
        public RFmxInstrMX InitializeSession(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, string optionString, int sessionIdentifier, string modelName)
        {
            lock (_syncObject)
            {
                // Any earlier session on the resource is closed first, whatever its identifier, so
                // the new one replaces it and the Add below cannot hit a duplicate key.
                CloseAndRemoveAnySession(serverIdentifier, resourceName);

                // The whole open happens under the lock, so a slow remote open blocks every other
                // session query in the process.
                RFmxInstrMX rfmxInstrMx = serverIdentifier.IsRemote
                    ? InitializeRemoteSession(serverIdentifier, resourceName, optionString, modelName)
                    : _rfmxInstrMX.GetSession(resourceName, optionString);

                // If the server was never registered, AddSession logs and then fails dereferencing
                // a null dictionary, after the driver session is already open.
                AddSession(serverIdentifier, resourceName, rfmxInstrMx, sessionIdentifier);
                return rfmxInstrMx;
            }
        }

        /// <summary>
        /// This method is called by the Instruments that have requested the session when the InstrumentHardwareSession object is closed or disposed.
        /// If a session with the given session identifier exists for the resource, it is closed and removed.
        /// </summary>
        /// <param name="serverIdentifier">DeviceIdentifier for the device</param>
        /// <param name="resourceName">String with the name of the source (Source/Name in IliUIA or PC External in RFmxNI5840)</param>
        /// <param name="sessionIdentifier">Integer with the information about the type of session requested (IQGenerator, CWGenerator, SAnalyzer ...)</param>
        public void CloseSession(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, int sessionIdentifier)
        {
            lock (_syncObject)
            {
                // A matching resource with a different session identifier is left open; only the
                // owner of that identifier can close it.
                if (TryGetSession(serverIdentifier, resourceName, sessionIdentifier, out Session session))
                {
                    session.RFmxSession.Close();
                    RemoveSession(serverIdentifier, resourceName);
                }
            }
        }

        /// <summary>
        /// This method is used by the instruments that has declared a reservation to the ReserveHardware method of the InstrumentHardwareSession object to verify if the hardware
        /// reservation is still valid.
        /// </summary>
        /// <param name="serverIdentifier">DeviceIdentifier for the device</param>
        /// <param name="resourceName">String with the name of the resource (Source/Name in IliUIA or PC External in RFmxNI5840)</param>
        /// <param name="sessionIdentifier">Integer with the information of the session requested (IQGenerator, CWGenerator, SAnalyzer ...)</param>
        /// <returns>Bool indicates if the session is already opened in the current execution.</returns>
        public bool DoesSessionExist(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, int sessionIdentifier)
        {
            lock (_syncObject)
            {
                return TryGetSession(serverIdentifier, resourceName, sessionIdentifier, out Session session);
            }
        }

        /// <summary>
        /// This method is used by the instruments to verify if there is an existing session created in the current task for the resource.
        /// </summary>
        /// <param name="serverIdentifier">DeviceIdentifier for the device</param>
        /// <param name="resourceName">Name of the source of the instrument</param>
        /// <returns>Bool indicating if the session is in the current dictionary.</returns>
        public bool DoesSessionExist(GrpcDeviceServerIdentifier serverIdentifier, string resourceName)
        {
            lock (_syncObject)
            {
                // Matches any session identifier on the resource.
                return TryGetSession(serverIdentifier, resourceName, out Session session);
            }
        }

        public void GetOpenSessionsInformation(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, out string infoJson)
        {
            lock (_syncObject)
            {
                try
                {
                    // Failures are caught and yield an empty string instead of throwing;
                    // exceptions that ExceptionHelper says must not be caught still propagate.
                    if (serverIdentifier.IsRemote)
                    {
                        _rfmxInstrMX.GetOpenSessionsInformation(serverIdentifier.UniqueId, resourceName, out infoJson);
                    }
                    else
                    {
                        _rfmxInstrMX.GetOpenSessionsInformation(resourceName, out infoJson);
                    }
                }
                catch (Exception e) when (ExceptionHelper.ShouldExceptionBeCaught(e))
                {
                    // GetSessionInformation is an internal network function. We usually log it as an error if it fails. We don't probably want to show this
                    // as an error to the users though. Here are the scenarios where this function might fail:
                    //  (1) We will fail to call it when we connect to a DLL that doesn't have this function yet. Here are some scenarios for this:
                    //      (a) NI-RFmxInstr is connected to NI-5840 is using a DLL that does not expose this function.
                    //      (b) NI-RFmxBase or a higher product is connected to NI-5840 is using a DLL that does not expose this function.
                    //      (c) NI-RFmxInstrMX is connected to an RFmxInstr that doesn't expose this function.
                    //      (d) The NI-RFmx driver being used is an internal driver that doesn't implement this function yet.
                    //   (2) This function could fail on the instrument if what is specified for "resourceName" is not valid or if the instrument is not being used and is
                    //       being detected as a zombie session.
                    if (e is EntryPointNotFoundException || e is DllNotFoundException || e is RpcException)
                    {
                        // Expected when the driver or DLL lacks the function or the gRPC call
                        // fails; logged, not reported as internal.
                        Log.LogError(e, "Error encountered while trying to call GetOpenSessionsInformation");
                    }
                    else
                    {
                        Log.ReportErrorInternal($"Unexpected exception thrown while trying to call GetOpenSessionsInformation: {e}");
                    }

                    infoJson = string.Empty;
                }
            }
        }

        public void RegisterServer(GrpcDeviceServerIdentifier serverIdentifier, IGrpcDeviceServerManager serverManager)
        {
            // First check under the lock avoids network work for servers already registered.
            lock (_syncObject)
            {
                if (_sessionsBySourceByServer.ContainsKey(serverIdentifier))
                {
                    return;
                }
            }

            // Making a gRPC call should avoid holding the session lock.
            GrpcDeviceServerInfo result = null;
            // For a remote server, connection info is resolved outside the lock; a disconnected
            // server is not scanned for and ends in the throw below.
            if (serverIdentifier.IsRemote)
            {
                if (serverManager.IsServerConnected(serverIdentifier))
                {
                    result = serverManager.GetAlreadyConnectedServerInfo(serverIdentifier);
                }
                else
                {
                    // If the server is not connected, I don't want to kick off the network scan.
                    result = GrpcDeviceServerInfo.CreateDisconnected(serverIdentifier, StatusCode.Unavailable);
                }

                // Throws for a disconnected or failed server, so no entry is added and later calls
                // try again.
                GrpcDeviceServerException.ThrowOnError(result);
            }

            lock (_syncObject)
            {
                // We need to check it again, because something might have changed since the first check.
                if (_sessionsBySourceByServer.ContainsKey(serverIdentifier))
                {
                    // We might get a different gRPC server info, but let's return the first one after the initial check.
                    return;
                }

                if (serverIdentifier.IsRemote)
                {
                    // Prewire the server info to RFmx
                    _rfmxInstrMX.RegisterGrpcChannel(serverIdentifier.UniqueId, result.Channel);
                }

                _sessionsBySourceByServer.Add(serverIdentifier, new Dictionary<string, Session>());
            }
        }

        /// <summary>
        /// Intentionally empty; registered servers and their dictionaries are never removed.
        /// </summary>
        public void UnregisterServer(GrpcDeviceServerIdentifier serverIdentifier)
        {
        }

        /// <summary>
        /// Create a new Remote Device session. This is a separate function from the other InitializeSession functions since it includes telemetry.
        /// </summary>
        private RFmxInstrMX InitializeRemoteSession(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, string optionString, string modelName)
        {
            RFmxInstrMX rfmxInstrMx;
            try
            {
                // Connection success or failure is logged for telemetry; the original exception is
                // rethrown unchanged.
                rfmxInstrMx = _rfmxInstrMX.GetSession(serverIdentifier.UniqueId, resourceName, optionString);
            }
            catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
            {
                CeipLogger.UnifiedTaskUsageLoggerInstance.LogRemoteDeviceConnection(serverIdentifier, resourceName, modelName, false);
                throw;
            }

            CeipLogger.UnifiedTaskUsageLoggerInstance.LogRemoteDeviceConnection(serverIdentifier, resourceName, modelName, true);
            return rfmxInstrMx;
        }

        private bool TryGetSession(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, out Session session)
        {
            // Both the server and the resource must be present; an unregistered server simply
            // gives false.
            session = default;
            return _sessionsBySourceByServer.TryGetValue(serverIdentifier, out Dictionary<string, Session> sessionsBySource) &&
                   sessionsBySource.TryGetValue(resourceName, out session);
        }

        private void CloseAndRemoveAnySession(GrpcDeviceServerIdentifier serverIdentifier, string resourceName)
        {
            if (TryGetSession(serverIdentifier, resourceName, out Session session))
            {
                session.RFmxSession.Close();
                RemoveSession(serverIdentifier, resourceName);
            }
        }

        /// <summary>
        /// Succeeds only if the stored session has exactly this identifier.
        /// </summary>
        private bool TryGetSession(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, int sessionIdentifier, out Session matchingSession)
        {
            matchingSession = default;
            if (TryGetSession(serverIdentifier, resourceName, out Session session) &&
                session.SessionIdentifier == sessionIdentifier)
            {
                matchingSession = session;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method to add new declared sessions to the _sessionsBySourceByServer dictionary.
        /// </summary>
        /// <param name="serverIdentifier">DeviceIdentifier for the device</param>
        /// <param name="resourceName">String with the name of the resource (Source/Name in IliUIA or PC External in RFmxNI5840)</param>
        /// <param name="rfmxSession">The RFmxInstrMX declared by the instrument</param>
        /// <param name="sessionIdentifier">Integer with the session requested (Analog Generator, Spectrum Analyzer, LTE...)</param>
        private void AddSession(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, RFmxInstrMX rfmxSession, int sessionIdentifier)
        {
            if (!_sessionsBySourceByServer.TryGetValue(serverIdentifier, out var sessionsBySource))
            {
                Log.ReportErrorInternal($"Server {serverIdentifier.UniqueId} is not registered.");
            }

            Session session = new Session(rfmxSession, sessionIdentifier);
            // Throws if the resource already has a session; InitializeSession removes it first to
            // keep that from happening.
            sessionsBySource.Add(resourceName, session);
        }

        /// <summary>
        /// Method to remove the session of the given source from the dictionary.
        /// </summary>
        /// <param name="serverIdentifier">DeviceIdentifier for the device.</param>
        /// <param name="resourceName">String with the name of the source (Source/Name in IliUIA or PC External in RFmxNI5840).</param>
        private void RemoveSession(GrpcDeviceServerIdentifier serverIdentifier, string resourceName)
        {
            if (!_sessionsBySourceByServer.TryGetValue(serverIdentifier, out var sessionsBySource))
            {
                Log.ReportErrorInternal($"Server {serverIdentifier.UniqueId} is not registered.");
                return;
            }

            // A missing entry is only logged, since callers check for the session before removing
            // it.
            if (!sessionsBySource.Remove(resourceName, out _))
            {
                Log.ReportErrorInternal("This method expects the dictionary to contain a session for the given resource name " + resourceName + ".");
            }
        }

        /// <summary>
        /// This class represents a global hardware session. It holds the raw RFmxInstrMX session and the session identifier.
        /// </summary>
        private sealed class Session
        {
            /// <summary>
            /// Initializes a new instance of the Session class.
            /// </summary>
            /// <param name="rfmxSession">Instance of RFmxInstrMX that controls a hardware session</param>
            /// <param name="sessionIdentifier">The value of the session identifier.</param>
            public Session(RFmxInstrMX rfmxSession, int sessionIdentifier)
            {
                RFmxSession = rfmxSession;
                SessionIdentifier = sessionIdentifier;
            }

            /// <summary>
            /// Gets the RFmx session for this hardware session.
            /// </summary>
            public RFmxInstrMX RFmxSession { get; }

            /// <summary>
            /// Identifies the session type requested, compared by CloseSession and
            /// DoesSessionExist.
            /// </summary>
            public int SessionIdentifier { get; }
        }
    } // class
} // namespace
