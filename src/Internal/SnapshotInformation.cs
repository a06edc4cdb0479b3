/*
 * Holds what is known about one captured snapshot: signal and result names, personality, enabled
 * measurements, port, status flags and a warning code. Every property is set only in the
 * constructor. The monitor-mode filter predicates compare Port, PersonalityName and
 * EnabledMeasurements against the filter's values.
 */
using System.Collections.Generic;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class SnapshotInformation
    {
        public SnapshotInformation(string originalSignalName, string cachedResultName, string originalResultName,
                                   RFmxInstrMXPersonalities personality, string personalityName,
                                   IEnumerable<string> enabledMeasurements,
                                   string port, bool measurementInProgress, bool resultsAvailable, bool validated, int warningCode)
        {
            OriginalSignalName = originalSignalName;
            CachedResultName = cachedResultName;
            OriginalResultName = originalResultName;
            Personality = personality;
            PersonalityName = personalityName;
            // The sequence is stored as passed, so later changes to the underlying collection show
            // through EnabledMeasurements. A null argument makes the measurement filter's Contains
            // call throw ArgumentNullException.
            EnabledMeasurements = enabledMeasurements;
            MeasurementInProgress = measurementInProgress;
            Port = port;
            ResultsAvailable = resultsAvailable;
            Validated = validated;
            WarningCode = warningCode;
        }

        public string OriginalSignalName { get; private set; }

        public string CachedResultName { get; private set; }

        public string OriginalResultName { get; private set; }

        public RFmxInstrMXPersonalities Personality { get; private set; }

        public string PersonalityName { get; private set; }

        public IEnumerable<string> EnabledMeasurements { get; private set; }

        public string Port { get; private set; }

        public bool MeasurementInProgress { get; private set; }

        public bool ResultsAvailable { get; private set; }

        public bool Validated { get; private set; }

        public int WarningCode { get; private set; }
    }
}
