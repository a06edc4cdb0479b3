using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Parses one session object from the JSON. A missing "priority" key defaults to the SFP
    /// priority of 0.
    /// </summary>
    internal sealed class SessionInformation
    {
        private const string SessionPriorityProperty = "priority";

        /// <summary>
        /// Specifies the current format version of the JSON format for session information.
        /// </summary>
        public const int CurrentFormatVersion = 2;

        /// <summary>
        /// Specifies the property in which the session JSON format version is stored.
        /// </summary>
        public const string FormatVersionProperty = "formatVersion";

        /// <summary>
        /// Specifies the property in which the oldest compatible format version of the session JSON is stored.
        /// </summary>
        public const string OldestCompatibleFormatVersionProperty = "oldestCompatibleFormatVersion";

        /// <summary>
        /// Specifies the property in which the array of sessions information is stored.
        /// </summary>
        public const string SessionsProperty = "sessions";

        /// <summary>
        /// Specifies SFP session priority
        /// </summary>
        public const int SfpSessionPriority = 0;

        public SessionInformation(string sessionInformation)
        {
            var jsonParser = new JsonParser(sessionInformation);
            SessionPriority = jsonParser.TryGetValueForKeyOrDefault(SessionPriorityProperty, SfpSessionPriority);
        }

        public int SessionPriority { get; }
    }
}
