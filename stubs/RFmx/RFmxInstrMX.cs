// Stand-in for the instrument driver session class RFmxInstrMX (NationalInstruments.RFmx.InstrMX): a plain in-memory device.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Grpc.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.RFmx.InstrMX
{
    /// <summary>
    /// One driver session on a resource. It keeps attribute values by (selector string, id), signal
    /// configurations per personality, snapshots, de-embedding tables and self-calibration records
    /// in memory. Failures throw <see cref="RFmxInstrMXException"/> with the error code in the
    /// message; any call on a closed session fails with -379900. Selector strings are
    /// '/'-separated "kind::name" parts (signal::, list::, result::, calplane::, port::, lo::).
    /// </summary>
    public sealed class RFmxInstrMX
    {
        /// <summary>
        /// A fixed string that GetRFmxVersion returns and that saved configurations carry under
        /// generatedBy, whatever driver is installed; the real driver reports the version actually
        /// installed.
        /// </summary>
        public const string DriverVersion = "24.0.0";
        private const int FrequencyReferenceSourceId = 2;
        private const int SelfCalValidityCheckWarningCode = 377906;

        private static readonly object _tableLock = new object();
        private static readonly List<RFmxInstrMX> _openSessions = new List<RFmxInstrMX>();
        private static readonly ConcurrentDictionary<string, ChannelBase> _grpcChannels = new ConcurrentDictionary<string, ChannelBase>();
        private static readonly ConcurrentDictionary<string, bool> _snapshotInterest = new ConcurrentDictionary<string, bool>();
        private static readonly Type[] _valueTypes =
            { typeof(double), typeof(bool), typeof(int), typeof(long), typeof(string), typeof(float), typeof(double[]), typeof(float[]), typeof(int[]) };
        private static long _clock;

        private readonly object _sync = new object();
        private readonly Dictionary<string, string> _options;
        private readonly Dictionary<(string Selector, int Id), object> _attributes = new Dictionary<(string, int), object>();
        private readonly List<SignalConfiguration> _signals = new List<SignalConfiguration>();
        private readonly List<Snapshot> _snapshots = new List<Snapshot>();
        private readonly Dictionary<(string Plane, string Port), PortDeembedding> _deembedding = new Dictionary<(string, string), PortDeembedding>();
        private readonly List<string> _calibrationPlanes = new List<string>();
        private readonly HashSet<string> _disabledCalibrationPlanes = new HashSet<string>();
        private int _referenceCount = 1;
        private int _programReferences;
        private RFmxInstrMXClientPrivilegeLevel _privilege;
        private bool _forceAllTracesEnabled;
        private int _warningCode;
        private string _warningMessage = string.Empty;
        private DateTime? _acquisitionStart;
        private bool _acquisitionAborted;
        private bool _awaitingStartTrigger;
        private DateTime? _lastSelfCalibration;
        private SignalConfiguration _lastCommitted;

        /// <summary>
        /// Opens a new session. Options: "Simulate=1, RFmxSetup=Model:X[;…]", "AnalysisOnly=1",
        /// "RFmxSetup=SpecialClient:1; SessionAccess:0|1[; Bitfile:path][; channel:n]".
        /// </summary>
        public RFmxInstrMX(string grpcChannelId, string resourceName, string optionString)
        {
            GrpcChannelId = grpcChannelId ?? string.Empty;
            ResourceName = resourceName ?? string.Empty;
            OptionString = optionString ?? string.Empty;
            _options = ParseOptions(OptionString);
            if (ResourceName.Length == 0 && Option("AnalysisOnly") != "1")
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, "A resource name is required unless the session is analysis-only.");
            }

            string bitfile = Option("Bitfile");
            if (bitfile != null && !File.Exists(bitfile))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.BitfileNotFound, $"The bitfile '{bitfile}' could not be loaded.");
            }

            _privilege = Option("SessionAccess") == "1" ? RFmxInstrMXClientPrivilegeLevel.None : RFmxInstrMXClientPrivilegeLevel.Exclusive;
            lock (_tableLock)
            {
                _openSessions.Add(this);
            }

            // The model comes from the Model option or DeviceModels, and the ports and paths from
            // ModelPorts and ModelPaths, whereas the real driver reads all of these from the
            // device.
            GetInstrumentModel(string.Empty, out var model);
            AvailablePorts.AddRange(ModelPorts.TryGetValue(model, out var ports) ? ports : new string[0]);
            AvailablePaths.AddRange(ModelPaths.TryGetValue(model, out var paths) ? paths : new string[0]);
        }

        public string GrpcChannelId { get; }
        public string ResourceName { get; }
        public string OptionString { get; }
        public bool IsDisposed { get; private set; }

        /// <summary>Models reported for resources whose option string names no model (a registry-like setting for hosts and tests).</summary>
        public static ConcurrentDictionary<string, string> DeviceModels { get; } = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Ports that a device of each model reports; a new session of that model lists them (a registry-like setting for hosts and tests).</summary>
        public static ConcurrentDictionary<string, string[]> ModelPorts { get; } = new ConcurrentDictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Self-calibration paths that a device of each model reports, as ModelPorts gives its ports.</summary>
        public static ConcurrentDictionary<string, string[]> ModelPaths { get; } = new ConcurrentDictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        public static IReadOnlyList<RFmxInstrMX> OpenSessions
        {
            get { lock (_tableLock) { return _openSessions.ToArray(); } }
        }

        /// <summary>Ports and self-calibration paths the device reports (at first those of its model in ModelPorts and ModelPaths).</summary>
        public List<string> AvailablePorts { get; } = new List<string>();
        public List<string> AvailablePaths { get; } = new List<string>();

        /// <summary>Seconds an acquisition takes after Initiate; 0 completes at once.</summary>
        public double AcquisitionTime { get; set; }

        /// <summary>IQ samples of the last acquisition, returned by FetchRawIQData.</summary>
        public ComplexSingle[] RawIQData { get; set; }
        public double RawIQSampleRate { get; set; } = 1e6;

        public bool IOTraceEnabled { get; private set; }
        public int SoftwareEdgeAdvanceTriggerCount { get; private set; }
        public int SelfCalibrationCount { get; private set; }
        public RFmxInstrMXSelfCalibrateSteps? LastSelfCalibrateStepsOmitted { get; private set; }
        /// <summary>The range passed to the last SelfCalibrateRange; null after a full SelfCalibrate.</summary>
        public (double MinimumFrequency, double MaximumFrequency, double MinimumReferenceLevel, double MaximumReferenceLevel)? LastSelfCalibrateRange { get; private set; }

        // ---- Sessions ----

        public static RFmxInstrMX GetSession(string resourceName, string optionString) => GetSession(string.Empty, resourceName, optionString);

        /// <summary>Returns the open session for (channel id, resource) if there is one, else opens one. Each call needs its own Close.</summary>
        public static RFmxInstrMX GetSession(string grpcChannelId, string resourceName, string optionString)
        {
            lock (_tableLock)
            {
                var session = _openSessions.FirstOrDefault(s => s.GrpcChannelId == (grpcChannelId ?? string.Empty) && s.ResourceName == resourceName);
                if (session != null)
                {
                    session._referenceCount++;
                    return session;
                }
            }

            return new RFmxInstrMX(grpcChannelId, resourceName, optionString);
        }

        public void Close()
        {
            lock (_tableLock)
            {
                if (!IsDisposed && --_referenceCount == 0)
                {
                    IsDisposed = true;
                    _openSessions.Remove(this);
                }
            }
        }

        public static int GetOpenSessionsInformation(string resourceName, out string infoJson) => GetOpenSessionsInformation(string.Empty, resourceName, out infoJson);

        /// <summary>JSON {formatVersion, oldestCompatibleFormatVersion, sessions[{resourceName, priority, privilege}]}, one entry per reference: priority 1 for a program's, else 0 for special (SFP) clients and 1 for others.</summary>
        public static int GetOpenSessionsInformation(string grpcChannelId, string resourceName, out string infoJson)
        {
            var sessions = OpenSessions.Where(s => s.GrpcChannelId == (grpcChannelId ?? string.Empty) && DeviceOf(s.ResourceName) == DeviceOf(resourceName))
                .SelectMany(s => Enumerable.Repeat(s.Option("SpecialClient") == "1" ? 0 : 1, Math.Max(0, s._referenceCount - s._programReferences)).Concat(Enumerable.Repeat(1, s._programReferences))
                    .Select(priority => new JObject { ["resourceName"] = s.ResourceName, ["priority"] = priority, ["privilege"] = s._privilege.ToString() }));
            infoJson = new JObject { ["formatVersion"] = 2, ["oldestCompatibleFormatVersion"] = 1, ["sessions"] = new JArray(sessions) }.ToString(Formatting.None);
            return 0;
        }

        /// <summary>Joins (or opens) the session on a resource as a user's program does: a high-priority client, listed with priority 1 until EndProgramSession.</summary>
        public static RFmxInstrMX BeginProgramSession(string resourceName)
        {
            // The program is counted apart; the session's options stay those of the special clients that join it by name.
            var session = GetSession(resourceName, "RFmxSetup=SpecialClient:1");
            lock (_tableLock)
            {
                session._programReferences++;
            }
            return session;
        }

        public void EndProgramSession()
        {
            lock (_tableLock)
            {
                _programReferences = Math.Max(0, _programReferences - 1);
            }
            Close();
        }

        public static void RegisterGrpcChannel(string grpcChannelId, ChannelBase grpcChannel) => _grpcChannels[grpcChannelId] = grpcChannel;
        public static void UnregisterGrpcChannel(string grpcChannelId) => _grpcChannels.TryRemove(grpcChannelId, out _);

        /// <summary>While a special client has snapshot interest in a resource, its sessions keep a snapshot at each Initiate and take one of the configuration when asked.</summary>
        public static int RegisterSpecialClientSnapshotInterest(string resourceName) => RegisterSpecialClientSnapshotInterest(string.Empty, resourceName);
        public static int UnregisterSpecialClientSnapshotInterest(string resourceName) => UnregisterSpecialClientSnapshotInterest(string.Empty, resourceName);

        public static int RegisterSpecialClientSnapshotInterest(string grpcChannelId, string resourceName)
        {
            _snapshotInterest[grpcChannelId + "|" + DeviceOf(resourceName)] = true;
            return 0;
        }

        public static int UnregisterSpecialClientSnapshotInterest(string grpcChannelId, string resourceName)
        {
            _snapshotInterest.TryRemove(grpcChannelId + "|" + DeviceOf(resourceName), out _);
            return 0;
        }

        /// <summary>Whether special clients have snapshot interest in the resource (a registry-like reading for hosts and tests).</summary>
        public static bool HasSnapshotInterest(string grpcChannelId, string resourceName) => _snapshotInterest.ContainsKey(grpcChannelId + "|" + DeviceOf(resourceName));

        public static string BuildLOString(string selectorString, int loIndex) => Append(selectorString, "lo::" + loIndex.ToString(CultureInfo.InvariantCulture));

        public int GetInstrumentModel(string selectorString, out string instrumentModel) =>
            Out(out instrumentModel, () => Option("Model") ?? (DeviceModels.TryGetValue(DeviceOf(ResourceName), out var model) ? model : string.Empty));

        public int GetRFmxVersion(out string version) => Out(out version, () => DriverVersion);
        public int RequestPrivilege(RFmxInstrMXClientPrivilegeLevel privilegeLevel) => Do(() => _privilege = privilegeLevel);
        /// <summary>
        /// This only stores the flag in IOTraceEnabled; the real driver turns tracing of its calls
        /// on or off.
        /// </summary>
        public int SetIOTraceStatus(bool enabled) => Do(() => IOTraceEnabled = enabled);

        public int GetPrivilegeLevel(out bool sessionValid, out RFmxInstrMXClientPrivilegeLevel privilegeLevel)
        {
            privilegeLevel = Read(() => _privilege);
            sessionValid = true;
            return 0;
        }

        /// <summary>Returns the pending warning and clears it.</summary>
        public int GetWarning(out int warningCode, out string warningMessage)
        {
            EnsureOpen();
            lock (_sync)
            {
                (warningCode, warningMessage) = (_warningCode, _warningMessage);
                (_warningCode, _warningMessage) = (0, string.Empty);
            }
            return 0;
        }

        /// <summary>Posts a warning for the next GetWarning (used by personalities).</summary>
        public void SetWarning(int warningCode, string warningMessage) => Do(() => (_warningCode, _warningMessage) = (warningCode, warningMessage ?? string.Empty));

        /// <summary>Clears attributes, signal configurations, snapshots, de-embedding tables and warnings.</summary>
        public int ResetEntireSession() => Do(() =>
        {
            _attributes.Clear();
            _signals.Clear();
            _snapshots.Clear();
            _deembedding.Clear();
            _calibrationPlanes.Clear();
            _disabledCalibrationPlanes.Clear();
            (_forceAllTracesEnabled, _warningCode, _warningMessage, _acquisitionStart) = (false, 0, string.Empty, null);
        });

        /// <summary>Returns the instrument attributes (selectors without signal, list or result) to their defaults.</summary>
        public int ResetToDefault() => Do(() =>
        {
            foreach (var key in _attributes.Keys.Where(k => SignalNameOf(k.Selector) == null && Specifier(k.Selector, "result::") == null).ToList())
            {
                _attributes.Remove(key);
            }
            MarkUncommitted(string.Empty);
        });

        // ---- Attributes: an unset attribute reads as its type's default ("" for strings, empty arrays); the desired value is the value set ----

        public int SetAttributeDouble(string selectorString, int attributeId, double value) => Set(selectorString, attributeId, value);
        public int SetAttributeBool(string selectorString, int attributeId, bool value) => Set(selectorString, attributeId, value);
        public int SetAttributeInt(string selectorString, int attributeId, int value) => Set(selectorString, attributeId, value);
        public int SetAttributeLong(string selectorString, int attributeId, long value) => Set(selectorString, attributeId, value);
        public int SetAttributeString(string selectorString, int attributeId, string value) => Set(selectorString, attributeId, value ?? string.Empty);
        public int SetAttributeFloat(string selectorString, int attributeId, float value) => Set(selectorString, attributeId, value);
        public int SetAttributeDoubleArray(string selectorString, int attributeId, double[] value) => Set(selectorString, attributeId, (double[])value?.Clone() ?? new double[0]);
        public int SetAttributeFloatArray(string selectorString, int attributeId, float[] value) => Set(selectorString, attributeId, (float[])value?.Clone() ?? new float[0]);
        public int SetAttributeIntArray(string selectorString, int attributeId, int[] value) => Set(selectorString, attributeId, (int[])value?.Clone() ?? new int[0]);

        public int GetAttributeDouble(string selectorString, int attributeId, out double value) => Get(selectorString, attributeId, out value);
        public int GetAttributeBool(string selectorString, int attributeId, out bool value) => Get(selectorString, attributeId, out value);
        public int GetAttributeInt(string selectorString, int attributeId, out int value) => Get(selectorString, attributeId, out value);
        public int GetAttributeLong(string selectorString, int attributeId, out long value) => Get(selectorString, attributeId, out value);
        public int GetAttributeString(string selectorString, int attributeId, out string value) => Get(selectorString, attributeId, out value);
        public int GetAttributeFloat(string selectorString, int attributeId, out float value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDoubleArray(string selectorString, int attributeId, ref double[] value) => GetArray(selectorString, attributeId, out value);
        public int GetAttributeFloatArray(string selectorString, int attributeId, ref float[] value) => GetArray(selectorString, attributeId, out value);
        public int GetAttributeIntArray(string selectorString, int attributeId, ref int[] value) => GetArray(selectorString, attributeId, out value);

        /// <summary>
        /// The desired getters read the same stored value as the plain getters, so nothing is ever
        /// coerced here; in the real driver the plain getters can return a coerced value that
        /// differs from the desired one.
        /// </summary>
        public int GetAttributeDesiredDouble(string selectorString, int attributeId, out double value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredBool(string selectorString, int attributeId, out bool value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredInt(string selectorString, int attributeId, out int value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredLong(string selectorString, int attributeId, out long value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredString(string selectorString, int attributeId, out string value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredFloat(string selectorString, int attributeId, out float value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredDoubleArray(string selectorString, int attributeId, ref double[] value) => GetArray(selectorString, attributeId, out value);
        public int GetAttributeDesiredFloatArray(string selectorString, int attributeId, ref float[] value) => GetArray(selectorString, attributeId, out value);
        public int GetAttributeDesiredIntArray(string selectorString, int attributeId, ref int[] value) => GetArray(selectorString, attributeId, out value);

        /// <summary>Signal (same value as User) when a Set call wrote the attribute, Default (same as RFmx) otherwise.</summary>
        public int GetAttributeAuthor(string selectorString, int attributeId, out RFmxInstrMXAttributeAuthor author) =>
            Out(out author, () => _attributes.ContainsKey(Key(selectorString, attributeId)) ? RFmxInstrMXAttributeAuthor.Signal : RFmxInstrMXAttributeAuthor.Default);

        public int ResetAttribute(string selectorString, RFmxInstrMXPropertyId attributeId) => Do(() =>
        {
            _attributes.Remove(Key(selectorString, (int)attributeId));
            MarkUncommitted(selectorString);
        });

        /// <summary>Attribute 2, which src also writes by its literal id.</summary>
        public int GetFrequencyReferenceSource(string selectorString, out string source) => Get(selectorString, FrequencyReferenceSourceId, out source);
        public int SetFrequencyReferenceSource(string selectorString, string source) => SetAttributeString(selectorString, FrequencyReferenceSourceId, source);

        public int GetForceAllTracesEnabled(string selectorString, out bool enabled) => Out(out enabled, () => _forceAllTracesEnabled);
        public int SetForceAllTracesEnabled(string selectorString, bool enabled) => Do(() => _forceAllTracesEnabled = enabled);

        private int Set(string selectorString, int attributeId, object value) => Do(() =>
        {
            _attributes[Key(selectorString, attributeId)] = value;
            MarkUncommitted(selectorString);
        });

        private int Get<T>(string selectorString, int attributeId, out T value)
        {
            object stored = Read(() => _attributes.TryGetValue(Key(selectorString, attributeId), out var v) ? v : null);
            try
            {
                value = stored == null ? (typeof(T) == typeof(string) ? (T)(object)string.Empty : default)
                    : stored is T typed ? typed : (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Attribute {attributeId} holds a {stored.GetType().Name}, not a {typeof(T).Name}.");
            }
            return 0;
        }

        private int GetArray<T>(string selectorString, int attributeId, out T[] value)
        {
            object stored = Read(() => _attributes.TryGetValue(Key(selectorString, attributeId), out var v) ? v : null);
            if (stored != null && !(stored is Array))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Attribute {attributeId} is not an array.");
            }
            value = stored == null ? new T[0] : ((Array)stored).Cast<object>().Select(x => (T)Convert.ChangeType(x, typeof(T), CultureInfo.InvariantCulture)).ToArray();
            return 0;
        }

        // ---- Signal configurations, acquisition and snapshots (Create/Commit/Initiate/AbortMeasurements are the personalities' side) ----

        /// <summary>Creates a signal (or list) configuration; an empty name means the personality's default signal "default@&lt;id&gt;".</summary>
        public int CreateSignalConfiguration(RFmxInstrMXPersonalities personality, string signalName, bool isList = false) =>
            Do(() => RequireSignal(personality, string.IsNullOrEmpty(signalName) ? string.Empty : (isList ? "list::" : "signal::") + signalName, true));

        /// <summary>Commits a signal (no signal in the selector: the default signal, created if missing); returns the warning it raised (377906 when the self-calibration validity check fails) or 0.</summary>
        public int Commit(RFmxInstrMXPersonalities personality, string selectorString)
        {
            return Read(() =>
            {
                var signal = RequireSignal(personality, selectorString, SignalNameOf(selectorString) == null);
                signal.State = RFmxInstrMXSignalConfigurationState.Committed;
                signal.TimeStamp = NextTime();
                _lastCommitted = signal;
                Get(string.Empty, (int)RFmxInstrMXPropertyId.AdvAcqSelfCalValidityCheck, out int validityCheck);
                Get(string.Empty, (int)RFmxInstrMXPropertyId.AdvAcqSelfCalValidityCheckTimeInterval, out double interval);
                if (validityCheck == 0 || (_lastSelfCalibration != null && (DateTime.UtcNow - _lastSelfCalibration.Value).TotalSeconds <= interval))
                {
                    return 0;
                }
                (_warningCode, _warningMessage) = (SelfCalValidityCheckWarningCode, "The last self-calibration is older than the validity check time interval.");
                return SelfCalValidityCheckWarningCode;
            });
        }

        /// <summary>Starts an acquisition of AcquisitionTime seconds on a signal; with a software start trigger, it starts when the trigger comes.</summary>
        public int Initiate(RFmxInstrMXPersonalities personality, string selectorString, string resultName, bool softwareStartTrigger = false) => Do(() =>
        {
            var signal = RequireSignal(personality, selectorString, SignalNameOf(selectorString) == null);
            signal.State = RFmxInstrMXSignalConfigurationState.Initiated;
            signal.TimeStamp = NextTime();
            (_acquisitionStart, _acquisitionAborted, _awaitingStartTrigger) = (DateTime.UtcNow, false, softwareStartTrigger);
            TakeSnapshotIfWanted(signal, string.IsNullOrEmpty(resultName) ? "**Result" : resultName, false, signal.TimeStamp);
            if (!signal.Results.Contains(resultName ?? string.Empty))
            {
                signal.Results.Add(resultName ?? string.Empty);
            }
        });

        /// <summary>The results that acquisitions of a signal have filled, in the order they were first initiated ("" is the default result).</summary>
        public int GetResultNames(RFmxInstrMXPersonalities personality, string selectorString, out string[] resultNames) =>
            Out(out resultNames, () => FindSignal(personality, selectorString, false)?.Results.ToArray() ?? new string[0]);

        /// <summary>Stops a running acquisition; the next wait then fails with -380432.</summary>
        public int AbortMeasurements(RFmxInstrMXPersonalities personality, string selectorString) => Do(() =>
        {
            var signal = FindSignal(personality, selectorString, false);
            if (signal?.State == RFmxInstrMXSignalConfigurationState.Initiated)
            {
                signal.State = RFmxInstrMXSignalConfigurationState.Committed;
            }
            _acquisitionAborted = _acquisitionStart != null && (_awaitingStartTrigger || (DateTime.UtcNow - _acquisitionStart.Value).TotalSeconds < AcquisitionTime);
            (_acquisitionStart, _awaitingStartTrigger) = (null, false);
        });

        /// <summary>Waits for the start trigger and the running acquisition; timeout in seconds, -1 waits without limit. Throws -380401 on timeout.</summary>
        public int WaitForAcquisitionComplete(double timeout)
        {
            var deadline = timeout < 0 ? DateTime.MaxValue : DateTime.UtcNow.AddSeconds(timeout);
            while (Read(() => _awaitingStartTrigger && !_acquisitionAborted))
            {
                if (DateTime.UtcNow >= deadline)
                {
                    throw new RFmxInstrMXException(RFmxInstrMXException.Timeout, "The measurement is waiting for a software trigger.");
                }
                Thread.Sleep(1);
            }
            timeout = timeout < 0 ? -1 : Math.Max(0, (deadline - DateTime.UtcNow).TotalSeconds);
            double remaining = Read(() =>
            {
                if (_acquisitionAborted)
                {
                    _acquisitionAborted = false;
                    throw new RFmxInstrMXException(RFmxInstrMXException.MeasurementAborted, "The measurement was aborted.");
                }
                return _acquisitionStart == null ? 0 : AcquisitionTime - (DateTime.UtcNow - _acquisitionStart.Value).TotalSeconds;
            });
            if (remaining > 0 && timeout >= 0 && timeout < remaining)
            {
                Thread.Sleep(TimeSpan.FromSeconds(timeout));
                throw new RFmxInstrMXException(RFmxInstrMXException.Timeout, "The acquisition did not complete within the timeout.");
            }
            // The acquisition is simulated by sleeping for what is left of AcquisitionTime,
            // whereas the real driver waits on the hardware.
            Thread.Sleep(TimeSpan.FromSeconds(Math.Max(remaining, 0)));
            return 0;
        }

        public int GetSignalConfigurationNames(string selectorString, RFmxInstrMXPersonalities personality, ref string[] signalNames, ref RFmxInstrMXPersonalities[] personalities) =>
            GetConfigurationNames(personality, false, out signalNames, out personalities);

        public int GetListNames(string selectorString, RFmxInstrMXPersonalities personality, ref string[] listNames, ref RFmxInstrMXPersonalities[] personalities) =>
            GetConfigurationNames(personality, true, out listNames, out personalities);

        /// <summary>selectorString is "signal::name", "list::name", or "" for the personality's default signal.</summary>
        public int GetSignalConfigurationState(string selectorString, RFmxInstrMXPersonalities personality, out RFmxInstrMXSignalConfigurationState state, out ulong timeStamp)
        {
            var signal = Read(() => RequireSignal(personality, selectorString, false));
            (state, timeStamp) = (signal.State, signal.TimeStamp);
            return 0;
        }

        /// <summary>Snapshots taken at Initiate, oldest first: parallel arrays and comma-separated lists (qualified signal, result, snapshot id).</summary>
        public int GetInitiaitedSnapshotStrings(ref int[] personalities, out string signalNames, out string resultNames, out string clonedResultNames, ref ulong[] timeStamps)
        {
            var initiated = Read(() => _snapshots.Where(s => !s.IsConfiguration).ToList());
            personalities = initiated.Select(s => s.Personality).ToArray();
            signalNames = string.Join(",", initiated.Select(s => s.SignalSelector));
            resultNames = string.Join(",", initiated.Select(s => s.ResultName));
            clonedResultNames = string.Join(",", initiated.Select(s => s.Identifier));
            timeStamps = initiated.Select(s => s.TimeStamp).ToArray();
            return 0;
        }

        /// <summary>Takes a configuration snapshot of the signal last committed, as its attributes stand now; 0 and empty strings when there is none.</summary>
        public int GetLatestConfigurationSnapshot(out int personality, out string signalName, out string snapshotIdentifier, out int signalState, out ulong timeStamp)
        {
            var latest = Read(() => _signals.Contains(_lastCommitted) ? TakeSnapshotIfWanted(_lastCommitted, string.Empty, true, NextTime()) : null) ?? new Snapshot();
            (personality, signalName, snapshotIdentifier, signalState, timeStamp) = (latest.Personality, latest.SignalSelector, latest.Identifier, (int)latest.State, latest.TimeStamp);
            return 0;
        }

        /// <summary>selectorString is "signal::name/result::snapshotId"; an unknown snapshot reads as Invalid.</summary>
        public int GetSnapshotState(RFmxInstrMXPersonalities personality, string selectorString, out RFmxInstrMXSignalConfigurationState state) =>
            Out(out state, () => FindSnapshot((int)personality, selectorString)?.State ?? RFmxInstrMXSignalConfigurationState.Invalid);

        public int DeleteSnapshot(int personality, string selectorString) => Do(() =>
        {
            var snapshot = FindSnapshot(personality, selectorString);
            if (snapshot != null)
            {
                _snapshots.Remove(snapshot);
                _attributes.Keys.Where(k => k == Key(snapshot.ResultSelector, k.Id)).ToList().ForEach(k => _attributes.Remove(k));
            }
        });

        /// <summary>Whether all traces were forced on when the snapshot was taken.</summary>
        public int GetTracesInfoForMonitorSnapshot(string selectorString, out bool allTracesEnabled) =>
            Out(out allTracesEnabled, () => _snapshots.FirstOrDefault(s => s.ResultSelector == selectorString)?.AllTracesEnabled ?? false);

        /// <summary>Starts the acquisition that waits for a software start trigger.</summary>
        public int SendSoftwareEdgeStartTrigger() => Do(() =>
        {
            if (_awaitingStartTrigger)
            {
                (_acquisitionStart, _awaitingStartTrigger) = (DateTime.UtcNow, false);
            }
        });
        /// <summary>
        /// This only counts the call; the real driver sends an advance trigger to the instrument.
        /// </summary>
        public int SendSoftwareEdgeAdvanceTrigger() => Do(() => SoftwareEdgeAdvanceTriggerCount++);

        /// <summary>Waits for the acquisition, then returns samples [offset, offset+count) of RawIQData (count -1: to the end).</summary>
        public int FetchRawIQData(string selectorString, double timeout, long offset, long count, ref ComplexWaveform<ComplexSingle> waveform)
        {
            WaitForAcquisitionComplete(timeout);
            // The samples come from RawIQData as a host or test set it, not from an acquisition,
            // whereas the real driver returns the data acquired by the hardware.
            var data = RawIQData ?? throw new RFmxInstrMXException(RFmxInstrMXException.UnavailableTrace, "No IQ data has been acquired.");
            if (offset < 0 || offset > data.Length || !(RawIQSampleRate > 0))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid IQ fetch: offset {offset} of {data.Length} samples at {RawIQSampleRate} S/s.");
            }

            var samples = new ComplexSingle[count < 0 ? data.Length - offset : Math.Min(count, data.Length - offset)];
            Array.Copy(data, offset, samples, 0, samples.Length);
            var timing = new PrecisionWaveformTiming(new PrecisionTimeSpan(1 / RawIQSampleRate), (_acquisitionStart ?? DateTime.UtcNow).ToLocalTime(), new PrecisionTimeSpan(offset / RawIQSampleRate));
            waveform = new ComplexWaveform<ComplexSingle>(samples, timing);
            return 0;
        }

        private int GetConfigurationNames(RFmxInstrMXPersonalities personality, bool lists, out string[] names, out RFmxInstrMXPersonalities[] personalities)
        {
            var matches = Read(() => _signals.Where(s => s.IsList == lists && (personality == RFmxInstrMXPersonalities.All || s.Personality == personality)).ToList());
            names = matches.Select(s => s.Name).ToArray();
            personalities = matches.Select(s => s.Personality).ToArray();
            return 0;
        }

        /// <summary>The signal a selector names ("signal::x", "list::x", or none for the personality's default signal), created if asked to, else null when missing.</summary>
        private SignalConfiguration FindSignal(RFmxInstrMXPersonalities personality, string selectorString, bool create)
        {
            if ((int)personality <= 0)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid personality {(int)personality}.");
            }

            bool isList = Specifier(selectorString, "list::") != null;
            string name = SignalNameOf(selectorString);
            name = string.IsNullOrEmpty(name) ? "default@" + ((int)personality).ToString(CultureInfo.InvariantCulture) : name;
            var signal = _signals.FirstOrDefault(s => s.Personality == personality && s.IsList == isList && s.Name == name);
            if (signal == null && create)
            {
                signal = new SignalConfiguration { Personality = personality, Name = name, IsList = isList, TimeStamp = NextTime() };
                _signals.Add(signal);
            }
            return signal;
        }

        private SignalConfiguration RequireSignal(RFmxInstrMXPersonalities personality, string selectorString, bool create) =>
            FindSignal(personality, selectorString, create)
            ?? throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"No signal configuration '{selectorString}' for personality {(int)personality}.");

        /// <summary>A write to a signal uncommits that signal; a write to an instrument attribute uncommits every signal; result and marker writes uncommit nothing.</summary>
        private void MarkUncommitted(string selectorString)
        {
            string name = SignalNameOf(selectorString);
            bool marker = (selectorString ?? string.Empty).Split('/').Any(t => t.StartsWith("marker", StringComparison.OrdinalIgnoreCase));
            foreach (var signal in _signals.Where(s => Specifier(selectorString, "result::") == null && !marker && (name == null || s.Name == name)))
            {
                signal.State = RFmxInstrMXSignalConfigurationState.Uncommitted;
            }
        }

        /// <summary>Keeps a copy of the instrument and signal attributes under "&lt;signal&gt;/result::&lt;snapshot id&gt;".</summary>
        private Snapshot TakeSnapshotIfWanted(SignalConfiguration signal, string resultName, bool isConfiguration, ulong timeStamp)
        {
            if (!_snapshotInterest.ContainsKey(GrpcChannelId + "|" + DeviceOf(ResourceName)))
            {
                return null;
            }

            string signalSelector = (signal.IsList ? "list::" : "signal::") + signal.Name;
            string identifier = "snapshot" + timeStamp.ToString(CultureInfo.InvariantCulture);
            var snapshot = new Snapshot
            {
                Personality = (int)signal.Personality, SignalSelector = signalSelector, ResultName = resultName, Identifier = identifier,
                ResultSelector = signalSelector + "/result::" + identifier, TimeStamp = timeStamp, State = signal.State,
                IsConfiguration = isConfiguration, AllTracesEnabled = _forceAllTracesEnabled,
            };
            foreach (var pair in _attributes.Where(p => p.Key.Selector.Length == 0).Concat(_attributes.Where(p => p.Key.Selector == signalSelector)).ToList())
            {
                _attributes[Key(snapshot.ResultSelector, pair.Key.Id)] = pair.Value;
            }
            _snapshots.Add(snapshot);
            return snapshot;
        }

        private Snapshot FindSnapshot(int personality, string selectorString) =>
            _snapshots.FirstOrDefault(s => s.Personality == personality && s.Identifier == Specifier(selectorString, "result::") && SignalNameOf(s.SignalSelector) == SignalNameOf(selectorString));

        private static ulong NextTime() => (ulong)Interlocked.Increment(ref _clock);

        // ---- Configuration files and JSON: {generatedBy{name, version}, signals[{personality, name, isList}], attributes[{selector, id, type, value}]} ----

        public int SaveAllConfigurations(string filePath) => WriteFile(filePath, ToJson(null));
        public int SaveAllForRevert(string filePath) => SaveAllConfigurations(filePath);
        public int LoadAllForRevert(string filePath) => LoadAllConfigurations(filePath, true);

        /// <summary>Loads a file written by SaveAllConfigurations; replaceExisting clears signals and attributes first.</summary>
        public int LoadAllConfigurations(string filePath, bool replaceExisting) => LoadJson(ReadConfigurationFile(filePath), replaceExisting);

        /// <summary>The instrument attributes and the named signals with their attributes, as JSON.</summary>
        public int SaveConfigurationsToJson(string[] signalNames, out string json)
        {
            json = ToJson(signalNames ?? new string[0]);
            return 0;
        }

        /// <summary>Adds the signals and attribute values of a SaveConfigurationsToJson string to this session.</summary>
        public int LoadConfigurationsFromJson(string json) => LoadJson(json, false);

        private string ToJson(string[] signalNames)
        {
            bool Included(string name) => signalNames == null || name == null || signalNames.Contains(name);
            return Read(() => new JObject
            {
                ["generatedBy"] = new JObject { ["name"] = nameof(RFmxInstrMX), ["version"] = DriverVersion },
                ["signals"] = new JArray(_signals.Where(s => Included(s.Name)).Select(s => new JObject { ["personality"] = (int)s.Personality, ["name"] = s.Name, ["isList"] = s.IsList })),
                ["attributes"] = new JArray(_attributes.Where(p => Specifier(p.Key.Selector, "result::") == null && Included(SignalNameOf(p.Key.Selector)))
                    .Select(p => new JObject { ["selector"] = p.Key.Selector, ["id"] = p.Key.Id, ["type"] = p.Value.GetType().Name, ["value"] = JToken.FromObject(p.Value) })),
            }.ToString(Formatting.Indented));
        }

        private int LoadJson(string json, bool replaceExisting)
        {
            List<(RFmxInstrMXPersonalities Personality, string Name, bool IsList)> signals;
            List<((string, int) Key, object Value)> values;
            try
            {
                var root = JObject.Parse(json ?? string.Empty);
                signals = (root["signals"] ?? new JArray()).Select(s => ((RFmxInstrMXPersonalities)(int)s["personality"], (string)s["name"], (bool)s["isList"])).ToList();
                values = (root["attributes"] ?? new JArray())
                    .Select(a => (((string)a["selector"] ?? string.Empty, (int)a["id"]), a["value"].ToObject(_valueTypes.First(t => t.Name == (string)a["type"])))).ToList();
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is ArgumentException || e is NullReferenceException || e is FormatException)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"The configuration is not valid: {e.Message}");
            }

            return Do(() =>
            {
                if (replaceExisting)
                {
                    _attributes.Clear();
                    _signals.Clear();
                }
                signals.ForEach(s => RequireSignal(s.Personality, (s.IsList ? "list::" : "signal::") + s.Name, true));
                values.ForEach(v => _attributes[v.Key] = v.Value);
                MarkUncommitted(string.Empty);
            });
        }

        /// <summary>A .tdms configuration file keeps the driver's part as the JSON property "Configuration" of its group "RFmx"; other files are that JSON.</summary>
        private static string ReadConfigurationFile(string filePath) =>
            !string.Equals(Path.GetExtension(filePath), ".tdms", StringComparison.OrdinalIgnoreCase) ? ReadFile(filePath) : FileAction(filePath, () =>
            {
                using (var file = new Tdms.TdmsFile(filePath, null))
                {
                    return file.GetChannelGroup("RFmx").GetProperty("Configuration").GetValue<string>();
                }
            });

        private static string ReadFile(string filePath) => FileAction(filePath, () => File.ReadAllText(filePath));
        private static int WriteFile(string filePath, string text) => FileAction(filePath, () => { File.WriteAllText(filePath, text); return 0; });

        private static T FileAction<T>(string filePath, Func<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException || e is KeyNotFoundException || e is InvalidDataException)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Cannot access '{filePath}': {e.Message}");
            }
        }

        // ---- Calibration, ports and units ----

        public int SelfCalibrate(string selectorString, RFmxInstrMXSelfCalibrateSteps stepsToOmit) => RecordSelfCalibration(stepsToOmit, null);

        public int SelfCalibrateRange(string selectorString, RFmxInstrMXSelfCalibrateSteps stepsToOmit, double minimumFrequency, double maximumFrequency, double minimumReferenceLevel, double maximumReferenceLevel)
        {
            if (!(minimumFrequency >= 0 && minimumFrequency <= maximumFrequency))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidFrequencyRange, $"Invalid frequency range {minimumFrequency} Hz to {maximumFrequency} Hz.");
            }
            if (!(minimumReferenceLevel <= maximumReferenceLevel))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid reference level range {minimumReferenceLevel} to {maximumReferenceLevel}.");
            }
            return RecordSelfCalibration(stepsToOmit, (minimumFrequency, maximumFrequency, minimumReferenceLevel, maximumReferenceLevel));
        }

        public int GetAvailablePorts(string selectorString, ref string[] availablePorts) => Out(out availablePorts, () => AvailablePorts.ToArray());
        public int GetAvailablePaths(string selectorString, ref string[] availablePaths) => Out(out availablePaths, () => AvailablePaths.ToArray());

        /// <summary>Converts between power units through watts, with P = V²/referenceImpedance (RMS volts).</summary>
        public int ConvertForPowerUnitsUtility(double valueIn, RFmxInstrMXPowerUnits unitsIn, RFmxInstrMXPowerUnits unitsOut, RFmxInstrMXTerminalConfiguration terminalConfiguration, double referenceImpedance, out double valueOut) =>
            Out(out valueOut, () => PowerUnitConverter.Convert(valueIn, unitsIn, unitsOut, referenceImpedance));

        /// <summary>
        /// This only records the omitted steps, the range and the time that Commit's validity check
        /// compares against; the real driver runs calibration steps on the hardware, which takes
        /// time.
        /// </summary>
        private int RecordSelfCalibration(RFmxInstrMXSelfCalibrateSteps stepsToOmit, (double, double, double, double)? range) => Do(() =>
        {
            (LastSelfCalibrateStepsOmitted, LastSelfCalibrateRange) = (stepsToOmit, range);
            SelfCalibrationCount++;
            _lastSelfCalibration = DateTime.UtcNow;
        });

        // ---- De-embedding: tables per (calibration plane, port) from "calplane::A/port::B"; planes are enabled unless disabled ----

        public int LoadSParameterExternalAttenuationTableFromS2pFile(string selectorString, string tableName, string s2pFilePath, RFmxInstrMXSParameterOrientation orientation)
        {
            EnsureOpen();
            var table = RFmxInstrMXExternalAttenuationTable.FromS2pFile(tableName, s2pFilePath, orientation);
            return Do(() =>
            {
                var port = Deembedding(selectorString, true);
                port.Tables.RemoveAll(t => string.Equals(t.Name, tableName, StringComparison.OrdinalIgnoreCase));
                port.Tables.Add(table);
                MarkUncommitted(string.Empty);
            });
        }

        public int ConfigureExternalAttenuationInterpolationNearest(string selectorString, string tableName) => SetInterpolation(selectorString, tableName, "Nearest", default);
        public int ConfigureExternalAttenuationInterpolationSpline(string selectorString, string tableName) => SetInterpolation(selectorString, tableName, "Spline", default);
        public int ConfigureExternalAttenuationInterpolationLinear(string selectorString, string tableName, RFmxInstrMXLinearInterpolationFormat format) =>
            SetInterpolation(selectorString, tableName, "Linear", format);

        public int SelectActiveExternalAttenuationTable(string selectorString, string tableName) => Do(() =>
        {
            Deembedding(selectorString, true).Active = RequireTable(selectorString, tableName).Name;
            MarkUncommitted(string.Empty);
        });

        public int GetExternalAttenuationTableNames(string selectorString, ref string[] tableNames) =>
            Out(out tableNames, () => Deembedding(selectorString, false)?.Tables.Select(t => t.Name).ToArray() ?? new string[0]);

        public int GetActiveTableName(string selectorString, out string activeTableName) => Out(out activeTableName, () => Deembedding(selectorString, false)?.Active ?? string.Empty);

        public int GetCalibrationPlaneNames(string selectorString, ref string[] calibrationPlaneNames) => Out(out calibrationPlaneNames, () => _calibrationPlanes.ToArray());

        public int GetCalibrationPlaneEnabled(string selectorString, out RFmxInstrMXCalibrationPlaneEnabled enabled) =>
            Out(out enabled, () => _disabledCalibrationPlanes.Contains(Specifier(selectorString, "calplane::") ?? string.Empty) ? RFmxInstrMXCalibrationPlaneEnabled.False : RFmxInstrMXCalibrationPlaneEnabled.True);

        public int EnableCalibrationPlane(string selectorString) => SetCalibrationPlaneEnabled(selectorString, true);
        public int DisableCalibrationPlane(string selectorString) => SetCalibrationPlaneEnabled(selectorString, false);

        public int ConfigureSParameterExternalAttenuationType(string selectorString, RFmxInstrMXSParameterType sParameterType)
        {
            if (!Enum.IsDefined(typeof(RFmxInstrMXSParameterType), sParameterType))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid S-parameter type {(int)sParameterType}.");
            }
            return Do(() => Deembedding(selectorString, true).SParameterType = sParameterType);
        }

        public int GetSParameterExternalAttenuationType(string selectorString, out RFmxInstrMXSParameterType sParameterType) =>
            Out(out sParameterType, () => Deembedding(selectorString, false)?.SParameterType ?? RFmxInstrMXSParameterType.Scalar);

        private int SetInterpolation(string selectorString, string tableName, string interpolation, RFmxInstrMXLinearInterpolationFormat format) => Do(() =>
        {
            var table = RequireTable(selectorString, tableName);
            (table.Interpolation, table.LinearInterpolationFormat) = (interpolation, format);
        });

        private int SetCalibrationPlaneEnabled(string selectorString, bool enabled) => Do(() =>
        {
            string plane = Specifier(selectorString, "calplane::") ?? string.Empty;
            AddCalibrationPlane(plane);
            if (enabled ? _disabledCalibrationPlanes.Remove(plane) : _disabledCalibrationPlanes.Add(plane))
            {
                MarkUncommitted(string.Empty);
            }
        });

        private PortDeembedding Deembedding(string selectorString, bool create)
        {
            var key = (Specifier(selectorString, "calplane::") ?? string.Empty, Specifier(selectorString, "port::") ?? string.Empty);
            if (!_deembedding.TryGetValue(key, out var port) && create)
            {
                AddCalibrationPlane(key.Item1);
                _deembedding[key] = port = new PortDeembedding();
            }
            return port;
        }

        private void AddCalibrationPlane(string plane)
        {
            if (!_calibrationPlanes.Contains(plane))
            {
                _calibrationPlanes.Add(plane);
            }
        }

        private RFmxInstrMXExternalAttenuationTable RequireTable(string selectorString, string tableName) =>
            Deembedding(selectorString, false)?.Tables.FirstOrDefault(t => string.Equals(t.Name, tableName, StringComparison.OrdinalIgnoreCase))
            ?? throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"No external attenuation table '{tableName}' for '{selectorString}'.");

        // ---- Helpers ----

        private void EnsureOpen()
        {
            if (IsDisposed)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidSession, "The session is closed or invalid.");
            }
        }

        private T Read<T>(Func<T> read)
        {
            EnsureOpen();
            lock (_sync)
            {
                return read();
            }
        }

        private int Do(Action action) => Read(() => { action(); return 0; });

        private int Out<T>(out T value, Func<T> read)
        {
            value = Read(read);
            return 0;
        }

        private string Option(string name) => _options.TryGetValue(name, out var value) ? value : null;

        /// <summary>Reads the "Key=Value" parts split by ',' and the "Key:Value" parts of RFmxSetup split by ';'.</summary>
        private static Dictionary<string, string> ParseOptions(string optionString)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var rawPart in optionString.Split(',', ';'))
            {
                var part = rawPart.Trim();
                part = part.StartsWith("RFmxSetup=", StringComparison.OrdinalIgnoreCase) ? part.Substring("RFmxSetup=".Length) : part;
                int separator = part.IndexOfAny(new[] { '=', ':' });
                if (separator > 0)
                {
                    options[part.Substring(0, separator).Trim()] = part.Substring(separator + 1).Trim();
                }
            }
            return options;
        }

        /// <summary>The name in the "prefix::name" part of a selector string, or null.</summary>
        private static string Specifier(string selectorString, string prefix)
        {
            var token = (selectorString ?? string.Empty).Split('/').FirstOrDefault(t => t.IndexOf(prefix, StringComparison.OrdinalIgnoreCase) >= 0);
            return token?.Substring(token.IndexOf(prefix, StringComparison.OrdinalIgnoreCase) + prefix.Length);
        }

        /// <summary>The default signal is named by no signal part or by "signal::default@&lt;id&gt;"; its values are kept under the selector without one.</summary>
        private static (string, int) Key(string selectorString, int attributeId) =>
            (string.Join("/", (selectorString ?? string.Empty).Split('/').Where(t => !t.StartsWith("signal::default@", StringComparison.OrdinalIgnoreCase))), attributeId);

        private static string SignalNameOf(string selectorString) => Specifier(selectorString, "list::") ?? Specifier(selectorString, "signal::");

        private static string Append(string first, string second) => string.IsNullOrEmpty(first) ? second : first + "/" + second;

        /// <summary>"Dev1" and "Dev1/0" (channel 0 of Dev1) name the same device.</summary>
        private static string DeviceOf(string resourceName) => (resourceName ?? string.Empty).Split('/')[0].ToUpperInvariant();

        private sealed class SignalConfiguration
        {
            public RFmxInstrMXPersonalities Personality;
            public string Name;
            public bool IsList;
            public RFmxInstrMXSignalConfigurationState State;
            public ulong TimeStamp;
            public readonly List<string> Results = new List<string>();
        }

        private sealed class Snapshot
        {
            public int Personality;
            public string SignalSelector = string.Empty;
            public string ResultName = string.Empty;
            public string Identifier = string.Empty;
            public string ResultSelector = string.Empty;
            public ulong TimeStamp;
            public RFmxInstrMXSignalConfigurationState State;
            public bool IsConfiguration;
            public bool AllTracesEnabled;
        }

        private sealed class PortDeembedding
        {
            public readonly List<RFmxInstrMXExternalAttenuationTable> Tables = new List<RFmxInstrMXExternalAttenuationTable>();
            public string Active = string.Empty;
            public RFmxInstrMXSParameterType SParameterType = RFmxInstrMXSParameterType.Scalar;
        }
    }
}
