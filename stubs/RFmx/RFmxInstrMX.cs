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
    /// One driver session on a resource. It keeps attribute values by (selector string, id),
    /// signal configurations per personality, snapshots, de-embedding tables and self-calibration
    /// records in memory. Every failure throws <see cref="RFmxInstrMXException"/> with the error code
    /// in its message; any call on a closed session fails with -379900.
    /// </summary>
    public sealed class RFmxInstrMX
    {
        public const string DriverVersion = "24.0.0";
        private const int FrequencyReferenceSourceId = 2;
        private const int SelfCalValidityCheckId = (int)RFmxInstrMXPropertyId.AdvAcqSelfCalValidityCheck;
        private const int SelfCalValidityCheckTimeIntervalId = (int)RFmxInstrMXPropertyId.AdvAcqSelfCalValidityCheckTimeInterval;
        private const int SelfCalValidityCheckWarningCode = 377906;

        private static readonly object _tableLock = new object();
        private static readonly List<RFmxInstrMX> _openSessions = new List<RFmxInstrMX>();
        private static readonly ConcurrentDictionary<string, ChannelBase> _grpcChannels = new ConcurrentDictionary<string, ChannelBase>();
        private static readonly ConcurrentDictionary<string, bool> _snapshotInterest = new ConcurrentDictionary<string, bool>();
        private static long _clock;

        private static readonly Type[] _valueTypes =
            { typeof(double), typeof(bool), typeof(int), typeof(long), typeof(string), typeof(float), typeof(double[]), typeof(float[]), typeof(int[]) };

        private readonly object _sync = new object();
        private readonly Dictionary<string, string> _options;
        private readonly Dictionary<(string Selector, int Id), object> _attributes = new Dictionary<(string, int), object>();
        private readonly List<SignalConfiguration> _signals = new List<SignalConfiguration>();
        private readonly List<Snapshot> _snapshots = new List<Snapshot>();
        private readonly Dictionary<(string Plane, string Port), PortDeembedding> _deembedding = new Dictionary<(string, string), PortDeembedding>();
        private readonly List<string> _calibrationPlanes = new List<string>();
        private readonly HashSet<string> _disabledCalibrationPlanes = new HashSet<string>();
        private int _referenceCount = 1;
        private RFmxInstrMXClientPrivilegeLevel _privilege;
        private bool _forceAllTracesEnabled;
        private int _warningCode;
        private string _warningMessage = string.Empty;
        private DateTime? _acquisitionStart;
        private bool _acquisitionAborted;
        private DateTime? _lastSelfCalibration;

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
        }

        public string GrpcChannelId { get; }
        public string ResourceName { get; }
        public string OptionString { get; }
        public bool IsDisposed { get; private set; }

        /// <summary>Models reported by GetInstrumentModel for resources whose option string names no model (registry-like setting).</summary>
        public static ConcurrentDictionary<string, string> DeviceModels { get; } = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The sessions open in this process.</summary>
        public static IReadOnlyList<RFmxInstrMX> OpenSessions
        {
            get { lock (_tableLock) { return _openSessions.ToArray(); } }
        }

        /// <summary>Ports and self-calibration paths the device reports; empty unless a host or test fills them.</summary>
        public List<string> AvailablePorts { get; } = new List<string>();
        public List<string> AvailablePaths { get; } = new List<string>();

        /// <summary>Seconds an acquisition takes after Initiate; 0 completes at once.</summary>
        public double AcquisitionTime { get; set; }

        /// <summary>IQ samples of the last acquisition, returned by FetchRawIQData.</summary>
        public ComplexSingle[] RawIQData { get; set; }
        public double RawIQSampleRate { get; set; } = 1e6;

        public bool IOTraceEnabled { get; private set; }
        public int SoftwareEdgeStartTriggerCount { get; private set; }
        public int SoftwareEdgeAdvanceTriggerCount { get; private set; }
        public int SelfCalibrationCount { get; private set; }
        public RFmxInstrMXSelfCalibrateSteps? LastSelfCalibrateStepsOmitted { get; private set; }
        /// <summary>The range of the last SelfCalibrateRange call; null after a full SelfCalibrate.</summary>
        public (double MinimumFrequency, double MaximumFrequency, double MinimumPowerLevel, double MaximumPowerLevel)? LastSelfCalibrateRange { get; private set; }

        #region Sessions

        public static RFmxInstrMX GetSession(string resourceName, string optionString) => GetSession(string.Empty, resourceName, optionString);

        /// <summary>Returns the open session for (channel id, resource) if there is one, else opens a new one. Each call needs its own Close.</summary>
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
                if (IsDisposed || --_referenceCount > 0)
                {
                    return;
                }

                IsDisposed = true;
                _openSessions.Remove(this);
            }
        }

        public static int GetOpenSessionsInformation(string resourceName, out string infoJson) => GetOpenSessionsInformation(string.Empty, resourceName, out infoJson);

        /// <summary>JSON: formatVersion, oldestCompatibleFormatVersion, and sessions[] with priority 0 for special (SFP) clients and 1 for others.</summary>
        public static int GetOpenSessionsInformation(string grpcChannelId, string resourceName, out string infoJson)
        {
            var sessions = new JArray();
            foreach (var session in OpenSessions.Where(s => s.GrpcChannelId == (grpcChannelId ?? string.Empty) && SameDevice(s.ResourceName, resourceName)))
            {
                sessions.Add(new JObject
                {
                    ["resourceName"] = session.ResourceName,
                    ["priority"] = session.Option("SpecialClient") == "1" ? 0 : 1,
                    ["privilege"] = session._privilege.ToString(),
                });
            }

            infoJson = new JObject { ["formatVersion"] = 2, ["oldestCompatibleFormatVersion"] = 1, ["sessions"] = sessions }.ToString(Formatting.None);
            return 0;
        }

        public static void RegisterGrpcChannel(string grpcChannelId, ChannelBase grpcChannel) => _grpcChannels[grpcChannelId] = grpcChannel;

        public static void UnregisterGrpcChannel(string grpcChannelId) => _grpcChannels.TryRemove(grpcChannelId, out _);

        public static ChannelBase GetGrpcChannel(string grpcChannelId) => _grpcChannels.TryGetValue(grpcChannelId, out var channel) ? channel : null;

        public static int RegisterSpecialClientSnapshotInterest(string resourceName) => RegisterSpecialClientSnapshotInterest(string.Empty, resourceName);

        public static int RegisterSpecialClientSnapshotInterest(string grpcChannelId, string resourceName)
        {
            _snapshotInterest[grpcChannelId + "|" + resourceName] = true;
            return 0;
        }

        public static int UnregisterSpecialClientSnapshotInterest(string resourceName) => UnregisterSpecialClientSnapshotInterest(string.Empty, resourceName);

        public static int UnregisterSpecialClientSnapshotInterest(string grpcChannelId, string resourceName)
        {
            _snapshotInterest.TryRemove(grpcChannelId + "|" + resourceName, out _);
            return 0;
        }

        public static string BuildLOString(string selectorString, int loIndex) => Append(selectorString, "lo::" + loIndex.ToString(CultureInfo.InvariantCulture));

        public int GetInstrumentModel(string selectorString, out string instrumentModel)
        {
            EnsureOpen();
            instrumentModel = Option("Model") ?? (DeviceModels.TryGetValue(ResourceName.Split('/')[0], out var model) ? model : string.Empty);
            return 0;
        }

        public int GetRFmxVersion(out string version)
        {
            EnsureOpen();
            version = DriverVersion;
            return 0;
        }

        public int RequestPrivilege(RFmxInstrMXClientPrivilegeLevel privilegeLevel)
        {
            EnsureOpen();
            _privilege = privilegeLevel;
            return 0;
        }

        public int GetPrivilegeLevel(out bool sessionValid, out RFmxInstrMXClientPrivilegeLevel privilegeLevel)
        {
            EnsureOpen();
            sessionValid = true;
            privilegeLevel = _privilege;
            return 0;
        }

        public int SetIOTraceStatus(bool enabled)
        {
            EnsureOpen();
            IOTraceEnabled = enabled;
            return 0;
        }

        public int GetWarning(out int warningCode, out string warningMessage)
        {
            EnsureOpen();
            lock (_sync)
            {
                warningCode = _warningCode;
                warningMessage = _warningMessage;
                _warningCode = 0;
                _warningMessage = string.Empty;
            }
            return 0;
        }

        /// <summary>Posts a warning that the next GetWarning returns and clears (used by personalities).</summary>
        public void SetWarning(int warningCode, string warningMessage)
        {
            lock (_sync)
            {
                _warningCode = warningCode;
                _warningMessage = warningMessage ?? string.Empty;
            }
        }

        /// <summary>Clears attributes, signal configurations, snapshots, de-embedding tables and warnings.</summary>
        public int ResetEntireSession()
        {
            EnsureOpen();
            lock (_sync)
            {
                _attributes.Clear();
                _signals.Clear();
                _snapshots.Clear();
                _deembedding.Clear();
                _calibrationPlanes.Clear();
                _disabledCalibrationPlanes.Clear();
                _forceAllTracesEnabled = false;
                _warningCode = 0;
                _warningMessage = string.Empty;
                _acquisitionStart = null;
            }
            return 0;
        }

        /// <summary>Returns the instrument attributes (selectors without a signal, list or result) to their defaults.</summary>
        public int ResetToDefault()
        {
            EnsureOpen();
            lock (_sync)
            {
                foreach (var key in _attributes.Keys.Where(k => SignalNameOf(k.Selector) == null && Specifier(k.Selector, "result::") == null).ToList())
                {
                    _attributes.Remove(key);
                }
                MarkUncommitted(string.Empty);
            }
            return 0;
        }

        #endregion

        #region Attributes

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

        // The desired value is the value last set; this device applies it unchanged.
        public int GetAttributeDesiredDouble(string selectorString, int attributeId, out double value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredBool(string selectorString, int attributeId, out bool value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredInt(string selectorString, int attributeId, out int value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredLong(string selectorString, int attributeId, out long value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredString(string selectorString, int attributeId, out string value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredFloat(string selectorString, int attributeId, out float value) => Get(selectorString, attributeId, out value);
        public int GetAttributeDesiredDoubleArray(string selectorString, int attributeId, ref double[] value) => GetArray(selectorString, attributeId, out value);
        public int GetAttributeDesiredFloatArray(string selectorString, int attributeId, ref float[] value) => GetArray(selectorString, attributeId, out value);
        public int GetAttributeDesiredIntArray(string selectorString, int attributeId, ref int[] value) => GetArray(selectorString, attributeId, out value);

        public int GetAttributeAuthor(string selectorString, int attributeId, out RFmxInstrMXAttributeAuthor author)
        {
            EnsureOpen();
            lock (_sync)
            {
                author = _attributes.ContainsKey((selectorString ?? string.Empty, attributeId)) ? RFmxInstrMXAttributeAuthor.Signal : RFmxInstrMXAttributeAuthor.Default;
            }
            return 0;
        }

        public int ResetAttribute(string selectorString, RFmxInstrMXPropertyId attributeId)
        {
            EnsureOpen();
            lock (_sync)
            {
                _attributes.Remove((selectorString ?? string.Empty, (int)attributeId));
                MarkUncommitted(selectorString);
            }
            return 0;
        }

        public int GetFrequencyReferenceSource(string selectorString, out string source) => Get(selectorString, FrequencyReferenceSourceId, out source);

        public int SetFrequencyReferenceSource(string selectorString, string source) => SetAttributeString(selectorString, FrequencyReferenceSourceId, source);

        public int GetForceAllTracesEnabled(string selectorString, out bool enabled)
        {
            EnsureOpen();
            enabled = _forceAllTracesEnabled;
            return 0;
        }

        public int SetForceAllTracesEnabled(string selectorString, bool enabled)
        {
            EnsureOpen();
            _forceAllTracesEnabled = enabled;
            return 0;
        }

        private int Set(string selectorString, int attributeId, object value)
        {
            EnsureOpen();
            lock (_sync)
            {
                _attributes[(selectorString ?? string.Empty, attributeId)] = value;
                MarkUncommitted(selectorString);
            }
            return 0;
        }

        /// <summary>An unset attribute reads as the type default ("" for strings).</summary>
        private int Get<T>(string selectorString, int attributeId, out T value)
        {
            EnsureOpen();
            object stored;
            lock (_sync)
            {
                _attributes.TryGetValue((selectorString ?? string.Empty, attributeId), out stored);
            }

            if (stored == null)
            {
                value = typeof(T) == typeof(string) ? (T)(object)string.Empty : default;
                return 0;
            }

            try
            {
                value = stored is T typed ? typed : (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Attribute {attributeId} holds a {stored.GetType().Name}, not a {typeof(T).Name}.");
            }
            return 0;
        }

        private int GetArray<T>(string selectorString, int attributeId, out T[] value)
        {
            EnsureOpen();
            object stored;
            lock (_sync)
            {
                _attributes.TryGetValue((selectorString ?? string.Empty, attributeId), out stored);
            }

            switch (stored)
            {
                case null:
                    value = new T[0];
                    break;
                case T[] typed:
                    value = (T[])typed.Clone();
                    break;
                case Array array:
                    value = array.Cast<object>().Select(x => (T)Convert.ChangeType(x, typeof(T), CultureInfo.InvariantCulture)).ToArray();
                    break;
                default:
                    throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Attribute {attributeId} is not an array.");
            }
            return 0;
        }

        #endregion

        #region Signal configurations, acquisition and snapshots

        /// <summary>Creates a signal (or list) configuration for a personality; an empty name means the personality's default signal "default@&lt;id&gt;".</summary>
        public void CreateSignalConfiguration(RFmxInstrMXPersonalities personality, string signalName, bool isList = false)
        {
            EnsureOpen();
            lock (_sync)
            {
                string selector = string.IsNullOrEmpty(signalName) ? string.Empty : (isList ? "list::" : "signal::") + signalName;
                if (FindSignal(personality, selector) == null)
                {
                    AddSignal(personality, string.IsNullOrEmpty(signalName) ? DefaultSignalName(personality) : signalName, isList);
                }
            }
        }

        /// <summary>Renames a signal configuration and moves the attributes set on it.</summary>
        public void RenameSignalConfiguration(RFmxInstrMXPersonalities personality, string oldSignalName, string newSignalName)
        {
            EnsureOpen();
            lock (_sync)
            {
                var signal = RequireSignal(personality, "signal::" + oldSignalName, false);
                if (FindSignal(personality, "signal::" + newSignalName) != null)
                {
                    throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Signal configuration '{newSignalName}' already exists.");
                }

                foreach (var pair in _attributes.Where(p => SignalNameOf(p.Key.Selector) == oldSignalName).ToList())
                {
                    _attributes.Remove(pair.Key);
                    _attributes[(ReplaceFirst(pair.Key.Selector, "signal::" + oldSignalName, "signal::" + newSignalName), pair.Key.Id)] = pair.Value;
                }
                signal.Name = newSignalName;
                signal.State = RFmxInstrMXSignalConfigurationState.Uncommitted;
            }
        }

        /// <summary>Commits a signal; returns the warning code it raised (377906 when the self-calibration validity check fails), else 0.</summary>
        public int Commit(RFmxInstrMXPersonalities personality, string selectorString)
        {
            EnsureOpen();
            lock (_sync)
            {
                var signal = RequireSignal(personality, selectorString, true);
                signal.State = RFmxInstrMXSignalConfigurationState.Committed;
                signal.TimeStamp = NextTime();
                if (HasSnapshotInterest())
                {
                    TakeSnapshot(signal, string.Empty, true);
                }

                Get(string.Empty, SelfCalValidityCheckId, out int validityCheck);
                Get(string.Empty, SelfCalValidityCheckTimeIntervalId, out double interval);
                if (validityCheck != 0 && (_lastSelfCalibration == null || (DateTime.UtcNow - _lastSelfCalibration.Value).TotalSeconds > interval))
                {
                    SetWarning(SelfCalValidityCheckWarningCode, "The last self-calibration is older than the validity check time interval.");
                    return SelfCalValidityCheckWarningCode;
                }
            }
            return 0;
        }

        /// <summary>Initiates a measurement on a signal: the acquisition runs for AcquisitionTime seconds, and a snapshot is kept while a special client has snapshot interest.</summary>
        public void Initiate(RFmxInstrMXPersonalities personality, string selectorString, string resultName)
        {
            EnsureOpen();
            lock (_sync)
            {
                var signal = RequireSignal(personality, selectorString, true);
                signal.State = RFmxInstrMXSignalConfigurationState.Initiated;
                signal.TimeStamp = NextTime();
                _acquisitionStart = DateTime.UtcNow;
                _acquisitionAborted = false;
                if (HasSnapshotInterest())
                {
                    TakeSnapshot(signal, string.IsNullOrEmpty(resultName) ? "**Result" : resultName, false);
                }
            }
        }

        /// <summary>Stops a running acquisition; the next wait fails with -380432.</summary>
        public void AbortMeasurements(RFmxInstrMXPersonalities personality, string selectorString)
        {
            EnsureOpen();
            lock (_sync)
            {
                var signal = RequireSignal(personality, selectorString, true);
                if (signal.State == RFmxInstrMXSignalConfigurationState.Initiated)
                {
                    signal.State = RFmxInstrMXSignalConfigurationState.Committed;
                }
                if (_acquisitionStart != null && (DateTime.UtcNow - _acquisitionStart.Value).TotalSeconds < AcquisitionTime)
                {
                    _acquisitionAborted = true;
                }
                _acquisitionStart = null;
            }
        }

        /// <summary>Waits for the running acquisition; timeout in seconds, -1 waits without limit. Throws -380401 on timeout.</summary>
        public int WaitForAcquisitionComplete(double timeout)
        {
            EnsureOpen();
            double remaining;
            lock (_sync)
            {
                if (_acquisitionAborted)
                {
                    _acquisitionAborted = false;
                    throw new RFmxInstrMXException(RFmxInstrMXException.MeasurementAborted, "The measurement was aborted.");
                }
                remaining = _acquisitionStart == null ? 0 : AcquisitionTime - (DateTime.UtcNow - _acquisitionStart.Value).TotalSeconds;
            }

            if (remaining <= 0)
            {
                return 0;
            }
            if (timeout >= 0 && timeout < remaining)
            {
                Thread.Sleep(TimeSpan.FromSeconds(timeout));
                throw new RFmxInstrMXException(RFmxInstrMXException.Timeout, "The acquisition did not complete within the timeout.");
            }
            Thread.Sleep(TimeSpan.FromSeconds(remaining));
            return 0;
        }

        public int GetSignalConfigurationNames(string selectorString, RFmxInstrMXPersonalities personality, ref string[] signalNames, ref RFmxInstrMXPersonalities[] personalities)
        {
            return GetConfigurationNames(personality, false, out signalNames, out personalities);
        }

        public int GetListNames(string selectorString, RFmxInstrMXPersonalities personality, ref string[] listNames, ref RFmxInstrMXPersonalities[] personalities)
        {
            return GetConfigurationNames(personality, true, out listNames, out personalities);
        }

        /// <summary>selectorString is "signal::name", "list::name", or "" for the personality's default signal.</summary>
        public int GetSignalConfigurationState(string selectorString, RFmxInstrMXPersonalities personality, out RFmxInstrMXSignalConfigurationState state, out ulong timeStamp)
        {
            EnsureOpen();
            lock (_sync)
            {
                var signal = RequireSignal(personality, selectorString, false);
                state = signal.State;
                timeStamp = signal.TimeStamp;
            }
            return 0;
        }

        /// <summary>Initiated snapshots, oldest first, as parallel arrays and comma-separated name lists.</summary>
        public int GetInitiaitedSnapshotStrings(ref int[] personalities, out string signalNames, out string resultNames, out string clonedResultNames, ref ulong[] timeStamps)
        {
            EnsureOpen();
            lock (_sync)
            {
                var initiated = _snapshots.Where(s => !s.IsConfiguration).ToList();
                personalities = initiated.Select(s => (int)s.Signal.Personality).ToArray();
                signalNames = string.Join(",", initiated.Select(s => s.SignalSelector));
                resultNames = string.Join(",", initiated.Select(s => s.ResultName));
                clonedResultNames = string.Join(",", initiated.Select(s => s.Identifier));
                timeStamps = initiated.Select(s => s.TimeStamp).ToArray();
            }
            return 0;
        }

        /// <summary>The newest snapshot taken at a commit; all empty/0 when there is none.</summary>
        public int GetLatestConfigurationSnapshot(out int personality, out string signalName, out string snapshotIdentifier, out int signalState, out ulong timeStamp)
        {
            EnsureOpen();
            lock (_sync)
            {
                var latest = _snapshots.LastOrDefault(s => s.IsConfiguration);
                personality = latest == null ? 0 : (int)latest.Signal.Personality;
                signalName = latest?.SignalSelector ?? string.Empty;
                snapshotIdentifier = latest?.Identifier ?? string.Empty;
                signalState = latest == null ? 0 : (int)latest.State;
                timeStamp = latest?.TimeStamp ?? 0;
            }
            return 0;
        }

        /// <summary>selectorString is "signal::name/result::snapshotId"; an unknown snapshot reads as Invalid.</summary>
        public int GetSnapshotState(RFmxInstrMXPersonalities personality, string selectorString, out RFmxInstrMXSignalConfigurationState state)
        {
            EnsureOpen();
            lock (_sync)
            {
                state = FindSnapshot((int)personality, selectorString)?.State ?? RFmxInstrMXSignalConfigurationState.Invalid;
            }
            return 0;
        }

        public int DeleteSnapshot(int personality, string selectorString)
        {
            EnsureOpen();
            lock (_sync)
            {
                var snapshot = FindSnapshot(personality, selectorString);
                if (snapshot != null)
                {
                    _snapshots.Remove(snapshot);
                    foreach (var key in _attributes.Keys.Where(k => k.Selector == snapshot.ResultSelector).ToList())
                    {
                        _attributes.Remove(key);
                    }
                }
            }
            return 0;
        }

        /// <summary>Whether all traces were forced on when the snapshot was taken.</summary>
        public int GetTracesInfoForMonitorSnapshot(string selectorString, out bool allTracesEnabled)
        {
            EnsureOpen();
            lock (_sync)
            {
                allTracesEnabled = _snapshots.FirstOrDefault(s => s.ResultSelector == selectorString)?.AllTracesEnabled ?? false;
            }
            return 0;
        }

        public int SendSoftwareEdgeStartTrigger()
        {
            EnsureOpen();
            SoftwareEdgeStartTriggerCount++;
            return 0;
        }

        public int SendSoftwareEdgeAdvanceTrigger()
        {
            EnsureOpen();
            SoftwareEdgeAdvanceTriggerCount++;
            return 0;
        }

        /// <summary>Returns samples [offset, offset+count) of RawIQData (count -1: to the end) after waiting for the acquisition.</summary>
        public int FetchRawIQData(string selectorString, double timeout, long offset, long count, ref ComplexWaveform<ComplexSingle> waveform)
        {
            WaitForAcquisitionComplete(timeout);
            var data = RawIQData;
            if (data == null)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.UnavailableTrace, "No IQ data has been acquired.");
            }
            if (offset < 0 || offset > data.Length || !(RawIQSampleRate > 0))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid IQ fetch: offset {offset} of {data.Length} samples at {RawIQSampleRate} S/s.");
            }

            long available = data.Length - offset;
            var samples = new ComplexSingle[count < 0 ? available : Math.Min(count, available)];
            Array.Copy(data, offset, samples, 0, samples.Length);
            double interval = 1 / RawIQSampleRate;
            waveform = new ComplexWaveform<ComplexSingle>(samples, new PrecisionWaveformTiming(new PrecisionTimeSpan(interval), (_acquisitionStart ?? DateTime.UtcNow).ToLocalTime(), new PrecisionTimeSpan(offset * interval)));
            return 0;
        }

        private int GetConfigurationNames(RFmxInstrMXPersonalities personality, bool lists, out string[] names, out RFmxInstrMXPersonalities[] personalities)
        {
            EnsureOpen();
            lock (_sync)
            {
                var matches = _signals.Where(s => s.IsList == lists && (personality == RFmxInstrMXPersonalities.All || s.Personality == personality)).ToList();
                names = matches.Select(s => s.Name).ToArray();
                personalities = matches.Select(s => s.Personality).ToArray();
            }
            return 0;
        }

        private SignalConfiguration FindSignal(RFmxInstrMXPersonalities personality, string selectorString)
        {
            string list = Specifier(selectorString, "list::");
            string name = list ?? Specifier(selectorString, "signal::");
            if (string.IsNullOrEmpty(name))
            {
                name = DefaultSignalName(personality);
                list = null;
            }
            return _signals.FirstOrDefault(s => s.Personality == personality && s.IsList == (list != null) && s.Name == name);
        }

        private SignalConfiguration RequireSignal(RFmxInstrMXPersonalities personality, string selectorString, bool createDefault)
        {
            if ((int)personality <= 0)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid personality {(int)personality}.");
            }

            var signal = FindSignal(personality, selectorString);
            if (signal == null && createDefault && SignalNameOf(selectorString) == null)
            {
                signal = AddSignal(personality, DefaultSignalName(personality), false);
            }
            return signal ?? throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"No signal configuration '{selectorString}' for personality {(int)personality}.");
        }

        private SignalConfiguration AddSignal(RFmxInstrMXPersonalities personality, string name, bool isList)
        {
            var signal = new SignalConfiguration { Personality = personality, Name = name, IsList = isList, TimeStamp = NextTime() };
            _signals.Add(signal);
            return signal;
        }

        /// <summary>A write to a signal uncommits that signal; a write to an instrument attribute uncommits every signal.</summary>
        private void MarkUncommitted(string selectorString)
        {
            if (Specifier(selectorString, "result::") != null)
            {
                return;
            }

            string name = SignalNameOf(selectorString);
            foreach (var signal in _signals.Where(s => name == null || s.Name == name))
            {
                signal.State = RFmxInstrMXSignalConfigurationState.Uncommitted;
            }
        }

        /// <summary>Copies the instrument attributes and the signal's attributes under "&lt;signal&gt;/result::&lt;id&gt;".</summary>
        private void TakeSnapshot(SignalConfiguration signal, string resultName, bool isConfiguration)
        {
            var snapshot = new Snapshot
            {
                Signal = signal,
                SignalSelector = (signal.IsList ? "list::" : "signal::") + signal.Name,
                ResultName = resultName,
                TimeStamp = signal.TimeStamp,
                State = signal.State,
                IsConfiguration = isConfiguration,
                AllTracesEnabled = _forceAllTracesEnabled,
            };
            snapshot.Identifier = "snapshot" + snapshot.TimeStamp.ToString(CultureInfo.InvariantCulture);
            snapshot.ResultSelector = snapshot.SignalSelector + "/result::" + snapshot.Identifier;
            foreach (var source in new[] { string.Empty, snapshot.SignalSelector })
            {
                foreach (var pair in _attributes.Where(p => p.Key.Selector == source).ToList())
                {
                    _attributes[(snapshot.ResultSelector, pair.Key.Id)] = pair.Value;
                }
            }
            _snapshots.Add(snapshot);
        }

        private Snapshot FindSnapshot(int personality, string selectorString)
        {
            string identifier = Specifier(selectorString, "result::");
            string name = Specifier(selectorString, "list::") ?? Specifier(selectorString, "signal::");
            return _snapshots.FirstOrDefault(s => (int)s.Signal.Personality == personality && s.Identifier == identifier && SignalNameOf(s.SignalSelector) == name);
        }

        private bool HasSnapshotInterest() => _snapshotInterest.ContainsKey(GrpcChannelId + "|" + ResourceName.Split('/')[0]);

        private static string DefaultSignalName(RFmxInstrMXPersonalities personality) => "default@" + ((int)personality).ToString(CultureInfo.InvariantCulture);

        private static ulong NextTime() => (ulong)Interlocked.Increment(ref _clock);

        #endregion

        #region Configuration files

        public int SaveAllConfigurations(string filePath) => WriteFile(filePath, ToJson(null));

        /// <summary>Loads a file written by SaveAllConfigurations; replaceExisting clears signals and attributes first.</summary>
        public int LoadAllConfigurations(string filePath, bool replaceExisting) => LoadJson(ReadFile(filePath), replaceExisting);

        public int SaveAllForRevert(string filePath) => SaveAllConfigurations(filePath);

        public int LoadAllForRevert(string filePath) => LoadAllConfigurations(filePath, true);

        /// <summary>JSON of the instrument attributes and of the named signals (generatedBy.version holds the driver version).</summary>
        public int SaveConfigurationsToJson(string[] signalNames, out string json)
        {
            json = ToJson(signalNames ?? new string[0]);
            return 0;
        }

        /// <summary>Adds the signals and attribute values of a SaveConfigurationsToJson string to this session.</summary>
        public int LoadConfigurationsFromJson(string json) => LoadJson(json, false);

        private string ToJson(string[] signalNames)
        {
            EnsureOpen();
            lock (_sync)
            {
                bool Included(string name) => signalNames == null || name == null || signalNames.Contains(name);
                var attributes = new JArray();
                foreach (var pair in _attributes.Where(p => Specifier(p.Key.Selector, "result::") == null && Included(SignalNameOf(p.Key.Selector))))
                {
                    attributes.Add(new JObject { ["selector"] = pair.Key.Selector, ["id"] = pair.Key.Id, ["type"] = pair.Value.GetType().Name, ["value"] = JToken.FromObject(pair.Value) });
                }

                var signals = new JArray(_signals.Where(s => Included(s.Name))
                    .Select(s => new JObject { ["personality"] = (int)s.Personality, ["name"] = s.Name, ["isList"] = s.IsList }));
                return new JObject
                {
                    ["generatedBy"] = new JObject { ["name"] = nameof(RFmxInstrMX), ["version"] = DriverVersion },
                    ["signals"] = signals,
                    ["attributes"] = attributes,
                }.ToString(Formatting.Indented);
            }
        }

        private int LoadJson(string json, bool replaceExisting)
        {
            EnsureOpen();
            try
            {
                var root = JObject.Parse(json ?? string.Empty);
                var signals = (root["signals"] as JArray ?? new JArray()).Select(s => ((RFmxInstrMXPersonalities)(int)s["personality"], (string)s["name"], (bool)s["isList"])).ToList();
                var values = new List<((string, int), object)>();
                foreach (var item in root["attributes"] as JArray ?? new JArray())
                {
                    var type = _valueTypes.First(t => t.Name == (string)item["type"]);
                    values.Add((((string)item["selector"] ?? string.Empty, (int)item["id"]), item["value"].ToObject(type)));
                }

                lock (_sync)
                {
                    if (replaceExisting)
                    {
                        _attributes.Clear();
                        _signals.Clear();
                    }
                    foreach (var (personality, name, isList) in signals.Where(s => FindSignal(s.Item1, (s.Item3 ? "list::" : "signal::") + s.Item2) == null))
                    {
                        AddSignal(personality, name, isList);
                    }
                    foreach (var (key, value) in values)
                    {
                        _attributes[key] = value;
                    }
                    MarkUncommitted(string.Empty);
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is ArgumentException || e is NullReferenceException || e is FormatException)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"The configuration is not valid: {e.Message}");
            }
            return 0;
        }

        private static string ReadFile(string filePath)
        {
            try
            {
                return File.ReadAllText(filePath);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Cannot read '{filePath}': {e.Message}");
            }
        }

        private static int WriteFile(string filePath, string text)
        {
            try
            {
                File.WriteAllText(filePath, text);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Cannot write '{filePath}': {e.Message}");
            }
            return 0;
        }

        #endregion

        #region Calibration, ports, units

        public int SelfCalibrate(string selectorString, RFmxInstrMXSelfCalibrateSteps stepsToOmit)
        {
            EnsureOpen();
            RecordSelfCalibration(stepsToOmit, null);
            return 0;
        }

        public int SelfCalibrateRange(string selectorString, RFmxInstrMXSelfCalibrateSteps stepsToOmit, double minimumFrequency, double maximumFrequency, double minimumReferenceLevel, double maximumReferenceLevel)
        {
            EnsureOpen();
            if (!(minimumFrequency >= 0 && minimumFrequency <= maximumFrequency))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidFrequencyRange, $"Invalid frequency range {minimumFrequency} Hz to {maximumFrequency} Hz.");
            }
            if (!(minimumReferenceLevel <= maximumReferenceLevel))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid reference level range {minimumReferenceLevel} to {maximumReferenceLevel}.");
            }

            RecordSelfCalibration(stepsToOmit, (minimumFrequency, maximumFrequency, minimumReferenceLevel, maximumReferenceLevel));
            return 0;
        }

        public int GetAvailablePorts(string selectorString, ref string[] availablePorts)
        {
            EnsureOpen();
            availablePorts = AvailablePorts.ToArray();
            return 0;
        }

        public int GetAvailablePaths(string selectorString, ref string[] availablePaths)
        {
            EnsureOpen();
            availablePaths = AvailablePaths.ToArray();
            return 0;
        }

        /// <summary>Converts between power units through watts, with P = V²/referenceImpedance.</summary>
        public int ConvertForPowerUnitsUtility(double valueIn, RFmxInstrMXPowerUnits unitsIn, RFmxInstrMXPowerUnits unitsOut, RFmxInstrMXTerminalConfiguration terminalConfiguration, double referenceImpedance, out double valueOut)
        {
            EnsureOpen();
            valueOut = PowerUnitConverter.Convert(valueIn, unitsIn, unitsOut, referenceImpedance);
            return 0;
        }

        private void RecordSelfCalibration(RFmxInstrMXSelfCalibrateSteps stepsToOmit, (double, double, double, double)? range)
        {
            lock (_sync)
            {
                LastSelfCalibrateStepsOmitted = stepsToOmit;
                LastSelfCalibrateRange = range;
                SelfCalibrationCount++;
                _lastSelfCalibration = DateTime.UtcNow;
            }
        }

        #endregion

        #region De-embedding

        /// <summary>Reads a .s2p file into a table of the calibration plane and port named by the selector ("calplane::A/port::B").</summary>
        public int LoadSParameterExternalAttenuationTableFromS2pFile(string selectorString, string tableName, string s2pFilePath, RFmxInstrMXSParameterOrientation orientation)
        {
            EnsureOpen();
            var table = RFmxInstrMXExternalAttenuationTable.FromS2pFile(tableName, s2pFilePath, orientation);
            lock (_sync)
            {
                var port = Deembedding(selectorString);
                port.Tables.RemoveAll(t => string.Equals(t.Name, tableName, StringComparison.OrdinalIgnoreCase));
                port.Tables.Add(table);
                MarkUncommitted(string.Empty);
            }
            return 0;
        }

        public int ConfigureExternalAttenuationInterpolationNearest(string selectorString, string tableName) => SetInterpolation(selectorString, tableName, "Nearest", default);

        public int ConfigureExternalAttenuationInterpolationSpline(string selectorString, string tableName) => SetInterpolation(selectorString, tableName, "Spline", default);

        public int ConfigureExternalAttenuationInterpolationLinear(string selectorString, string tableName, RFmxInstrMXLinearInterpolationFormat format) => SetInterpolation(selectorString, tableName, "Linear", format);

        public int SelectActiveExternalAttenuationTable(string selectorString, string tableName)
        {
            EnsureOpen();
            lock (_sync)
            {
                Deembedding(selectorString).Active = RequireTable(selectorString, tableName).Name;
                MarkUncommitted(string.Empty);
            }
            return 0;
        }

        public int GetExternalAttenuationTableNames(string selectorString, ref string[] tableNames)
        {
            EnsureOpen();
            lock (_sync)
            {
                tableNames = _deembedding.TryGetValue(DeembeddingKey(selectorString), out var port) ? port.Tables.Select(t => t.Name).ToArray() : new string[0];
            }
            return 0;
        }

        public int GetActiveTableName(string selectorString, out string activeTableName)
        {
            EnsureOpen();
            lock (_sync)
            {
                activeTableName = _deembedding.TryGetValue(DeembeddingKey(selectorString), out var port) ? port.Active : string.Empty;
            }
            return 0;
        }

        /// <summary>Read access to a loaded table, for hosts and tests.</summary>
        public RFmxInstrMXExternalAttenuationTable GetExternalAttenuationTable(string selectorString, string tableName)
        {
            EnsureOpen();
            lock (_sync)
            {
                return RequireTable(selectorString, tableName);
            }
        }

        public int GetCalibrationPlaneNames(string selectorString, ref string[] calibrationPlaneNames)
        {
            EnsureOpen();
            lock (_sync)
            {
                calibrationPlaneNames = _calibrationPlanes.ToArray();
            }
            return 0;
        }

        /// <summary>Calibration planes are enabled unless disabled.</summary>
        public int GetCalibrationPlaneEnabled(string selectorString, out RFmxInstrMXCalibrationPlaneEnabled enabled)
        {
            EnsureOpen();
            lock (_sync)
            {
                enabled = _disabledCalibrationPlanes.Contains(DeembeddingKey(selectorString).Plane) ? RFmxInstrMXCalibrationPlaneEnabled.False : RFmxInstrMXCalibrationPlaneEnabled.True;
            }
            return 0;
        }

        public int EnableCalibrationPlane(string selectorString) => SetCalibrationPlaneEnabled(selectorString, true);

        public int DisableCalibrationPlane(string selectorString) => SetCalibrationPlaneEnabled(selectorString, false);

        public int ConfigureSParameterExternalAttenuationType(string selectorString, RFmxInstrMXSParameterType sParameterType)
        {
            EnsureOpen();
            if (!Enum.IsDefined(typeof(RFmxInstrMXSParameterType), sParameterType))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Invalid S-parameter type {(int)sParameterType}.");
            }
            lock (_sync)
            {
                Deembedding(selectorString).SParameterType = sParameterType;
            }
            return 0;
        }

        public int GetSParameterExternalAttenuationType(string selectorString, out RFmxInstrMXSParameterType sParameterType)
        {
            EnsureOpen();
            lock (_sync)
            {
                sParameterType = _deembedding.TryGetValue(DeembeddingKey(selectorString), out var port) ? port.SParameterType : RFmxInstrMXSParameterType.Scalar;
            }
            return 0;
        }

        private int SetInterpolation(string selectorString, string tableName, string interpolation, RFmxInstrMXLinearInterpolationFormat format)
        {
            EnsureOpen();
            lock (_sync)
            {
                var table = RequireTable(selectorString, tableName);
                table.Interpolation = interpolation;
                table.LinearInterpolationFormat = format;
            }
            return 0;
        }

        private int SetCalibrationPlaneEnabled(string selectorString, bool enabled)
        {
            EnsureOpen();
            lock (_sync)
            {
                string plane = DeembeddingKey(selectorString).Plane;
                if (!_calibrationPlanes.Contains(plane))
                {
                    _calibrationPlanes.Add(plane);
                }
                if (enabled)
                {
                    _disabledCalibrationPlanes.Remove(plane);
                }
                else
                {
                    _disabledCalibrationPlanes.Add(plane);
                }
                MarkUncommitted(string.Empty);
            }
            return 0;
        }

        private PortDeembedding Deembedding(string selectorString)
        {
            var key = DeembeddingKey(selectorString);
            if (!_calibrationPlanes.Contains(key.Plane))
            {
                _calibrationPlanes.Add(key.Plane);
            }
            if (!_deembedding.TryGetValue(key, out var port))
            {
                _deembedding[key] = port = new PortDeembedding();
            }
            return port;
        }

        private RFmxInstrMXExternalAttenuationTable RequireTable(string selectorString, string tableName)
        {
            var table = _deembedding.TryGetValue(DeembeddingKey(selectorString), out var port)
                ? port.Tables.FirstOrDefault(t => string.Equals(t.Name, tableName, StringComparison.OrdinalIgnoreCase))
                : null;
            return table ?? throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"No external attenuation table '{tableName}' for '{selectorString}'.");
        }

        private static (string Plane, string Port) DeembeddingKey(string selectorString)
        {
            return (Specifier(selectorString, "calplane::") ?? string.Empty, Specifier(selectorString, "port::") ?? string.Empty);
        }

        #endregion

        #region Helpers

        private void EnsureOpen()
        {
            if (IsDisposed)
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidSession, "The session is closed or invalid.");
            }
        }

        private string Option(string name) => _options.TryGetValue(name, out var value) ? value : null;

        /// <summary>Reads "Key=Value" parts split by ',' and the "Key:Value" parts of RFmxSetup split by ';'.</summary>
        private static Dictionary<string, string> ParseOptions(string optionString)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var rawPart in optionString.Split(',', ';'))
            {
                var part = rawPart.Trim();
                if (part.StartsWith("RFmxSetup=", StringComparison.OrdinalIgnoreCase))
                {
                    part = part.Substring("RFmxSetup=".Length);
                }
                int separator = part.IndexOfAny(new[] { '=', ':' });
                if (separator > 0)
                {
                    options[part.Substring(0, separator).Trim()] = part.Substring(separator + 1).Trim();
                }
            }
            return options;
        }

        /// <summary>The value of the "prefix::value" part of a '/'-separated selector string, or null.</summary>
        private static string Specifier(string selectorString, string prefix)
        {
            foreach (var token in (selectorString ?? string.Empty).Split('/'))
            {
                int index = token.IndexOf(prefix, StringComparison.OrdinalIgnoreCase);
                if (index >= 0)
                {
                    return token.Substring(index + prefix.Length);
                }
            }
            return null;
        }

        private static string SignalNameOf(string selectorString) => Specifier(selectorString, "list::") ?? Specifier(selectorString, "signal::");

        private static string Append(string first, string second) => string.IsNullOrEmpty(first) ? second : first + "/" + second;

        private static string ReplaceFirst(string text, string oldValue, string newValue)
        {
            int index = text.IndexOf(oldValue, StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(0, index) + newValue + text.Substring(index + oldValue.Length);
        }

        /// <summary>"Dev1" and "Dev1/0" (a channel of Dev1) name the same device.</summary>
        private static bool SameDevice(string first, string second) =>
            string.Equals(first.Split('/')[0], (second ?? string.Empty).Split('/')[0], StringComparison.OrdinalIgnoreCase);

        private sealed class SignalConfiguration
        {
            public RFmxInstrMXPersonalities Personality;
            public string Name;
            public bool IsList;
            public RFmxInstrMXSignalConfigurationState State;
            public ulong TimeStamp;
        }

        private sealed class Snapshot
        {
            public SignalConfiguration Signal;
            public string SignalSelector;
            public string ResultName;
            public string Identifier;
            public string ResultSelector;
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

        #endregion
    }
}
