/*
 * Wraps one RFmx instrument session for the signal analyzer framework. It opens hardware,
 * simulated or file-analysis sessions through the active session manager and caches one
 * mode-operations object per personality, with one of them current. It forwards attribute reads
 * and writes to the session and switches debug strategy as the monitor mode state machine changes.
 * Driver warnings become entries in the shared notification collection. A session must exist
 * before most members are used, and UpdateMode must pick a current mode before measurement, marker
 * or result calls. In monitor mode, snapshots polled by a snapshot manager replace the current
 * mode with a read-only view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Grpc.Core;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.Core.Internal;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RF.Attributes;
using NationalInstruments.InstrumentFramework.RF.Calibration;
using NationalInstruments.InstrumentFramework.RF.Deembedding;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using NationalInstruments.Tdms;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Most members act on the current ModeOperations or on InstrSession, and dereference them
    /// without checks, so callers keep the order: create a session first, select a mode second,
    /// then measure or configure. Methods named Try, Check or Add turn driver failures into
    /// notifications rather than exceptions.
    /// </summary>
    internal sealed class DriverOperations : BaseDriverOperations, IDriverOperationsInternal
    {
        /// <summary>
        /// Driver warning code that CheckMeasurementStatus, ValidateConfiguration and
        /// GetWarningTitle match to show the self-calibration validity title instead of the generic
        /// acquisition warning title.
        /// </summary>
        private const int SelfCalLastCalibrationStatusWarningCode = 377906;
        private readonly IDebugStateMachine _debugStateMachine;
        private readonly ActiveSessionManager _activeSessionManager;
        private readonly ISessionOperations _sessionOperations;
        private readonly IModeFactories _modeFactories;
        /// <summary>
        /// True when this client opened its own session: standalone hardware, simulated or file
        /// analysis. False when it joined as a monitor. It decides whether RemoveAllModes disposes
        /// mode objects, whether UpdateMode may proceed while debugging, and whether debug
        /// privilege can be requested.
        /// </summary>
        private bool _isStandAloneClient;
        private readonly IInstrumentNotificationCollection _notificationCollection;
        /// <summary>
        /// Cache of mode-operations objects, at most one per personality ID
        /// (GetOrCreateModeOperations looks up by ID before creating). It is cleared whenever the
        /// session is disposed or reset, because its entries are bound to that session.
        /// </summary>
        private readonly List<IModeOperations> _modeOperationsList;
        /// <summary>
        /// Created lazily by PollForMonitorModeSnapshots and set back to null by StopMonitoring.
        /// Several members test for null to tell whether monitoring is active.
        /// </summary>
        private SnapshotManager _snapshotManager;
        /// <summary>
        /// Used only by DeviceStateChanged, so concurrent state checks read the debug state and the
        /// session privilege as one consistent pair.
        /// </summary>
        private readonly object _sessionLockObject;
        /// <summary>
        /// Chosen by UpdateDebugModeStrategy from the instrument debug state. ValidateConfiguration
        /// commits through it and Close closes through it, so the same call acts differently in
        /// standalone, monitor and debug-controller roles.
        /// </summary>
        private IDebugModeStrategy _debugModeStrategy;
        private readonly IDriverConfigurationManager _driverConfigurationManager;
        /// <summary>
        /// The session manager must be built before SessionParameters, because the parameters take
        /// its unique session identifier. The strategy starts as standalone until a monitor mode is
        /// configured.
        /// </summary>
        public DriverOperations(IModeFactories modeFactories, IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, ISessionOperations sessionOperations, ICompositionHost host)
        {
            _modeFactories = modeFactories;
            DeviceManager = deviceManager;
            _notificationCollection = notificationCollection;
            _sessionOperations = sessionOperations;
            _debugStateMachine = new DebugStateMachine(this);
            _modeOperationsList = new List<IModeOperations>();
            _sessionLockObject = new object();
            _debugModeStrategy = new StandAloneStrategy();
            _activeSessionManager = new ActiveSessionManager(deviceManager, host.GetSharedExportedValue<IGrpcDeviceServerManager>());
            _driverConfigurationManager = new DriverConfigurationManager();
            SessionParameters = new SessionParameters(_activeSessionManager.UniqueSessionIdentifier);
        }
        /// <summary>
        /// Null until one of the Initialize paths opens a session. Many public members dereference
        /// it directly, so they need an open session.
        /// </summary>
        private RFmxInstrMX InstrSession
        {
            get { return _activeSessionManager.InstrSession; }
        }
        public override IDeviceManager DeviceManager { get; }
        public IModeOperations ModeOperations { get; private set; }
        public override ISessionParameters SessionParameters { get; }
        /// <summary>
        /// Maps the current mode's personality ID back to its factory name. It returns an empty
        /// string when no mode is selected, which lets UpdateMode treat the first selection as a
        /// mode change.
        /// </summary>
        public string ActiveMode
        {
            get
            {
                if (ModeOperations == null)
                {
                    return string.Empty;
                }
                return _modeFactories.GetModeFactoryName(ModeOperations.PersonalityID);
            }
        }
        /// <summary>
        /// While debugging hardware with an active snapshot manager, the snapshot's own flag
        /// answers. Otherwise results count as available only when the active signal is Initiated
        /// or the current result is a snapshot, and a 0.1 second wait for completion succeeds. Any
        /// exception from that wait, a timeout included, reports false rather than propagating.
        /// </summary>
        public bool ResultsAvailable
        {
            get
            {
                var currentMonitorMode = _debugStateMachine.MonitorMode;
                if (currentMonitorMode.Equals(MonitorMode.DebugHardware) && _snapshotManager != null)
                {
                    return _snapshotManager.CurrentSnapshot.ResultsAvailable;
                }
                if (ModeOperations == null)
                {
                    return false;
                }
                ulong modeTimeStamp;
                if (GetSignalState(ModeOperations.PersonalityID, ModeOperations.ActiveSignalName, out modeTimeStamp) == SignalState.Initiated || ModeOperations.CurrentResult.IsSnapshot())
                {
                    try
                    {
                        ModeOperations.WaitForMeasurementComplete(0.1, _notificationCollection);
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return false;
            }
        }
        public MonitorMode MonitorMode => _debugStateMachine.MonitorMode;
        public DebugStatus DebugStatus => _debugStateMachine.DebugStatus;
        /// <summary>
        /// Snapshot results come from another client's acquisition, so acquiring is refused while a
        /// snapshot result is current, and also when no mode is selected.
        /// </summary>
        public bool CanAcquire
        {
            get
            {
                if (ModeOperations == null)
                {
                    return false;
                }
                return !ModeOperations.CurrentResult.IsSnapshot();
            }
        }
        /// <summary>
        /// Querying needs both a selected mode and an open session. When either is missing, callers
        /// should skip driver reads.
        /// </summary>
        public bool CanQuery => (ModeOperations != null) && (InstrSession != null);
        /// <summary>
        /// Asks the driver for its version string, or returns empty without a session.
        /// GetSfpOnlyAttributes parses this value with System.Version to compare against
        /// configuration files.
        /// </summary>
        public string DriverVersion
        {
            get
            {
                if (InstrSession == null)
                {
                    return string.Empty;
                }
                InstrSession.GetRFmxVersion(out string driverVersion);
                return driverVersion;
            }
        }
        /// <summary>
        /// Delegates to the current mode, so it requires a selected mode.
        /// </summary>
        public bool CachedResultAvailable => ModeOperations.CachedResultAvailable;
        public string SelectedDevice => _activeSessionManager.SelectedDevice;
        /// <summary>
        /// True only while the session manager reports the session as valid. It does not check
        /// whether a mode is selected.
        /// </summary>
        public bool HasActiveHardwareSessions => IsSessionValid();
        /// <summary>
        /// Builds a throwaway mode object bound to a snapshot's signal and cached result, marked as
        /// a monitoring snapshot. It is not added to the mode cache and does not become the current
        /// mode.
        /// </summary>
        public IModeOperations CreateModeOperationsForSnapshot(string signalName, string resultName, IModeFactory modeFactory)
        {
            var modeOperations = modeFactory.CreateModeOperations();
            modeOperations.InitializeForMonitorMode(signalName, new Result(resultName, ResultType.MonitoringSnapshot), InstrSession);
            return modeOperations;
        }
        /// <summary>
        /// Without a snapshot manager there is no snapshot to ask about, so it reports false.
        /// Otherwise it builds a signal-plus-result selector from the current snapshot's names and
        /// queries the driver for that snapshot's traces.
        /// </summary>
        public bool GetMonitorModeAllTracesEnabled()
        {
            if (_snapshotManager == null)
            {
                return false;
            }
            InstrSession.GetTracesInfoForMonitorSnapshot(SelectorStringUtility.BuildResultString(_snapshotManager.CurrentSnapshot.OriginalSignalName, _snapshotManager.CurrentSnapshot.CachedResultName), out bool areAllTracesEnabled);
            return areAllTracesEnabled;
        }
        /// <summary>
        /// Reads the session-wide force-all-traces flag using the empty selector, unlike the
        /// monitor variant, which queries one snapshot.
        /// </summary>
        public bool GetDebugModeAllTracesEnabled()
        {
            InstrSession.GetForceAllTracesEnabled(string.Empty, out bool areAllTracesEnabled);
            return areAllTracesEnabled;
        }
        public void ConfigureForceAllTracesEnabled(bool forceAllTracesEnabled)
        {
            InstrSession.SetForceAllTracesEnabled(string.Empty, forceAllTracesEnabled);
        }
        /// <summary>
        /// The first poll creates the snapshot manager, and every poll asks it to refresh the
        /// current snapshot using this object, the mode factories and the notification collection.
        /// Monitoring stays active until StopMonitoring drops the manager.
        /// </summary>
        public void PollForMonitorModeSnapshots(IMonitorModeFilter monitorModeFilter)
        {
            if (_snapshotManager == null)
            {
                _snapshotManager = new SnapshotManager();
            }

            _snapshotManager.UpdateCurrentSnapshot(this, monitorModeFilter, _modeFactories, _notificationCollection);
        }
        /// <summary>
        /// Starts reading the current monitoring snapshot. When none is current, it tries once to
        /// build one from the latest configuration, and returns false if that also yields nothing.
        /// A snapshot carrying a warning has its warning re-fetched and reposted before the current
        /// mode is switched to a snapshot reader. The out value reports whether the snapshot was
        /// validated, and it stays true on the false path.
        /// </summary>
        public bool TryStartMonitorModeRead(IMonitorModeFilter monitorModeFilter, out bool validated)
        {
            validated = true;
            if (_snapshotManager.CurrentSnapshot == null)
            {
                _snapshotManager.UpdateCurrentSnapshotWithLatestConfiguration(this, monitorModeFilter, _modeFactories);
                if (_snapshotManager.CurrentSnapshot == null)
                {
                    return false;
                }
            }
            // A nonzero warning code means the driver holds a pending warning for this snapshot. A
            // temporary mode object waits on the snapshot's measurements so that GetWarning
            // returns that warning's text and code.
            if (_snapshotManager.CurrentSnapshot.WarningCode != 0)
            {
                var modeFactory = _modeFactories.GetModeFactory(_modeFactories.GetModeFactoryName(_snapshotManager.CurrentSnapshot.Personality));
                var modeOperationsForSnapshot = CreateModeOperationsForSnapshot(_snapshotManager.CurrentSnapshot.OriginalSignalName, _snapshotManager.CurrentSnapshot.CachedResultName, modeFactory);
                _snapshotManager.CheckIfMeasurementsInProgress(modeOperationsForSnapshot, _notificationCollection, out int _);
                InstrSession.GetWarning(out int warningCode, out string warningMessage);
                // Clearing the collection first leaves only this snapshot's warning visible, under
                // the self-cal title or the generic acquisition title chosen by GetWarningTitle.
                _notificationCollection.Clear();
                AddAcquisitionWarningNotification(warningMessage, GetWarningTitle(warningCode));
            }

            // Replaces ModeOperations with a snapshot-bound object that is not cached, so
            // CanAcquire becomes false until UpdateMode selects a cached mode again.
            SetupParametersToReadSnapshot(_snapshotManager.CurrentSnapshot);
            validated = _snapshotManager.CurrentSnapshot.Validated;
            return true;
        }
        /// <summary>
        /// Needs a snapshot manager that PollForMonitorModeSnapshots has created, and asks it to
        /// delete the current snapshot from the driver.
        /// </summary>
        public void EndMonitorModeRead()
        {
            _snapshotManager.DeleteCurrentSnapshot(this);
        }
        public override void Initialize(string taskName, bool reset)
        {
            // No-op for RFmx
        }
        /// <summary>
        /// Opens a session only when none is open and at least one source was given. It first
        /// disposes an existing session that the manager judges unfit for the requested type and
        /// data source, and empties the mode cache, because cached modes belong to the old session.
        /// File data opens an analysis session for the first source only. Hardware-only types open
        /// a hardware session with monitor mode off. Everything else becomes a simulated session,
        /// which is refused with an exception when the device capabilities lack IVI simulation.
        /// </summary>
        public void InitializeSessionIfNecessaryForStandaloneMode(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<SourceIdentificationInformation> sourceIdentificationInformations, SessionType preferredSessionType, DataSource dataSource)
        {
            Verifier.VerifyArgumentIsNotNull(serverIdentifier, nameof(serverIdentifier));
            // Runs before the early return, so a session that no longer fits is disposed even when
            // no new session will be opened.
            _activeSessionManager.RemoveAndDisposeSessionIfInvalid(preferredSessionType, dataSource, out bool sessionDisposed);
            if (sessionDisposed)
            {
                _modeOperationsList.Clear();
                ModeOperations = null;
            }
            if (InstrSession != null || !sourceIdentificationInformations.Any())
            {
                return;
            }
            if (dataSource == DataSource.File)
            {
                InitializeAnalysisFromFileSession(sourceIdentificationInformations.First());
            }
            else if (preferredSessionType.IsHardwareOnly())
            {
                InitializeHardwareSession(serverIdentifier, MonitorMode.Off, sourceIdentificationInformations.Select(info => info.Source));
            }
            else
            {
                // Only the first source's capabilities are checked. The cast assumes the device
                // manager returns signal analyzer capabilities.
                var deviceCapabilities = (NationalInstruments.InstrumentFramework.RFSigAn.IDeviceCapabilities)DeviceManager.GetDeviceCapabilitiesForSource(sourceIdentificationInformations.First());
                if (!deviceCapabilities.IviSimulationSupported)
                {
                    throw new Exception(Strings.IVISimulationNotSupportedError);
                }
                InitializeSimulatedSession(sourceIdentificationInformations.First());
            }
        }
        public override void Start()
        {
            // No-op for monitor mode on RFmx   
        }
        public override void Stop()
        {
            // No-op for monitor mode on RFmx   
        }
        /// <summary>
        /// Commits through the current debug strategy. When it reports warnings, the driver's
        /// latest warning is fetched and posted. The self-calibration code gets its own title, and
        /// a zero code adds nothing even though the count was positive.
        /// </summary>
        public override void ValidateConfiguration()
        {
            var warningCount = _debugModeStrategy.Commit(this);
            if (warningCount > 0)
            {
                InstrSession.GetWarning(out var warningCode, out var description);
                if (warningCode == SelfCalLastCalibrationStatusWarningCode)
                {
                    AddAcquisitionWarningNotification(description, Strings.SelfCalValidityCheckWarningTitle);
                }
                else if (warningCode != 0)
                {
                    AddAcquisitionWarningNotification(description);
                }
            }
        }
        public override void ClearConfiguration(string taskName)
        {
            // No-op for RFmx
        }
        /// <summary>
        /// Errors from the strategy's close are swallowed, and the finally block always drops the
        /// cached modes and closes the session manager. That way a failed close still leaves no
        /// stale session or modes behind.
        /// </summary>
        public override void Close()
        {
            try
            {
                _debugModeStrategy.Close(this);
            }
            catch (Exception)
            {
                // Eat exception. Close is a no-op at this point.
            }
            finally
            {
                RemoveAllModes();
                _activeSessionManager.Close();
            }
        }
        /// <summary>
        /// Waits 0.1 seconds for the current measurement. Only a timeout, meaning the measurement
        /// is still running, leads to Abort. Completion and other errors leave the measurement as
        /// it is, and nothing is thrown.
        /// </summary>
        public void AbortConditionally()
        {
            if (ModeOperations == null)
              {
                  return;
              }
            try
            {
                ModeOperations.WaitForMeasurementComplete(0.1, _notificationCollection);
            }
            catch (Exception e)
            {
                if(!e.IsTimeoutException())
                {
                    return;
                }
                Abort();
            }
        }
        public override void Abort()
        {
            if (ModeOperations != null)
            {
                ModeOperations.AbortMeasurements(String.Empty);
            }
        }
        /// <summary>
        /// Polls without blocking. NotDone is reported when there is no mode or the active signal
        /// is not Initiated. A zero-timeout wait that succeeds gives Complete, and warnings are
        /// posted or cleared. A timeout gives InProgress. An aborted measurement stays NotDone. An
        /// invalid-session error is rethrown for the caller to handle. Any other error aborts and
        /// is posted as an acquisition warning.
        /// </summary>
        public void CheckMeasurementStatus(out MeasurementStatus measurementStatus)
        {
            if (ModeOperations == null)
            {
                measurementStatus = MeasurementStatus.NotDone;
                return;
            }

            measurementStatus = MeasurementStatus.NotDone;
            ulong modeTimeStamp;
            // A signal that is only committed, or not committed at all, has no measurement to wait
            // on, so the status stays NotDone without touching the driver.
            if (GetSignalState(ModeOperations.PersonalityID, ModeOperations.ActiveSignalName, out modeTimeStamp) != SignalState.Initiated)
            {
                return;
            }

            try
            {
                // A timeout of 0 returns immediately. If the measurement is still running, the
                // driver raises a timeout, which the catch below maps to InProgress.
                var warningCount = ModeOperations.WaitForMeasurementComplete(0, _notificationCollection);
                if (warningCount > 0)
                {
                    // Clear all warnings
                    int warningCode = 0;
                    string description = string.Empty;
                    InstrSession.GetWarning(out warningCode, out description);

                    // look for specific warning for special case display
                    if (warningCode == SelfCalLastCalibrationStatusWarningCode)
                    {
                        AddAcquisitionWarningNotification(description, Strings.SelfCalValidityCheckWarningTitle);
                    }
                    else
                    {
                        AddAcquisitionWarningNotification(description);
                    }                    
                }
                else
                {
                    // A clean completion removes any earlier acquisition warning, so stale
                    // warnings from a previous run disappear once a run succeeds.
                    _notificationCollection.Remove(NotificationIdentifier.AcquisitionWarning);
                }
                measurementStatus = MeasurementStatus.Complete;
            }
            catch (Exception e)
            {
                // Session-invalid errors include the disposed-session case added by
                // GetFlagsForMonitorModeException. They must reach the caller, which handles lost
                // sessions, so they are rethrown before any other handling.
                var flags = GetFlagsForMonitorModeException(e);
                if (flags.HasFlag(MonitorModeExceptionFlags.IsSessionInvalidException))
                {
                    throw;
                }
                if (e.IsTimeoutException())
                {
                    measurementStatus = MeasurementStatus.InProgress;
                    return;
                }
                if (e.IsMeasurementAbortedException())
                {
                    return;
                }
                // The default handler for an RFmx exception is to abort and send a notification
                Abort();
                AddAcquisitionWarningNotification(e.Message);
            }
        }
        /// <summary>
        /// Blocks on the session for up to the timeout and reports success through completed. Any
        /// failure, timeout included, leaves completed false and is not rethrown.
        /// </summary>
        public void WaitForAcquisitionComplete(double timeout, out bool completed)
        {
            completed = false;
            try
            {
                InstrSession.WaitForAcquisitionComplete(timeout);
                completed = true;
            }
            catch (Exception)
            {
                // Acquiring faulted, error notification will be added elsewhere
            }
        }
        /// <summary>
        /// Hands the configuration text to the configuration manager, which applies it to the
        /// current session.
        /// </summary>
        public override void ImportConfiguration(string configuration)
        {
            _driverConfigurationManager.ImportConfiguration(InstrSession, configuration);
        }
        /// <summary>
        /// For a TDMS file, SFP-only attributes are read first, and a version check may throw
        /// FileVersionMismatchException before anything is changed. Then warnings are cleared, the
        /// session is reset, the cached modes are dropped and the driver loads every configuration
        /// from the file. A file written by a newer SFP version is still loaded, and only
        /// afterwards is a WarningException thrown, so callers must treat that exception as a
        /// completed import. Otherwise the driver status is returned.
        /// </summary>
        public int ImportConfigurationFile(string filePath, out string sfpOnlyAttributesString)
        {
            var throwHigherVersionWarning = false;
            sfpOnlyAttributesString = string.Empty;
            var extension = LongPath.GetExtension(filePath).ToUpperInvariant();
            // Builds the comparison extension: "*.tdms" becomes ".tdms" and then ".TDMS". This
            // matches the upper-cased file extension case-insensitively, so "a.Tdms" qualifies.
            var tdmsFileExtension = @"*.tdms".Replace(@"*", string.Empty).ToUpperInvariant();
            if (extension.Equals(tdmsFileExtension))
            {
                sfpOnlyAttributesString = GetSfpOnlyAttributes(filePath, out throwHigherVersionWarning);
            }
            // The reset invalidates every mode object, so the cached modes must be dropped before
            // the load, and ModeOperations is null until UpdateMode runs again.
            ClearWarnings();
            InstrSession.ResetEntireSession();
            RemoveAllModes();
            var status = InstrSession.LoadAllConfigurations(filePath, true);
            if(throwHigherVersionWarning)
            {
                throw new WarningException(Strings.ImportConfigurationHigherVersionMessage);
            }
            return status;
        }
        /// <summary>
        /// Exports the session's configuration with the active signal name of each loaded
        /// personality. The format string returned is the generator version read from the exported
        /// JSON, or empty when the export is empty or lacks that key.
        /// </summary>
        public override void ExportConfiguration(string name, out string configuration, out string configurationFormat)
        {
            SessionConfiguration.GetLoadedModes(InstrSession, out IEnumerable<RFmxInstrMXPersonalities> loadedModes);
            IEnumerable<string> activeSignalNames = loadedModes.Select(personalityID => GetActiveSignalForPersonality(personalityID).Name);
            configuration = _driverConfigurationManager.ExportConfiguration(InstrSession, activeSignalNames.ToArray());
            configurationFormat = GetDriverVersionFromConfiguration(configuration);
        }
        /// <summary>
        /// The target path is built from the directory, the prefix followed by the selected device
        /// name, and the .rfmxconfig extension. A failed save becomes a driver warning notification
        /// instead of an exception.
        /// </summary>
        public override void ExportConfigurationFile(string directoryName, string filePrefix)
        {
            var suggestedPath = LongPath.GetFullPath(GetExportConfigurationFilePath(directoryName, filePrefix + SelectedDevice, ".rfmxconfig"));
            try
            {
                InstrSession.SaveAllConfigurations(suggestedPath);
            }
            catch (Exception e)
            {
                AddWarningNotification(Strings.ExportDriverConfigurationFailed, e.Message);
            }
        }
        /// <summary>
        /// The setters and getters below pass the selector string and attribute ID straight to the
        /// session. Driver errors propagate to the caller, and a session must be open.
        /// </summary>
        public void SetDoubleAttribute(string selectorString, int attributeID, double value)
        {
            InstrSession.SetAttributeDouble(selectorString, attributeID, value);
        }
        public void SetBooleanAttribute(string selectorString, int attributeID, bool value)
        {
            InstrSession.SetAttributeBool(selectorString, attributeID, value);
        }
        /// <summary>
        /// Boolean-enum attributes are integers in the driver: true is written as 1 and false as 0.
        /// </summary>
        public void SetBooleanEnumAttribute(string selectorString, int attributeID, bool value)
        {
            var interopValueOfBool = value ? 1: 0;
            InstrSession.SetAttributeInt(selectorString, attributeID, interopValueOfBool);
        }
        /// <summary>
        /// The framework passes integer attributes as long, but the driver attribute is 32-bit, so
        /// the value is narrowed to int before writing.
        /// </summary>
        public void SetIntegerAttribute(string selectorString, int attributeID, long value)
        {
            InstrSession.SetAttributeInt(selectorString, attributeID, (int)value);
        }
        public void SetLongAttribute(string selectorString, int attributeID, long value)
        {
            InstrSession.SetAttributeLong(selectorString, attributeID, value);
        }
        public void SetStringAttribute(string selectorString, int attributeID, string value)
        {
            InstrSession.SetAttributeString(selectorString, attributeID, value);
        }
        public void SetDoubleArrayAttribute(string selectorString, int attributeID, double[] value)
        {
            InstrSession.SetAttributeDoubleArray(selectorString, attributeID, value);
        }
        public void SetFloatArrayAttribute(string selectorString, int attributeID, float[] value)
        {
            InstrSession.SetAttributeFloatArray(selectorString, attributeID, value);
        }
        public void SetIntArrayAttribute(string selectorString, int attributeID, int[] value)
        {
            InstrSession.SetAttributeIntArray(selectorString, attributeID, value);
        }
        /// <summary>
        /// Plain getters read the value currently in effect. The GetDesired variants further down
        /// read the value last requested by the client.
        /// </summary>
        public void GetDoubleAttribute(string selectorString, int attributeID, out double value)
        {
            InstrSession.GetAttributeDouble(selectorString, attributeID, out value);
        }
        public void GetBooleanAttribute(string selectorString, int attributeID, out bool value)
        {
            InstrSession.GetAttributeBool(selectorString, attributeID, out value);
        }
        /// <summary>
        /// Only exactly 1 reads as true. A driver value of 0, or any other number such as 2, reads
        /// as false.
        /// </summary>
        public void GetBooleanEnumAttribute(string selectorString, int attributeID, out bool value)
        {
            int interopValueOfBool;
            InstrSession.GetAttributeInt(selectorString, attributeID, out interopValueOfBool);
            value = interopValueOfBool == 1;
        }
        /// <summary>
        /// Widens the driver's 32-bit value to long, for symmetry with SetIntegerAttribute.
        /// </summary>
        public void GetIntegerAttribute(string selectorString, int attributeID, out long value)
        {
            int interopValue;
            InstrSession.GetAttributeInt(selectorString, attributeID, out interopValue);
            value = interopValue;
        }
        public void GetLongAttribute(string selectorString, int attributeID, out long value)
        {
            InstrSession.GetAttributeLong(selectorString, attributeID, out value);
        }
        public void GetStringAttribute(string selectorString, int attributeID, out string value)
        {
            InstrSession.GetAttributeString(selectorString, attributeID, out value);
        }
        public void GetDoubleArrayAttribute(string selectorString, int attributeID, ref double[] value)
        {
            InstrSession.GetAttributeDoubleArray(selectorString, attributeID, ref value);
        }
        public void GetFloatArrayAttribute(string selectorString, int attributeID, ref float[] value)
        {
            InstrSession.GetAttributeFloatArray(selectorString, attributeID, ref value);
        }
        public void GetIntArrayAttribute(string selectorString, int attributeID, ref int[] value)
        {
            InstrSession.GetAttributeIntArray(selectorString, attributeID, ref value);
        }
        /// <summary>
        /// Desired getters read the value as configured rather than as coerced by a commit.
        /// IsLimitedConfigurationChangeEnabled and the legacy subblock check rely on this.
        /// </summary>
        public void GetDesiredDoubleAttribute(string selectorString, int attributeID, out double value)
        {
            InstrSession.GetAttributeDesiredDouble(selectorString, attributeID, out value);
        }
        public void GetDesiredBooleanAttribute(string selectorString, int attributeID, out bool value)
        {
            InstrSession.GetAttributeDesiredBool(selectorString, attributeID, out value);
        }
        public void GetDesiredBooleanEnumAttribute(string selectorString, int attributeID, out bool value)
        {
            int interopValueOfBool;
            InstrSession.GetAttributeDesiredInt(selectorString, attributeID, out interopValueOfBool);
            value = interopValueOfBool == 1;
        }
        public void GetDesiredIntegerAttribute(string selectorString, int attributeID, out long value)
        {
            int interopValue;
            InstrSession.GetAttributeDesiredInt(selectorString, attributeID, out interopValue);
            value = interopValue;
        }
        public void GetDesiredLongAttribute(string selectorString, int attributeID, out long value)
        {
            InstrSession.GetAttributeDesiredLong(selectorString, attributeID, out value);
        }
        public void GetDesiredStringAttribute(string selectorString, int attributeID, out string value)
        {
            InstrSession.GetAttributeDesiredString(selectorString, attributeID, out value);
        }
        public void GetDesiredDoubleArrayAttribute(string selectorString, int attributeID, ref double[] value)
        {
            InstrSession.GetAttributeDesiredDoubleArray(selectorString, attributeID, ref value);
        }
        public void GetDesiredFloatArrayAttribute(string selectorString, int attributeID, ref float[] value)
        {
            InstrSession.GetAttributeDesiredFloatArray(selectorString, attributeID, ref value);
        }
        public void GetDesiredIntArrayAttribute(string selectorString, int attributeID, ref int[] value)
        {
            InstrSession.GetAttributeDesiredIntArray(selectorString, attributeID, ref value);
        }
        public void SetFloatAttribute(string selectorString, int attributeID, float value)
        {
            InstrSession.SetAttributeFloat(selectorString, attributeID, value);
        }

        public void GetFloatAttribute(string selectorString, int attributeID, out float value)
        {
            InstrSession.GetAttributeFloat(selectorString, attributeID, out value);
        }

        public void GetDesiredFloatAttribute(string selectorString, int attributeID, out float value)
        {
            InstrSession.GetAttributeDesiredFloat(selectorString, attributeID, out value);
        }

        /// <summary>
        /// Starts from an empty selector and lets each append delegate in the optional builder
        /// extend it in order. Then, for every dictionary key containing "LO", it appends an LO
        /// specifier with that key's value. Without a builder, only the LO entries contribute, so
        /// an empty dictionary gives an empty string.
        /// </summary>
        public string BuildInstrSelectorString(IDictionary<string, int> baseSelectorStringDictionary, SelectorStringActionBuilder stringAppendActions = null)
        {
            var instrSelectorString = string.Empty;
            var instrStringAppendActions = stringAppendActions?.InstrSelectorStringAppendActions ?? new List<SelectorStringActionBuilder.InstrSelectorStringBuilderDelegate>();
            foreach (var instrSelectorStringBuilderDelegate in instrStringAppendActions)
            {
                instrSelectorStringBuilderDelegate(this, baseSelectorStringDictionary, ref instrSelectorString);
            }

            // Matching is by substring and is case-sensitive: any key containing "LO" counts, and
            // "lo" does not. Several matching keys append several LO parts, in dictionary
            // enumeration order.
            foreach (var item in baseSelectorStringDictionary)
            {
                if (item.Key.Contains("LO"))
                {
                    instrSelectorString = RFmxInstrMX.BuildLOString(instrSelectorString, item.Value);
                }
            }
            return instrSelectorString;
        }

        /// <summary>
        /// Selector building for mode-level attributes is left to the current mode, which must be
        /// selected.
        /// </summary>
        public void GetSelectorString(IDictionary<string, int> baseSelectorString, out string value, SelectorStringActionBuilder stringAppendActions = null)
        {
            ModeOperations.GetSelectorString(baseSelectorString, out value, stringAppendActions);
        }

        public void Initiate()
        {
            if (ModeOperations != null)
            {
                ModeOperations.Initiate();
            }
        }

        /// <summary>
        /// Spectral TDMS data is analysed as the first spectrum waveform. Any other file is read as
        /// a complex IQ waveform through the playback accessor and analysed as IQ. Analysis
        /// warnings are then collected. A read or analysis error becomes an invalid-data-source
        /// warning and a false result, and nothing is thrown.
        /// </summary>
        public bool TryAnalyzeFromFile(string filePath)
        {
            try
            {
                if (TdmsFileReader.ContainsSpectralData(filePath))
                {
                    var spectrum = TdmsFileReader.ReadFirstSpectrumWaveform(filePath);
                    ModeOperations.AnalyzeSpectrumWaveform(spectrum);
                }
                else
                {
                    ComplexWaveform<ComplexSingle> iQWaveform = null;
                    NIRfsgPlaybackAccessor.ReadWaveformFromFileComplex(filePath, ref iQWaveform, this);
                    ModeOperations.AnalyzeIQWaveform(iQWaveform);
                }

                CheckForAnalysisFromFileWarnings();
                return true;
            }
            catch (Exception e)
            {
                AddWarningNotification(Strings.InvalidDataSource, e.Message);
            }
            return false;
        }

        /// <summary>
        /// Refuses the switch when this client is not standalone, debugging is on and monitor mode
        /// is off, so such a client has to be started in monitor mode. Warnings are cleared only
        /// when the mode actually changes. The selected mode comes from the per-personality cache,
        /// or is created and cached on first use.
        /// </summary>
        public void UpdateMode(string currentMode)
        {
            if (!_isStandAloneClient && _debugStateMachine.DebugStatus != DebugStatus.Off && _debugStateMachine.MonitorMode == MonitorMode.Off)
            {
                throw new StartInMonitorModeUponLaunchException();
            }

            if (currentMode != ActiveMode)
            {
                ClearWarnings();
            }

            ModeOperations = GetOrCreateModeOperations(currentMode);
        }

        /// <summary>
        /// Enable the mode in RFmx and commit once with an empty measurement. If the mode already exists, just commit again with no measurement.
        /// </summary>
        /// <param name="mode">Mode name</param>
        public void EnableModeWithDefaultSignal(string mode)
        {
            // The default-signal check is made before UpdateMode, so it reflects the session's
            // signals before a new mode object is created for the personality. A signal whose name
            // starts with "default@" counts as the default.
            var personalityID = _modeFactories.GetModeFactoryID(mode);
            var defaultSignalDoesNotExist = !GetAllSignalNamesForPersonality(personalityID).Any(signalName => signalName.StartsWith("default@"));

            UpdateMode(mode);
            // Aborts any running measurement before the signal configuration name is cleared. The
            // empty name then selects the mode's default signal.
            Abort();
            ModeOperations.ChangeSignalConfigurationName(string.Empty, InstrSession);
            
            if (defaultSignalDoesNotExist)
            {
                ModeOperations.EnableDefaultMeasurement();
            }
            
            // A failed commit is ignored, so enabling a mode never throws because of configuration
            // validation.
            try
            {
                ValidateConfiguration();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only a standalone client disposes its mode objects, because it owns them. In either case
        /// the cache is emptied and no mode stays current.
        /// </summary>
        public void RemoveAllModes()
        {
            if (_isStandAloneClient)
            {
                _modeOperationsList.ForEach(modeOperations => modeOperations.Dispose());
            }
            _modeOperationsList.RemoveAll(modeOperations => true);
            ModeOperations = null;
        }

        /// <summary>
        /// A search finding zero peaks posts a "no peaks found" message instead of failing. Driver
        /// errors still propagate.
        /// </summary>
        public void PeakSearch(string selectorString)
        {
            ModeOperations.PeakSearch(selectorString, out int peaksFound);
            if (peaksFound < 1)
            {
                AddMessageNotification(Strings.NoPeaksFoundWarningTitle, Strings.NoPeaksFoundWarningMessage);
            }
        }

        public void NextPeak(string selectorString, MarkerPeakSearch markerPeakSearch)
        {
            ModeOperations.NextPeak(selectorString, markerPeakSearch, out bool foundPeak);
            if (!foundPeak)
            {
                AddMessageNotification(Strings.NoPeaksFoundWarningTitle, Strings.NoPeaksFoundWarningMessage);
                return;
            }
        }

        public void FetchXY(string selectorString, out double xLocation, out double yLocation)
        {
            ModeOperations.FetchXY(selectorString, out xLocation, out yLocation);
        }

        /// <summary>
        /// A selector without a signal specifier is never a signal context, and the driver is not
        /// asked. Otherwise the attribute counts as a signal context only when the signal, not the
        /// default, authored it. Authorship errors propagate.
        /// </summary>
        public bool IsSignalContext(string signalContextSelectorString, int attributeID)
        {
            if (!SelectorStringUtility.ContainsSignalSpecifier(signalContextSelectorString))
              {
                  return false;
              }
            GetAttributeAuthorship(signalContextSelectorString, attributeID, out RFmxInstrMXAttributeAuthor authorshipValue);
            return authorshipValue == RFmxInstrMXAttributeAuthor.Signal;
        }

        /// <summary>
        /// Reports false with Default authorship when the lookup fails. An invalid-session failure
        /// is rethrown, so a lost session is never hidden as "not authored".
        /// </summary>
        public bool TryGetAttributeAuthorship(string selectorString, int attributeID, out RFmxInstrMXAttributeAuthor authorshipValue)
        {
            try
            {
                GetAttributeAuthorship(selectorString, attributeID, out authorshipValue);
                return true;
            }
            catch(Exception e)
              {
                  authorshipValue = RFmxInstrMXAttributeAuthor.Default;
                  var flags = GetFlagsForMonitorModeException(e);
                if (flags.HasFlag(MonitorModeExceptionFlags.IsSessionInvalidException))
                {
                    throw;
                }
                return false;
              }
        }

        /// <summary>
        /// Uses the default server identifier.
        /// </summary>
        public void ConfigureMonitorMode(MonitorMode newMonitorMode, IEnumerable<string> activeSources)
        {
            ConfigureMonitorMode(GrpcDeviceServerIdentifier.Default, newMonitorMode, activeSources);
        }

        /// <summary>
        /// Opens a hardware session if none is open, then changes the monitor mode. Turning
        /// monitoring off while waiting for sessions keeps a standalone session that is still open,
        /// and closes everything otherwise. On the close path the strategy and IO trace settings
        /// are left unchanged. In all other cases the strategy follows the new state, and IO
        /// tracing is turned off only while debugging hardware.
        /// </summary>
        public void ConfigureMonitorMode(GrpcDeviceServerIdentifier serverIdentifier, MonitorMode newMonitorMode, IEnumerable<string> activeSources)
        {
            Verifier.VerifyArgumentIsNotNull(serverIdentifier, nameof(serverIdentifier));
            InitializeHardwareSession(serverIdentifier, newMonitorMode, activeSources);
            if (newMonitorMode == MonitorMode.Off && (MonitorMode.IsWaitingForSessions(DebugStatus)))
            {
                if (InstrSession != null && _isStandAloneClient)
                {
                    _debugStateMachine.ChangeMonitorMode(newMonitorMode);
                }
                else
                {
                    Close();
                    return;
                }
            }
            else
            {
                _debugStateMachine.ChangeMonitorMode(newMonitorMode);
            }

            var instrumentDebugState = MonitorModeUtility.GetInstrumentDebugState(MonitorMode, DebugStatus);
            UpdateDebugModeStrategy(instrumentDebugState);

            // Turn off IO tracing for the shared live stream
            SetIOTraceStatus(_debugStateMachine.MonitorMode != MonitorMode.DebugHardware);
        }
        /// <summary>
        /// Works like ConfigureMonitorMode but opens no session and reports the resulting mode and
        /// status back through its parameters. A client left waiting for sessions closes its
        /// session and stops being standalone, so it can join the debug session later instead of
        /// holding its own.
        /// </summary>
        public void QueryMonitorMode(ref MonitorMode newMonitorMode, out DebugStatus debugStatus)
        {
            if (newMonitorMode == MonitorMode.Off && (MonitorMode.IsWaitingForSessions(DebugStatus)))
            {
                if (InstrSession != null && _isStandAloneClient)
                {
                    _debugStateMachine.ChangeMonitorMode(newMonitorMode);
                    newMonitorMode = _debugStateMachine.MonitorMode;
                    debugStatus = _debugStateMachine.DebugStatus;
                }
                else
                {
                    newMonitorMode = _debugStateMachine.MonitorMode;
                    debugStatus = _debugStateMachine.DebugStatus;
                    Close();
                    return;
                }
            }
            else
            {
                _debugStateMachine.ChangeMonitorMode(newMonitorMode);
                newMonitorMode = _debugStateMachine.MonitorMode;
                debugStatus = _debugStateMachine.DebugStatus;
            }

            // When in monitor mode, WaitingForSessions, the client should particpate in the debug back up. Close this session, because this session is not participating.
            if (MonitorMode.IsWaitingForSessions(DebugStatus))
            {
                // This close runs after the status has been reported. The strategy update below
                // then runs against the closed session and sets the waiting-for-sessions strategy.
                Close();
                _isStandAloneClient = false;
            }

            var instrumentDebugState = MonitorModeUtility.GetInstrumentDebugState(MonitorMode, DebugStatus);
            UpdateDebugModeStrategy(instrumentDebugState);

            // Turn off IO tracing for the shared live stream
            SetIOTraceStatus(_debugStateMachine.MonitorMode != MonitorMode.DebugHardware);
        }

        /// <summary>
        /// Adds the resource-reserved and session-invalid flags whenever the session object has
        /// been disposed, whatever the exception says. That sends callers such as
        /// CheckMeasurementStatus down their rethrow path.
        /// </summary>
        public MonitorModeExceptionFlags GetFlagsForMonitorModeException(Exception e)
        {
            var flags = e.GetFlagsForMonitorModeException();
            if (InstrSession != null && InstrSession.IsDisposed)
            {
                flags |= MonitorModeExceptionFlags.IsResourceReservedException | MonitorModeExceptionFlags.IsSessionInvalidException;
            }
            return flags;
        }

        /// <summary>
        /// Without a selected device, no high-priority session can be matched and the method
        /// returns false. Otherwise it asks the session operations for the current server and
        /// device.
        /// </summary>
        public bool DoesHighPrioritySessionExist()
        {
            if (string.IsNullOrEmpty(SelectedDevice))
            {
                return false;
            }
            return _sessionOperations.DoesHighPrioritySessionExistForSource(_activeSessionManager.Server, SelectedDevice);
        }

        /// <summary>
        /// Reports whether the session no longer fits the current debug role. A debug controller
        /// needs a valid session with exclusive privilege. A standalone client needs only a valid
        /// session. An active monitor needs debug-device privilege. While waiting for sessions, a
        /// device that has become monitorable counts as a change. Other states report no change.
        /// </summary>
        public bool DeviceStateChanged()
        {
            lock(_sessionLockObject)
            {
                var instrumentDebugState = MonitorModeUtility.GetInstrumentDebugState(_debugStateMachine.MonitorMode, _debugStateMachine.DebugStatus);
                switch(instrumentDebugState)
                {
                    case InstrumentDebugState.DebugController:
                        CheckSessionAndPrivilege(out var sessionValid, out var privilegeLevel);
                        return !sessionValid || privilegeLevel != RFmxInstrMXClientPrivilegeLevel.Exclusive;
                    case InstrumentDebugState.StandAlone:
                        return !IsSessionValid();
                    case InstrumentDebugState.ActiveMonitor:
                        CheckSessionAndPrivilege(out sessionValid, out privilegeLevel);
                        return !sessionValid || privilegeLevel != RFmxInstrMXClientPrivilegeLevel.DebugDevice;
                    case InstrumentDebugState.WaitingForSessions:
                        return _sessionOperations.CanMonitorDevice(_activeSessionManager.Server, SelectedDevice);
                }
            }
            return false;
        }

        public void CloseHardwareSessions()
        {
            //Do Nothing
        }

        /// <summary>
        /// Only hardware debugging and monitor-off privileges can be requested. Debug-device
        /// privilege is requested only by a non-standalone client with a valid session. Exclusive
        /// privilege is requested by any client with a valid session. Every failure, driver errors
        /// included, returns false instead of throwing.
        /// </summary>
        public bool TryRequestDebuggingPrivilege(MonitorMode debugPrivilege)
        {
            if (debugPrivilege.Equals(MonitorMode.DebugHardware))
            {
                try
                {
                    if (IsSessionValid() && !_isStandAloneClient)
                    {
                        InstrSession.RequestPrivilege(RFmxInstrMXClientPrivilegeLevel.DebugDevice);
                        return true;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else if (debugPrivilege.Equals(MonitorMode.Off))
            {
                try
                {
                    if (IsSessionValid())
                    {
                        InstrSession.RequestPrivilege(RFmxInstrMXClientPrivilegeLevel.Exclusive);
                        return true;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The active signal is whichever signal across all loaded personalities ranks highest by
        /// state and then timestamp.
        /// </summary>
        public string GetActiveModeInSession()
        {
            var activeSignal = GetActiveSignalInformation();
            return _modeFactories.GetModeFactoryName(activeSignal.Personality);
        }

        /// <summary>
        /// Gathers the top-ranked list and the top-ranked signal into a snapshot object that
        /// decides whether a single signal or a list is active.
        /// </summary>
        public ISessionConfiguration GetSessionConfiguration()
        {
            var activeList = GetActiveListInformation();
            var activeSignal = GetActiveSignalInformation();
            return new SessionConfiguration(InstrSession, _modeFactories, activeList, activeSignal);
        }

        public void SaveAllForRevert(string filePath)
        {
            InstrSession.SaveAllForRevert(filePath);
        }

        public void LoadAllForRevert(string filePath)
        {
            InstrSession.LoadAllForRevert(filePath);
        }

        /// <summary>
        /// Clears warnings before the current mode imports the generation configuration and returns
        /// its status.
        /// </summary>
        public int ImportGenerationConfiguration(string filePath)
        {
            ClearWarnings();
            return ModeOperations.ImportGenerationConfiguration(filePath);
        }

        /// <summary>
        /// Each distinct personality found among the session's signal configurations is reported by
        /// its factory name. Without a session the list is empty.
        /// </summary>
        public IEnumerable<string> GetLoadedModesInSession()
        {
            var loadedModes = new List<string>();
            SessionConfiguration.GetLoadedModes(InstrSession, out IEnumerable<RFmxInstrMXPersonalities> personalities);
            loadedModes.AddRange(personalities.Select(personalityID => _modeFactories.GetModeFactoryName(personalityID)));
            return loadedModes;
        }

        /// <summary>
        /// An active monitor sees only the signal it is watching, so only the current signal name
        /// is returned, and that needs a current mode. Otherwise every signal of the current
        /// personality is returned, or an empty list when no mode is selected.
        /// </summary>
        public IEnumerable<string> GetAllSignalConfigurationNamesForActiveMode()
        {
            var names = new List<string>();
            if (MonitorModeUtility.GetInstrumentDebugState(_debugStateMachine.MonitorMode, _debugStateMachine.DebugStatus) == InstrumentDebugState.ActiveMonitor)
            {
                return ModeOperations.ActiveSignalName.ToEnumerable();
            }
            if(ModeOperations != null)
            {
                names = GetAllSignalNamesForPersonality(ModeOperations.PersonalityID);
            }
            return names;
        }

        public string GetActiveSignalName()
        {
            if (ModeOperations == null)
            {
                return string.Empty;
            }
            return ModeOperations.ActiveSignalName;
        }

        public void ChangeSignalConfigurationName(string newSignalname)
        {
            ModeOperations.ChangeSignalConfigurationName(newSignalname, InstrSession);
        }

        public void ChangeResult(Result result)
        {
            ModeOperations.ChangeResult(result);
        }

        /// <summary>
        /// An active monitor can show only the snapshot result it is watching. Other states list
        /// every result of the active signal. Both need a selected mode.
        /// </summary>
        public IEnumerable<Result> GetAllResultsForActiveSignal()
        {
            if (MonitorModeUtility.GetInstrumentDebugState(_debugStateMachine.MonitorMode, _debugStateMachine.DebugStatus) == InstrumentDebugState.ActiveMonitor)
            {
                return ModeOperations.CurrentResult.ToEnumerable();
            }
            return ModeOperations.GetAllResults();
        }

        public Result GetCurrentResult()
        {
            return ModeOperations.CurrentResult;
        }

        /// <summary>
        /// Resets the whole driver session and restores defaults, then drops the cached modes and
        /// the stored configuration. Afterwards UpdateMode must run before mode-level calls.
        /// </summary>
        public void ResetSession()
        {
            InstrSession.ResetEntireSession();
            InstrSession.ResetToDefault();
            RemoveAllModes();
            _driverConfigurationManager.ResetConfiguration();
        }

        /// <summary>
        /// Removes the three notification kinds this class posts: driver warnings, driver messages
        /// and acquisition warnings. Other notifications are kept.
        /// </summary>
        public void ClearWarnings()
        {
            _notificationCollection.Remove(NotificationIdentifier.DriverWarning);
            _notificationCollection.Remove(NotificationIdentifier.DriverMessage);
            _notificationCollection.Remove(NotificationIdentifier.AcquisitionWarning);
        }

        /// <summary>
        /// When the specifiers include the first instrument-level selector key, the attribute
        /// belongs to the instrument session and is reset there as an instrument property.
        /// Otherwise the current mode resets it.
        /// </summary>
        public void ResetAttribute(ICollection<string> signalSpecifiers, string selectorString, int identifier)
        {
            if (signalSpecifiers.Contains(InstrAttributes.InstrSelectorString.Keys.First()))
            {
                InstrSession.ResetAttribute(selectorString, (RFmxInstrMXPropertyId)identifier);
            }
            else
            {
                ModeOperations.ResetAttribute(selectorString, identifier);
            }
        }

        public void ConfigureMarkerXLocation(string selectorString, double xLocation)
        {
            ModeOperations.ConfigureMarkerXLocation(selectorString, xLocation);
        }

        public void ConfigureMarkerYLocation(string selectorString, double yLocation)
        {
            ModeOperations.ConfigureMarkerYLocation(selectorString, yLocation);
        }

        /// <summary>
        /// Any failure, a missing mode included, counts as not done.
        /// </summary>
        public bool IsMeasurementDone()
        {
            try
            {
                return ModeOperations.IsMeasurementDone();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void AddDriverWarningNotification(string title, string description)
        {
            AddWarningNotification(title, description);
        }

        public void AddDriverMessageNotification(string title, string description)
        {
            AddMessageNotification(title, description);
        }

        /// <summary>
        /// Passes the snapshot query straight to the session. Arrays are passed by ref, and the
        /// string outs are filled by the driver.
        /// </summary>
        public void GetInitiaitedSnapshotStrings(ref int[] personalities, out string signalNames, out string resultNames, out string clonedResultNames, ref ulong[] timeStamps)
        {
            InstrSession.GetInitiaitedSnapshotStrings(ref personalities, out signalNames, out resultNames, out clonedResultNames, ref timeStamps);
        }

        public void GetLatestConfigurationSnapshot(out int personalityID, out string qualifiedSignalName, out string snapshotIdentifier, out int signalState, out ulong timeStamp)
        {
            InstrSession.GetLatestConfigurationSnapshot(out personalityID, out qualifiedSignalName, out snapshotIdentifier, out signalState, out timeStamp);
        }

        public RFmxInstrMXSignalConfigurationState GetSnapshotState(RFmxInstrMXPersonalities personality, string selectorString)
        {
            RFmxInstrMXSignalConfigurationState configurationState;
            InstrSession.GetSnapshotState(personality, selectorString, out configurationState);
            return configurationState;
        }

        public void DeleteSnapshot(int personalityID, string selectorString)
        {
            InstrSession.DeleteSnapshot(personalityID, selectorString);
        }

        /// <summary>
        /// Converts using a single-ended terminal configuration and an impedance factor of 1.0.
        /// When conversion fails, the input value is returned unchanged with status 0, so callers
        /// cannot tell a failed conversion from a successful one by the status.
        /// </summary>
        public int ConvertValueToNewUnits(double valueIn, RFmxInstrMXPowerUnits unitsIn, RFmxInstrMXPowerUnits unitsOut, out double valueOut)
        {
            try
            {
                return InstrSession.ConvertForPowerUnitsUtility(valueIn, unitsIn, unitsOut, RFmxInstrMXTerminalConfiguration.SingleEnded, 1.0, out valueOut);
            }
            catch (Exception)
            {
                valueOut = valueIn;
                return 0;
            }
        }

        /// <summary>
        /// A failed auto level becomes a warning whose description repeats the title, adds a blank
        /// line, then gives the driver message.
        /// </summary>
        public void AutoLevel(double measurementInterval, double measurementBandwidth)
        {
            try
            {
                ModeOperations.AutoLevel(measurementInterval, measurementBandwidth);
            }
            catch (Exception e)
            {
                var description = Strings.AutoLevelFailedMessage + Environment.NewLine + Environment.NewLine + e.Message;
                AddWarningNotification(Strings.AutoLevelFailedMessage, description);
            }
        }
        public void GetSelectedPorts(out string selectedPorts)
        {
            ModeOperations.GetSelectedPorts(out selectedPorts);
        }
        /// <summary>
        /// Returns the driver-filled array, which may be null if the driver leaves it untouched.
        /// </summary>
        public IEnumerable<string> GetAvailablePorts()
        {
            string[] availablePorts = null;
            GetAvailablePorts(ref availablePorts);
            return availablePorts;
        }

        /// <summary>
        /// Unregisters snapshot interest only when no hardware session for the resource still
        /// exists on the server. A remote server is addressed by its unique ID together with the
        /// resource name, and a local one by the resource name alone. Each call is logged before it
        /// is made, and any failure is swallowed.
        /// </summary>
        public void UnregisterForMonitoringSnapshots(GrpcDeviceServerIdentifier serverIdentifier, string resourceName)
        {
            Verifier.VerifyArgumentIsNotNull(serverIdentifier, nameof(serverIdentifier));
            try
            {
                if (!GlobalHardwareSessionManager.Instance.DoesSessionExist(serverIdentifier, resourceName))
                {
                    if (serverIdentifier.IsRemote)
                    {
                        IFRFmxEventSource.Log.UnregisterSpecialClientSnapshotInterestCalled(serverIdentifier.UniqueId + "." + resourceName);
                        RFmxInstrMX.UnregisterSpecialClientSnapshotInterest(serverIdentifier.UniqueId, resourceName);
                    }
                    else
                    {
                        IFRFmxEventSource.Log.UnregisterSpecialClientSnapshotInterestCalled(resourceName);
                        RFmxInstrMX.UnregisterSpecialClientSnapshotInterest(resourceName);
                    }
                }
            }
            catch (Exception)
            {
               // eat exception for unregister
            }
        }

        public void UnregisterServer(GrpcDeviceServerIdentifier serverIdentifier)
        {
            Verifier.VerifyArgumentIsNotNull(serverIdentifier, nameof(serverIdentifier));
            GlobalHardwareSessionManager.Instance.UnregisterServer(serverIdentifier);
        }

        public int GetAvailablePorts(ref string[] availablePorts)
        {
            return InstrSession.GetAvailablePorts(string.Empty, ref availablePorts);
        }

        /// <summary>
        /// Retrieves the available paths for the self-calibration step.
        /// </summary>
        /// <param name="availablePaths">Contains the available paths string.</param>
        public int GetAvailablePaths(ref string[] availablePaths)
        {
            // With the feature toggle off, the paths array is left as passed in and status 0 is
            // returned.
            if (!IFRFSigAnFeatureToggles.AreRFmxSM2FeaturesEnabled)
            {
                return 0;
            }
            return InstrSession.GetAvailablePaths(string.Empty, ref availablePaths);
        }

        /// <summary>
        /// The finally block commits the current mode whether or not calibration succeeds, so the
        /// mode is reapplied after the hardware was disturbed. Calibration errors still propagate
        /// after that commit.
        /// </summary>
        public void SelfCalibrate(string source, SelfCalStepsToOmitParameters selfCalStepsToOmitParameters)
        {
            try
            {
                var stepsToOmit = GetStepsToOmit(selfCalStepsToOmitParameters);
                InstrSession.SelfCalibrate(string.Empty, stepsToOmit);
            }
            finally
            {
                TryCommitMode();
            }
        }
        /// <summary>
        /// Unlike SelfCalibrate, this does not recommit the mode afterwards. The frequency and
        /// power bounds come from the range parameters.
        /// </summary>
        public void SelfCalibrateRange(string source, SelfCalStepsToOmitParameters selfCalStepsToOmitParameters, SelfCalRangeParameters selfCalRangeParameters)
        {
            var stepsToOmit = GetStepsToOmit(selfCalStepsToOmitParameters);
            InstrSession.SelfCalibrateRange(string.Empty, stepsToOmit, selfCalRangeParameters.MinimumFrequency, selfCalRangeParameters.MaximumFrequency, selfCalRangeParameters.MinimumPowerLevel, selfCalRangeParameters.MaximumPowerLevel);
        }
        /// <summary>
        /// Loads an S2P table for the given calibration plane and port. If the interpolation type
        /// is supported, it applies nearest, linear (with its format) or spline interpolation, and
        /// then makes the table active. Any failure posts a load warning instead of throwing, and
        /// steps after the failure are skipped.
        /// </summary>
        public void LoadSParameterExternalAttenuationTableFromS2pFile(DeembeddingParameters deembeddingParameters)
        {
            var port = deembeddingParameters.Port;
            var calibrationPlaneName = deembeddingParameters.CalibrationPlaneName;
            var tableName = deembeddingParameters.TableName;
            var path = deembeddingParameters.S2pFilePath;
            var sParameterOrientation = deembeddingParameters.SParameterOrientation;
            var format = deembeddingParameters.LinearInterpolationFormat;
            var selectorString = BuildSelectorStringFromCalibrationPlaneAndPortName(calibrationPlaneName, port);
            try
            {
                // Rewrites the frequency reference source to its current value before the table is
                // loaded, so the signal counts as changed.
                MarkSignalDirtyHack();
                InstrSession.LoadSParameterExternalAttenuationTableFromS2pFile(selectorString, tableName, path, sParameterOrientation);
                if (deembeddingParameters.IsInterpolationTypeSupported)
                {
                    switch (deembeddingParameters.InterpolationType)
                    {
                        case InterpolationType.Nearest:
                            InstrSession.ConfigureExternalAttenuationInterpolationNearest(selectorString, tableName);
                            break;
                        case InterpolationType.Linear:
                            InstrSession.ConfigureExternalAttenuationInterpolationLinear(selectorString, tableName, format);
                            break;
                        case InterpolationType.Spline:
                            InstrSession.ConfigureExternalAttenuationInterpolationSpline(selectorString, tableName);
                            break;
                    }
                }
                InstrSession.SelectActiveExternalAttenuationTable(selectorString, tableName);
            }
            catch (Exception e)
            {
                AddWarningNotification(Strings.LoadS2PFailed, e.Message);
            }
        }

        public void SelectActiveExternalAttenuationTable(string selectorString, string tableName)
        {
            InstrSession.SelectActiveExternalAttenuationTable(selectorString, tableName);
        }
        public void GetCalibrationPlaneNames(ref string[] calibrationPlaneNames)
        {
            InstrSession.GetCalibrationPlaneNames(string.Empty, ref calibrationPlaneNames);
        }
        /// <summary>
        /// A plane with an empty name adds no plane specifier, so the session-level setting is
        /// read.
        /// </summary>
        public bool GetCalibrationPlaneEnabled(string calibrationPlaneName)
        {
            string selectorString = BuildSelectorStringFromCalibrationPlaneAndPortName(calibrationPlaneName, string.Empty);
            InstrSession.GetCalibrationPlaneEnabled(selectorString, out RFmxInstrMXCalibrationPlaneEnabled enabledValue);
            return enabledValue.Equals(RFmxInstrMXCalibrationPlaneEnabled.True);
        }
        public void EnableCalibrationPlane(string calibrationPlaneName)
        {
            string selectorString = BuildSelectorStringFromCalibrationPlaneAndPortName(calibrationPlaneName, string.Empty);
            MarkSignalDirtyHack();
            InstrSession.EnableCalibrationPlane(selectorString);
        }
        public void DisableCalibrationPlane(string calibrationPlaneName)
        {
            string selectorString = BuildSelectorStringFromCalibrationPlaneAndPortName(calibrationPlaneName, string.Empty);
            MarkSignalDirtyHack();
            InstrSession.DisableCalibrationPlane(selectorString);
        }
        public void GetExternalAttenuationTableNames(string calibrationPlaneName, string portName, ref string[] externalAttenuationTableNames)
        {
            string selectorString = BuildSelectorStringFromCalibrationPlaneAndPortName(calibrationPlaneName, portName);
            InstrSession.GetExternalAttenuationTableNames(selectorString, ref externalAttenuationTableNames);
        }
        public void GetActiveTableName(string calibrationPlaneName, string portName, out string activeTableName)
        {
            string selectorString = BuildSelectorStringFromCalibrationPlaneAndPortName(calibrationPlaneName, portName);
            InstrSession.GetActiveTableName(selectorString, out activeTableName);
        }
        /// <summary>
        /// The long value is cast straight to the driver's S-parameter type enum without range
        /// checks.
        /// </summary>
        public int ConfigureSParameterExternalAttenuationType(string calibrationPlaneName, string portName, long value)
        {
            string selectorString = BuildSelectorStringFromCalibrationPlaneAndPortName(calibrationPlaneName, portName);
            return InstrSession.ConfigureSParameterExternalAttenuationType(selectorString, (RFmxInstrMXSParameterType)value);
        }
        public int GetSParameterExternalAttenuationType(string calibrationPlaneName, string portName, out long value)
        {
            string selectorString = BuildSelectorStringFromCalibrationPlaneAndPortName(calibrationPlaneName, portName);
            var status = InstrSession.GetSParameterExternalAttenuationType(selectorString, out RFmxInstrMXSParameterType sParameterType);
            value = (int)sParameterType;
            return status;
        }

        public bool IsSessionValid()
        {
            return _activeSessionManager.IsSessionValid();
        }

        /// <summary>
        /// The signal name is qualified with a signal specifier before the state is read, while
        /// GetListState qualifies it as a list.
        /// </summary>
        public SignalState GetSignalState(RFmxInstrMXPersonalities personality, string signalName, out ulong timeStamp)
        {
            string qualifiedSignalConfigurationTypeName = SelectorStringUtility.BuildSignalString(signalName);
            return GetSignalConfigurationTypeState(personality, qualifiedSignalConfigurationTypeName, out timeStamp);
        }

        public SignalState GetListState(RFmxInstrMXPersonalities personality, string listName, out ulong timeStamp)
        {
            string qualifiedSignalConfigurationTypeName = SelectorStringUtility.BuildListString(listName);
            return GetSignalConfigurationTypeState(personality, qualifiedSignalConfigurationTypeName, out timeStamp);
        }

        /// <summary>
        /// Keeps polling the driver while the configuration is in the middle of committing or
        /// uncommitting, and returns only a settled state. There is no timeout or delay, so a state
        /// stuck in transition blocks the caller.
        /// </summary>
        private SignalState GetSignalConfigurationTypeState(RFmxInstrMXPersonalities personality, string qualifiedSignalConfigurationTypeName, out ulong timeStamp)
        {
            InstrSession.GetSignalConfigurationState(qualifiedSignalConfigurationTypeName, personality, out RFmxInstrMXSignalConfigurationState state, out timeStamp);
            while (state == RFmxInstrMXSignalConfigurationState.Uncommitting || state == RFmxInstrMXSignalConfigurationState.Committing)
            {
                InstrSession.GetSignalConfigurationState(qualifiedSignalConfigurationTypeName, personality, out state, out timeStamp);
            }
            // Committed and Initiated map directly, and every other driver state becomes
            // Uncommitted.
            return GetSfpSignalState(state);
        }

        /// <summary>
        /// Drops the snapshot manager, so ResultsAvailable and the monitor queries stop using
        /// snapshots, and stops forcing all traces on.
        /// </summary>
        public void StopMonitoring()
        {
            _snapshotManager = null;
            ConfigureForceAllTracesEnabled(false);
        }

        public void SendSoftwareEdgeStartTrigger()
        {
            InstrSession.SendSoftwareEdgeStartTrigger();
        }

        public void SendSoftwareEdgeAdvanceTrigger()
        {
            InstrSession.SendSoftwareEdgeAdvanceTrigger();
        }
        /// <summary>
        /// Modes without the limited-configuration-change attribute report false. Otherwise the
        /// desired value of that attribute is read through the mode's selector, and any nonzero
        /// value counts as enabled.
        /// </summary>
        public bool IsLimitedConfigurationChangeEnabled()
        {
            if (!ModeOperations.LimitedConfigurationChangeAttributeInfo.IsSupported)
            {
                return false;
            }

            var selectorString = String.Empty;
            GetSelectorString(ModeOperations.LimitedConfigurationChangeAttributeInfo.SelectorString, out selectorString, null);
            GetDesiredIntegerAttribute(selectorString, ModeOperations.LimitedConfigurationChangeAttributeInfo.Identifier, out long value);
            return value != 0;
        }

        /// <summary>
        /// Only modes with legacy frequency operations support this check, and others get
        /// NotSupportedException. For each legacy per-subblock attribute, it reads the desired
        /// subblock count and returns true as soon as the signal authored the attribute on some
        /// subblock. A failed authorship lookup counts as not authored, except for an invalid
        /// session.
        /// </summary>
        public bool IsAnyLegacyCenterFrequencyAttributesAuthored()
        {
            if (!(this.ModeOperations is ILegacyFrequencyOperations legacyFrequencyOperations))
            {
                throw new NotSupportedException();
            }

            GetDesiredIntegerAttribute(String.Empty, legacyFrequencyOperations.NumberOfSubblockAttributeId, out long numberOfSubblocks);
            foreach (var attributeId in legacyFrequencyOperations.LegacyPerSubblockAttributeIds)
            {
                // Indexes run from 1 while below the subblock count, so a count of 3 checks
                // subblocks 1 and 2, and a count of 1 or less checks none.
                for (var subblockIndex = 1; subblockIndex < numberOfSubblocks; subblockIndex++)
                {
                    var selectorString = new DefaultSelectorStringBuilder(new Dictionary<string, int> { { "subblock", subblockIndex } }).GetSelectorString(this, SelectorStringUtility.AuthorshipActions);
                    if (TryGetAttributeAuthorship(selectorString, attributeId, out RFmxInstrMXAttributeAuthor authorshipValue) &&
                        authorshipValue == RFmxInstrMXAttributeAuthor.Signal)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes 1 to the given calibration attribute, initiates the current mode and waits with
        /// timeout -1 for the measurement. Errors from the wait propagate.
        /// </summary>
        public void SinglePointCalibrate(string selectorString, int attributeID)
        {
            InstrSession.SetAttributeInt(selectorString, attributeID, 1);
            Initiate();
            ModeOperations.WaitForMeasurementComplete(-1, _notificationCollection);
        }

        public int FetchRawIQData(ref ComplexWaveform<ComplexSingle> complexWaveform)
        {
            // Uses the fetch timeout, starts at sample 0, and reads all samples (-1).
            return InstrSession.FetchRawIQData(string.Empty, Constants.FetchTimeout, 0L, -1L, ref complexWaveform);
        }

        /// <summary>
        /// An empty plane name adds no plane part. The "NoPortSelected" placeholder and an empty
        /// port add no port part. For example, plane "P" with port "NoPortSelected" yields only the
        /// plane specifier, and two empty names yield an empty selector.
        /// </summary>
        private string BuildSelectorStringFromCalibrationPlaneAndPortName(string calibrationPlaneName, string portName)
        {
            var selectorString = string.Empty;
            if (!string.Equals(calibrationPlaneName, string.Empty))
            {
                selectorString = SelectorStringUtility.AppendCalibrationPlaneToSelectorString(selectorString, calibrationPlaneName);
            }
            if (!string.Equals(portName, "NoPortSelected") && !string.Equals(portName, string.Empty))
            {
                selectorString = SelectorStringUtility.AppendPortToSelectorString(selectorString, portName);
            }

            return selectorString;
        }
        /// <summary>
        /// Reads the SFP group of a TDMS configuration file and returns the description of its
        /// first channel. Without that group it returns empty with no version checks. When the
        /// driver version is below the file's lowest compatible version,
        /// FileVersionMismatchException is thrown. When the driver is only below the file's SFP
        /// version, the flag is raised.
        /// </summary>
        private string GetSfpOnlyAttributes(string filePath, out bool throwHigherVersionWarning)
        {
            throwHigherVersionWarning = false;
            // Opens the file read-only as a version 2.0 TDMS file in native byte order. The using
            // block closes it on every path, the exception paths included.
            using (var tdmsFile = new TdmsFile(filePath, new TdmsFileOptions(TdmsFileFormat.Version20, TdmsFileAccess.Read, true, false, TdmsByteOrder.Native)))
            {
                var groups = tdmsFile.GetChannelGroups();
                var sfpGroupIndex = groups.FindIndex(channelGroup => channelGroup.Name.Equals(ConfigurationLexicon.SFPGroupName));
                if (sfpGroupIndex == -1)
                {
                    return string.Empty;
                }
                var channelGroup = groups[sfpGroupIndex];
                var value = channelGroup.GetChannels()[0];
                var minimumSupportedSfpVersion = new Version(channelGroup.GetProperty(ConfigurationLexicon.LowestCompatibleSFPVersionLabel).GetValue<string>());
                var sfpVersion = new Version(channelGroup.GetProperty(ConfigurationLexicon.SFPVersionLabel).GetValue<string>());
                // Both sides are parsed with System.Version. For example, driver 23.0 against a
                // lowest compatible version of 23.5 throws, while driver 24.0 against SFP version
                // 24.3 only raises the flag.
                var driverVersion = new Version(DriverVersion);
                if (driverVersion < minimumSupportedSfpVersion)
                {
                    throw new FileVersionMismatchException(Strings.ImportConfigurationVersionMismatchMessage);
                }
                if (driverVersion < sfpVersion)
                {
                    throwHigherVersionWarning = true;
                }
                return value.Description;
            }
        }
        /// <summary>
        /// Opens a hardware session for the first source's device when none exists. If a
        /// high-priority debug session already holds the device, it posts a connection error and
        /// opens nothing. A monitorable device is joined as a non-standalone client with
        /// debug-device privilege. A client that is standalone or waiting for sessions opens its
        /// own session, only when monitor mode is off, loading any custom bitfile and falling back
        /// without it when the bitfile fails to load.
        /// </summary>
        private void InitializeHardwareSession(GrpcDeviceServerIdentifier serverIdentifier, MonitorMode newMonitorMode, IEnumerable<string> activeSources)
        {
            // Returns before any checks when a session already exists or no sources were given, so
            // repeated calls do nothing.
            if (InstrSession != null || !activeSources.Any())
            {
                return;
            }

            // Only the first source's device is considered, and additional sources are ignored
            // when choosing the session.
            var deviceName = StringExtensions.GetDeviceNameFromChannelSource(activeSources.First());

            // Debug Controller Exists
            if (_sessionOperations.DoesHighPrioritySessionExistForSource(serverIdentifier, deviceName) && GlobalHardwareSessionManager.Instance.DoesSessionExist(serverIdentifier, deviceName))
            {
                _notificationCollection.Add(CreateMonitorModeInitializeExceptionMessage());
                return;
            }

            var instrumentDebugState = MonitorModeUtility.GetInstrumentDebugState(MonitorMode, DebugStatus);
            // The monitor path is checked before the standalone path, so a monitorable device is
            // always joined in monitor mode rather than opened exclusively.
            if (_sessionOperations.CanMonitorDevice(serverIdentifier, deviceName))
            {
                var optionString = DriverUtility.GetOptionStringWithChannel(deviceName, "RFmxSetup=SpecialClient:1; SessionAccess:1");
                _activeSessionManager.InitializeHardwareSession(serverIdentifier, activeSources.First(), optionString);
                InstrSession.RequestPrivilege(RFmxInstrMXClientPrivilegeLevel.DebugDevice);
                _isStandAloneClient = false;
                ClearWarnings();
            }
            else if (instrumentDebugState == InstrumentDebugState.StandAlone || instrumentDebugState == InstrumentDebugState.WaitingForSessions)
            {
                if (newMonitorMode == MonitorMode.Off)
                {
                    // Remote servers never get a custom bitfile, because the preference is read
                    // locally.
                    var customBitfile = serverIdentifier.IsRemote ? "" : GetCustomBitfile(deviceName);
                    try
                    {
                        ClearWarnings();
                        var optionString = GetStandaloneOptionString(customBitfile, deviceName);
                        InitializeHardwareSession(serverIdentifier, activeSources, instrumentDebugState, optionString);
                        if (!string.IsNullOrEmpty(customBitfile))
                        {
                            AddCustomBitfileMessageNotification(customBitfile);
                        }
                    }
                    catch(Exception e)
                    {
                        var exceptionMessage = GetMessageFromException(e);
                        // When the error text contains either of these driver codes, the session
                        // is reopened without the custom bitfile and a bitfile warning is posted
                        // instead of the error.
                        if(exceptionMessage.Contains("-63101") || exceptionMessage.Contains("-61070"))
                        {
                            InitializeHardwareSessionWithoutBitfileAfterLoadingCustomBitfileFailed(serverIdentifier, activeSources, instrumentDebugState, deviceName);
                            AddCustomBitfileWarningNotification(customBitfile);
                            return;
                        }

                        _notificationCollection.Add(CreateStandAloneModeInitializeExceptionMessage(exceptionMessage));
                        // A client waiting for sessions keeps running after a failed open, with
                        // only the notification. A standalone client also rethrows.
                        if (instrumentDebugState == InstrumentDebugState.WaitingForSessions)
                        {
                            return;
                        }
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the user preference tied to the device's simulation model name. An empty string
        /// means no custom bitfile.
        /// </summary>
        private string GetCustomBitfile(string deviceName)
        {
            var deviceCapabilities = (DeviceCapabilities)DeviceManager.GetDeviceCapabilities(deviceName);
            var preferenceName = BitfileAttribute.GetPreferenceName(deviceCapabilities.ModelNameForSimulation);
            return PreferencesHelper.GetPreference(null, preferenceName, "");
        }

        /// <summary>
        /// The Bitfile option is appended only when a custom bitfile is set. Both variants pass
        /// through the channel helper with the device name.
        /// </summary>
        private string GetStandaloneOptionString(string customBitfile, string deviceName)
        {
            var rfmxStandaloneOptions = string.IsNullOrEmpty(customBitfile) 
                ? "RFmxSetup=SpecialClient:1; SessionAccess:0" 
                : $"RFmxSetup=SpecialClient:1; SessionAccess:0; Bitfile:{customBitfile}";

            return DriverUtility.GetOptionStringWithChannel(deviceName, rfmxStandaloneOptions);
        }

        /// <summary>
        /// Marks the client standalone once the session opens. Only a fully standalone state
        /// reapplies the stored configuration to the new session, and a client waiting for sessions
        /// gets no import.
        /// </summary>
        private void InitializeHardwareSession(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<string> activeSources, InstrumentDebugState debugState, string optionString)
        {
            _activeSessionManager.InitializeHardwareSession(serverIdentifier, activeSources.First(), optionString);
            _isStandAloneClient = true;
            if (debugState == InstrumentDebugState.StandAlone)
            {
                _driverConfigurationManager.ImportConfigurationForNewSession(InstrSession);
            }
        }

        /// <summary>
        /// Retries with the default option string. A second failure posts the error, and it is
        /// rethrown unless the client is waiting for sessions.
        /// </summary>
        private void InitializeHardwareSessionWithoutBitfileAfterLoadingCustomBitfileFailed(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<string> activeSources, InstrumentDebugState debugState, string deviceName)
        {
            try
            {
                var optionString = GetStandaloneOptionString(String.Empty, deviceName);
                InitializeHardwareSession(serverIdentifier, activeSources, debugState, optionString);
            }
            catch(Exception e)
            {
                var exceptionMessage = GetMessageFromException(e);
                _notificationCollection.Add(CreateStandAloneModeInitializeExceptionMessage(exceptionMessage));
                if (debugState == InstrumentDebugState.WaitingForSessions)
                {
                    return;
                }
                throw;
            }
        }

        /// <summary>
        /// gRPC errors are turned into readable messages. Unavailable and Unimplemented have their
        /// own texts, and any other status code is formatted into a generic message. Other
        /// exceptions use their own message.
        /// </summary>
        private string GetMessageFromException(Exception e)
        {
            if (e is RpcException rpcException)
            {
                return rpcException.StatusCode switch
                {
                    StatusCode.Unavailable => Strings.GrpcServerUnavailableError,
                    StatusCode.Unimplemented => Strings.GrpcUnimplementedError,
                    _ => String.Format(Strings.GrpcUnknownError, rpcException.StatusCode),
                };
            }

            return e.Message;
        }

        /// <summary>
        /// The title names the bitfile, and the body adds the bitfile update instructions.
        /// </summary>
        private void AddCustomBitfileMessageNotification(string customBitfile)
        {
            var fullMessage = String.Format(NationalInstruments.InstrumentFramework.RF.Resources.Strings.LoadingCustomBitfileSucceededMessageTitle, customBitfile);
            var notification = NotificationFactory.AnnounceMessage(fullMessage, $"{fullMessage}\n{NationalInstruments.InstrumentFramework.RF.Resources.Strings.HowToUpdateBitfileMessage}", _notificationCollection);
            _notificationCollection.Add(notification);
        }

        private void AddCustomBitfileWarningNotification(string customBitfile)
        {
            var title = String.Format(NationalInstruments.InstrumentFramework.RF.Resources.Strings.LoadingCustomBitfileFailedWarningTitle, customBitfile);
            var notification = NotificationFactory.AnnounceFromWarning(title, $"{title} {NationalInstruments.InstrumentFramework.RF.Resources.Strings.LoadingCustomBitfileFailedWarningMessage}\n{NationalInstruments.InstrumentFramework.RF.Resources.Strings.HowToUpdateBitfileMessage}", _notificationCollection);
            _notificationCollection.Add(notification);
        }

        /// <summary>
        /// Marks the client standalone before the session opens, then applies the stored
        /// configuration to the new simulated session.
        /// </summary>
        private void InitializeSimulatedSession(SourceIdentificationInformation sourceIdentificationInformation)
        {
            _isStandAloneClient = true;
            ClearWarnings();
            _activeSessionManager.InitializeSimulatedSession(sourceIdentificationInformation);
            _driverConfigurationManager.ImportConfigurationForNewSession(InstrSession);
        }

        /// <summary>
        /// Same order as the simulated path, using the file-analysis session type.
        /// </summary>
        private void InitializeAnalysisFromFileSession(SourceIdentificationInformation sourceIdentificationInformation)
        {
            _isStandAloneClient = true;
            ClearWarnings();
            _activeSessionManager.InitializeAnalysisFromFileSession(sourceIdentificationInformation);
            _driverConfigurationManager.ImportConfigurationForNewSession(InstrSession);
        }

        /// <summary>
        /// Reads and writes back the frequency reference source to mark the signal as changed, ignoring any exception.
        /// </summary>
        private void MarkSignalDirtyHack()
        {
            try
            {
                InstrSession.GetFrequencyReferenceSource(string.Empty, out string frequencyReferenceSource);
                InstrSession.SetFrequencyReferenceSource(string.Empty, frequencyReferenceSource);
            }
            catch
            {
                // Eat exception. Worst case, this doesn't work and we perform self cal as usual.
            }
        }

        /// <summary>
        /// Looks up a cached object by personality ID before creating one. A new object is
        /// initialised with that personality's top-ranked signal, or an empty name when the
        /// personality is not loaded, and is then cached. Repeated calls for the same mode return
        /// the same instance.
        /// </summary>
        private IModeOperations GetOrCreateModeOperations(string modeName)
        {
            var personalityID = _modeFactories.GetModeFactoryID(modeName);
            var modeOperations = _modeOperationsList.FirstOrDefault(modeOperationsObject => modeOperationsObject.PersonalityID == personalityID);
            if (modeOperations != null)
            {
                return modeOperations;
            }

            var modeFactory = _modeFactories.GetModeFactory(modeName);
            var activeSignalName = GetActiveSignalForPersonality(personalityID).Name;
            modeOperations = modeFactory.CreateModeOperations();
            modeOperations.Initialize(activeSignalName, InstrSession);
            _modeOperationsList.Add(modeOperations);
            return modeOperations;
        }

        private SignalState GetSfpSignalState(RFmxInstrMXSignalConfigurationState instrState)
        {
            switch (instrState)
            {
                case RFmxInstrMXSignalConfigurationState.Committed:
                    return SignalState.Committed;
                case RFmxInstrMXSignalConfigurationState.Initiated:
                    return SignalState.Initiated;
                default:
                    return SignalState.Uncommitted;
            }
        }

        /// <summary>
        /// A personality not loaded in the session yields an empty Uncommitted entry. Otherwise
        /// every signal's state is read, and the top-ranked one by Precedes is kept. Uncommitted
        /// signals with timestamp 0 never beat the empty starting entry, so the name can stay
        /// empty.
        /// </summary>
        private SignalConfigurationInformation GetActiveSignalForPersonality(RFmxInstrMXPersonalities personality)
        {
            SessionConfiguration.GetLoadedModes(InstrSession, out IEnumerable<RFmxInstrMXPersonalities> loadedModes);
            if (!loadedModes.Contains(personality))
            {
                return new SignalConfigurationInformation(string.Empty, personality, SignalState.Uncommitted, 0);
            }

            var names = GetAllSignalNamesForPersonality(personality);
            var info = new SignalConfigurationInformation();
            foreach (string name in names)
            {
                var state = SignalState.Uncommitted;
                ulong timeStamp;
                state = GetSignalState(personality, name, out timeStamp);
                var infoString = new SignalConfigurationInformation(name, personality, state, timeStamp);
                if (infoString.Precedes(info))
                {
                    info = infoString;
                }
            }
            return info;
        }

        /// <summary>
        /// Ranks every list in the session across all personalities the same way signals are
        /// ranked. The names and personalities arrays are read in parallel by index.
        /// </summary>
        private SignalConfigurationInformation GetActiveListInformation()
        {
            string[] names = null;
            RFmxInstrMXPersonalities[] personalities = null;
            InstrSession.GetListNames(string.Empty, RFmxInstrMXPersonalities.All, ref names, ref personalities);

            var info = new SignalConfigurationInformation();
            for (var iterator = 0; iterator < names.Length; iterator++)
            {
                var personality = personalities[iterator];
                var name = names[iterator];
                var state = GetListState(personality, name, out ulong timeStamp);
                var infoString = new SignalConfigurationInformation(name, personality, state, timeStamp);
                if (infoString.Precedes(info))
                {
                    info = infoString;
                }
            }
            return info;
        }

        /// <summary>
        /// Ranks the top signal of each loaded personality against the others and keeps the best,
        /// which may be the empty entry when nothing qualifies.
        /// </summary>
        private SignalConfigurationInformation GetActiveSignalInformation()
        {
            SessionConfiguration.GetLoadedModes(InstrSession, out IEnumerable<RFmxInstrMXPersonalities> loadedModes);
            var info = new SignalConfigurationInformation();
            foreach (var personality in loadedModes)
            {
                var activeSignalForPersonality = GetActiveSignalForPersonality(personality);
                if (activeSignalForPersonality.Precedes(info))
                {
                    info = activeSignalForPersonality;
                }
            }
            return info;
        }

        /// <summary>
        /// If the privilege query throws, the session counts as valid unless the error marks it
        /// invalid, and the privilege is reported as None. In the debug states, DeviceStateChanged
        /// then reports a change.
        /// </summary>
        private void CheckSessionAndPrivilege(out bool sessionValid, out RFmxInstrMXClientPrivilegeLevel privilegeLevel)
        {
            try
            {
                InstrSession.GetPrivilegeLevel(out sessionValid, out privilegeLevel);
            }
            catch (Exception e)
            {
                sessionValid = !e.IsSessionInvalid();
                privilegeLevel = RFmxInstrMXClientPrivilegeLevel.None;
            }
        }

        private void AddAcquisitionWarningNotification(string description)
        {
            AddAcquisitionWarningNotification(description, Strings.AcquisitionWarningTitle);
        }

        /// <summary>
        /// Replaces any earlier acquisition warning, so only one is shown at a time.
        /// </summary>
        private void AddAcquisitionWarningNotification(string description, string title)
        {
            var notification = NotificationFactory.AnnounceFromWarning(title, description, _notificationCollection, NotificationIdentifier.AcquisitionWarning);
            _notificationCollection.RemoveAndAdd(NotificationIdentifier.AcquisitionWarning, notification);
        }

        /// <summary>
        /// Unlike acquisition warnings, driver warnings are added without removing earlier ones, so
        /// several can build up until ClearWarnings runs.
        /// </summary>
        private void AddWarningNotification(string title, string description)
        {
            var notification = NotificationFactory.AnnounceFromWarning(title, description, _notificationCollection, NotificationIdentifier.DriverWarning);
            _notificationCollection.Add(notification);
        }

        /// <summary>
        /// Posted with the driver-warning identifier, so ClearWarnings removes messages made here
        /// along with driver warnings.
        /// </summary>
        private void AddMessageNotification(string title, string description)
        {
            var notification = NotificationFactory.AnnounceMessage(title, description, _notificationCollection, NotificationIdentifier.DriverWarning);
            _notificationCollection.Add(notification);
        }

        private INotification CreateStandAloneModeInitializeExceptionMessage(string exceptionMessage)
        {
            return CreateInitializeExceptionMessage(Strings.RFmxSessionCreationErrorTitle, Strings.RFmxSessionCreationErrorMessage + "\n\n" + exceptionMessage);
        }

        private INotification CreateMonitorModeInitializeExceptionMessage()
        {
            return CreateInitializeExceptionMessage(Strings.MonitorModeConnectionErrorTitle, Strings.MonitorModeConnectionErrorMessage);
        }

        private INotification CreateInitializeExceptionMessage(string title, string message)
        {
            return NotificationFactory.AnnounceCustomError(title, message, message, _notificationCollection, NotificationIdentifier.DriverWarning);
        }

        /// <summary>
        /// Asks the driver for the signal names of one personality, using an empty selector.
        /// </summary>
        private List<string> GetAllSignalNamesForPersonality(RFmxInstrMXPersonalities personality)
        {
            var names = new List<string>();
            string[] signalNames = null;
            RFmxInstrMXPersonalities[] personalities = null;
            InstrSession.GetSignalConfigurationNames("", personality, ref signalNames, ref personalities);
            names.AddRange(signalNames);
            return names;
        }

        /// <summary>
        /// Builds an uncached mode object for the snapshot's personality, bound to its original
        /// signal and to its original and cached result names, and makes it current. UpdateMode
        /// later replaces it with a cached mode.
        /// </summary>
        private void SetupParametersToReadSnapshot(SnapshotInformation snapshotInformation)
        {
            // Set up the mode to read the snapshot
            var factoryName = _modeFactories.GetModeFactoryName(snapshotInformation.Personality);
            var modeFactory = _modeFactories.GetModeFactory(factoryName);
            var result = new Result(snapshotInformation.OriginalResultName, snapshotInformation.CachedResultName, ResultType.MonitoringSnapshot);
            var modeOperations = modeFactory.CreateModeOperations();
            modeOperations.InitializeForMonitorMode(snapshotInformation.OriginalSignalName, result, InstrSession);
            ModeOperations = modeOperations;
        }

        /// <summary>
        /// Does nothing without a session, so it can run after Close or before any session opens.
        /// </summary>
        private void SetIOTraceStatus(bool status)
        {
            if (InstrSession == null)
            {
                return;
            }
            InstrSession.SetIOTraceStatus(status);
        }

        /// <summary>
        /// Starts from no flags and adds one omit flag for each set option. For example, gain
        /// reference plus DC offset gives exactly those two flags. The two Supported options add
        /// the digitizer and LO steps to the omitted set.
        /// </summary>
        private RFmxInstrMXSelfCalibrateSteps GetStepsToOmit(SelfCalStepsToOmitParameters selfCalStepsToOmitParameters)
        {
            var stepsToOmit = (RFmxInstrMXSelfCalibrateSteps)0;
            if (selfCalStepsToOmitParameters.PreselectorAlignment)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.PreselectorAlignment;
            }
            if (selfCalStepsToOmitParameters.GainReference)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.GainReference;
            }
            if (selfCalStepsToOmitParameters.IFFlatness)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.IFFlatness;
            }
            if (selfCalStepsToOmitParameters.DigitizerSelfCalSupported)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.DigitizerSelfCal;
            }
            if (selfCalStepsToOmitParameters.LOSelfCalSupported)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.LOSelfCal;
            }
            if(selfCalStepsToOmitParameters.AmplitudeAccuracy)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.AmplitudeAccuracy;
            }
            if (selfCalStepsToOmitParameters.ResidualLOPower)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.ResidualLOPower;
            }
            if (selfCalStepsToOmitParameters.ImageSuppression)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.ImageSuppression;
            }
            if (selfCalStepsToOmitParameters.SynthesizerAlignment)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.SynthesizerAlignment;
            }
            if (selfCalStepsToOmitParameters.DCOffset)
            {
                stepsToOmit |= RFmxInstrMXSelfCalibrateSteps.DCOffset;
            }
            return stepsToOmit;
        }

        /// <summary>
        /// Each debug state gets a new strategy object. Unknown states fall back to standalone, the
        /// same as the constructor's default.
        /// </summary>
        private void UpdateDebugModeStrategy(InstrumentDebugState debugState)
        {
            IDebugModeStrategy strategy;
            switch(debugState)
            {
                case InstrumentDebugState.WaitingForSessions:
                    strategy = new WaitingForSessionsStrategy();
                    break;
                case InstrumentDebugState.ActiveMonitor:
                    strategy = new ActiveMonitorStrategy();
                    break;
                case InstrumentDebugState.DebugController:
                    strategy = new DebugControllerStrategy();
                    break;
                case InstrumentDebugState.StandAlone:
                    strategy = new StandAloneStrategy();
                    break;
                default:
                    strategy = new StandAloneStrategy();
                    break;
            }
            _debugModeStrategy = strategy;
        }

        /// <summary>
        /// Errors from the commit, a missing mode included, are ignored so that self-calibration
        /// can run before any mode is enabled.
        /// </summary>
        private void TryCommitMode()
        {
            try
            {
                ModeOperations.Commit(string.Empty);
            }
            catch (Exception)
            {
                // Eat exception for that case where we are selfcaling before the mode is not even enabled.
            }
        }

        /// <summary>
        /// Chooses the title posted by TryStartMonitorModeRead. Only the self-calibration code gets
        /// a special title.
        /// </summary>
        private string GetWarningTitle(int code)
        {
            switch (code)
            {
                case SelfCalLastCalibrationStatusWarningCode:
                    return Strings.SelfCalValidityCheckWarningTitle;
                default:
                    return Strings.AcquisitionWarningTitle;
            }
        }

        private void GetAttributeAuthorship(string selectorString, int attributeID, out RFmxInstrMXAttributeAuthor authorshipValue)
        {
            try
            {
                InstrSession.GetAttributeAuthor(selectorString, attributeID, out authorshipValue);
            }
            catch (Exception e) when(ExceptionHelper.ShouldExceptionBeCaught(e))
              {
                throw;
            }
        }

        /// <summary>
        /// The version is the "generatedBy.version" key of the exported JSON. Empty input or a
        /// missing key gives an empty string.
        /// </summary>
        private static string GetDriverVersionFromConfiguration(string configuration)
        {
            if (string.IsNullOrEmpty(configuration))
            {
                return string.Empty;
            }

            return new JsonParser(configuration).TryGetValueForKeyOrDefault("generatedBy.version", string.Empty);
        }
        
        /// <summary>
        /// Waits up to 2 seconds for the analysis started by TryAnalyzeFromFile. Warnings replace
        /// the acquisition warning, and a clean run removes it. Any error, a timeout included,
        /// aborts the measurement without posting.
        /// </summary>
        private void CheckForAnalysisFromFileWarnings()
        {
            try
            {
                var warningCount = ModeOperations.WaitForMeasurementComplete(2, _notificationCollection);
                if (warningCount > 0)
                {
                    InstrSession.GetWarning(out int warningCode , out string description);
                    AddAcquisitionWarningNotification(description);
                }
                else
                {
                    _notificationCollection.Remove(NotificationIdentifier.AcquisitionWarning);
                }
            }
            catch (Exception)
            {
                Abort();
            }
        }
        
        /// <summary>
        /// Ranks a signal or list configuration by state and timestamp, used to choose the active
        /// configuration. The parameterless form, with an empty name, personality 0, Uncommitted
        /// and timestamp 0, is the starting point that any better entry replaces.
        /// </summary>
        private sealed class SignalConfigurationInformation
        {
            /// <summary>
            /// Committed and Initiated share rank 1, so between those two the more recent timestamp
            /// decides. Uncommitted ranks 0, below both.
            /// </summary>
            private static readonly Dictionary<SignalState, int> _statePrecedenceMap = new Dictionary<SignalState, int>
            {
                { SignalState.Uncommitted, 0 },
                { SignalState.Committed, 1 },
                { SignalState.Initiated, 1 }
            };

            public SignalConfigurationInformation(string name, RFmxInstrMXPersonalities personality, SignalState state, ulong timeStamp)
            {
                Name = name;
                Personality = personality;
                State = state;
                TimeStamp = timeStamp;
            }
            public SignalConfigurationInformation() : this(string.Empty, 0, SignalState.Uncommitted, 0)
            {
            }

            public string Name { get; }
            public RFmxInstrMXPersonalities Personality { get; }
            public SignalState State { get; }
            public ulong TimeStamp { get; }

            /// <summary>
            /// A higher rank wins and a lower rank loses. Equal ranks compare timestamps, and a tie
            /// is not precedence. For example, Committed at 10 precedes Initiated at 5, but not
            /// Committed at 10. Uncommitted at 3 loses to Committed at 1.
            /// </summary>
            public bool Precedes(SignalConfigurationInformation signalConfigurationInformation)
            {
                if (_statePrecedenceMap[State] > _statePrecedenceMap[signalConfigurationInformation.State])
                {
                    return true;
                }
                if (_statePrecedenceMap[State] < _statePrecedenceMap[signalConfigurationInformation.State])
                {
                    return false;
                }
                return TimeStamp > signalConfigurationInformation.TimeStamp;
            }
        }

        /// <summary>
        /// Immutable summary of the session built once by GetSessionConfiguration: which mode the
        /// active signal belongs to, whether a single signal or a list is active, and which modes
        /// are loaded.
        /// </summary>
        private sealed class SessionConfiguration : ISessionConfiguration
        {
            private readonly SignalConfigurationInformation _signalInformation;
            private readonly SignalConfigurationInformation _listInformation;
            private readonly RFmxInstrMX _instrSession;
            public SessionConfiguration(RFmxInstrMX instrSession, IModeFactories modeFactories, SignalConfigurationInformation listInformation, SignalConfigurationInformation signalInformation)
            {
                _instrSession = instrSession;
                _signalInformation = signalInformation;
                _listInformation = listInformation;
                ActiveSignalModeName = modeFactories.GetModeFactoryName(_signalInformation.Personality);
                ActiveSignalConfigurationType = GetActiveSignalConfigurationType();
                LoadedModeNames = GetLoadedModeNames(modeFactories);
            }

            public SignalConfigurationType ActiveSignalConfigurationType { get; }
            public string ActiveSignalModeName { get; }
            public IEnumerable<string> LoadedModeNames { get; }
            /// <summary>
            /// Personality 0 marks the empty starting entry, meaning nothing was found.
            /// </summary>
            public bool SignalExists => _signalInformation.Personality != 0;
            public bool ListExists => _listInformation.Personality != 0;

            /// <summary>
            /// With neither a signal nor a list, the type is None. Otherwise the signal wins only
            /// when it strictly precedes the list, so exact ties go to List.
            /// </summary>
            private SignalConfigurationType GetActiveSignalConfigurationType()
            {
                if (!SignalExists && !ListExists)
                {
                    return SignalConfigurationType.None;
                }

                if (_signalInformation.Precedes(_listInformation))
                {
                    return SignalConfigurationType.SingleSignal;
                }

                return SignalConfigurationType.List;
            }

            private IEnumerable<string> GetLoadedModeNames(IModeFactories modeFactories)
            {
                var loadedModeNames = new List<string>();
                GetLoadedModes(_instrSession, out IEnumerable<RFmxInstrMXPersonalities> personalities);
                loadedModeNames.AddRange(personalities.Select(personalityID => modeFactories.GetModeFactoryName(personalityID)));
                return loadedModeNames;
            }

            /// <summary>
            /// Without a session, the result is an empty list. Otherwise the personalities of all
            /// signal configurations, read with the All filter, are deduplicated, so a personality
            /// with three signals appears once. A null or empty array gives an empty sequence.
            /// </summary>
            public static void GetLoadedModes(RFmxInstrMX instrSession, out IEnumerable<RFmxInstrMXPersonalities> loadedModes)
            {
                loadedModes = new List<RFmxInstrMXPersonalities>();
                if (instrSession == null)
                {
                    return;
                }
                string[] names = null;
                RFmxInstrMXPersonalities[] personalities = null;
                instrSession.GetSignalConfigurationNames("", RFmxInstrMXPersonalities.All, ref names, ref personalities);
                loadedModes = personalities == null || personalities.Length == 0 ? Enumerable.Empty<RFmxInstrMXPersonalities>() : personalities.Distinct();
            }
        }
    }
}
