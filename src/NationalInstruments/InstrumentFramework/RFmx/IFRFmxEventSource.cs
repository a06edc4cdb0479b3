namespace NationalInstruments.InstrumentFramework.RFmx
{
    using System;
    using System.Diagnostics.Tracing;
    using NationalInstruments;
    using NationalInstruments.Core;

    /// <summary>
    /// This is an event source for the InstrumentFramework.RFmx.dll assembly.
    /// </summary>
    [EventSource(Name = EventSourceName)]
    public sealed class IFRFmxEventSource : EventSourceBase
    {
        /// <summary>
        /// Event source name.
        /// </summary>
        public const string EventSourceName = "NI-IFRFmx";
        /// <summary>
        /// Lazy creation makes sure only one instance of this event source is ever built, even when
        /// several threads read Log at once. Two instances with the same source name would clash
        /// when they register.
        /// </summary>
        private static readonly Lazy<IFRFmxEventSource> _lazyLog = new Lazy<IFRFmxEventSource>(() => new IFRFmxEventSource());
        /// <summary>
        /// The constructor is private so that Log stays the only way to get an instance.
        /// </summary>
        private IFRFmxEventSource()
        {
        }

        /// <summary>
        /// Gets a logger instance corresponding to the IFRFmx logger instance.
        /// </summary>
        public static IFRFmxEventSource Log
        {
            // The first read builds the instance. Every later read returns that same object.
            get { return _lazyLog.Value; }
        }

        #region Event Ids

        /// <summary>
        /// The set of event Ids used by the IFRFmx event source in this class file.
        /// </summary>
        public enum IFRFmxTraceEventId
        {
            /// <summary>
            /// Represents an invalid event Id.
            /// </summary>
            None = 0,

            /// <summary>
            /// RegisterSpecialClientSnapshotInterest called.
            /// </summary>
            RegisterSpecialClientSnapshotInterestCalled = 1,

            /// <summary>
            /// UnregisterSpecialClientSnapshotInterest called.
            /// </summary>
            UnregisterSpecialClientSnapshotInterestCalled = 2,
        }

        #endregion

        #region Keys

        /// <summary>
        /// The set of keys used when logging.
        /// </summary>
        public static class Keywords
        {
            /// <summary>
            /// Indicate calls to RFmxDriverApi/RFmxSpecAnDriverApi/RFmxNFDriverApi.
            /// </summary>
            /// <returns>EventKeywords for the RFmxDriverApiCalls</returns>
            public const EventKeywords RFmxDriverApiCalls = (EventKeywords)1L;
        }

        #endregion

        #region RFmx Driver Api Events
        /// <summary>
        /// Registers the special client snapshot interest.
        /// </summary>
        /// <param name="resourceName">RFmx session name</param>
        [Event((int)IFRFmxTraceEventId.RegisterSpecialClientSnapshotInterestCalled, Level = EventLevel.Informational, Message = "RegisterSpecialClientSnapshotInterest called on {0}", Keywords = Keywords.RFmxDriverApiCalls)]
        public void RegisterSpecialClientSnapshotInterestCalled(string resourceName)
        {
            // This check skips WriteEvent when no listener has asked for this level and keyword,
            // so a disabled source costs almost nothing. The event id passed to WriteEvent must
            // match the id in the Event attribute above, or the tracing infrastructure reports a
            // mismatch.
            if (IsEnabled(EventLevel.Informational, Keywords.RFmxDriverApiCalls))
                WriteEvent((int)IFRFmxTraceEventId.RegisterSpecialClientSnapshotInterestCalled, resourceName);
        }

        /// <summary>
        /// Unregisters the special client snapshot interest.
        /// </summary>
        /// <param name="resourceName">RFmx session name</param>
        [Event((int)IFRFmxTraceEventId.UnregisterSpecialClientSnapshotInterestCalled, Level = EventLevel.Informational, Message = "UnregisterSpecialClientSnapshotInterest called on {0}", Keywords = Keywords.RFmxDriverApiCalls)]
        public void UnregisterSpecialClientSnapshotInterestCalled(string resourceName)
        {
            // This follows the same guard as the register event. Keep the id here in step with the
            // Event attribute on this method.
            if (IsEnabled(EventLevel.Informational, Keywords.RFmxDriverApiCalls))
                WriteEvent((int)IFRFmxTraceEventId.UnregisterSpecialClientSnapshotInterestCalled, resourceName);
        }
        #endregion
    }
}
