/*
 * Turns a monitor-mode filter into a list of snapshot predicates, one per enabled check, which a
 * caller can combine; a filter with nothing enabled yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal static class MonitorModeFilterExtensions
    {
        public static IEnumerable<Predicate<SnapshotInformation>> GetPredicates(this IMonitorModeFilter monitorModeFilter)
        {
            var predicates = new List<Predicate<SnapshotInformation>>();

            if (monitorModeFilter.PortFilterEnabled)
                predicates.Add(snapshot => snapshot.Port.Equals(monitorModeFilter.PortFilterValue));
            if (monitorModeFilter.ModeFilterEnabled)
            {
                predicates.Add(snapshot => snapshot.PersonalityName.Equals(monitorModeFilter.ModeFilterValue));
                // The measurement check is added only under an enabled mode filter, so a
                // measurement filter alone has no effect; each lambda reads the filter's value
                // when invoked, not when built.
                if (monitorModeFilter.MeasurementFilterEnabled)
                    predicates.Add(snapshot => snapshot.EnabledMeasurements.Contains(monitorModeFilter.MeasurementFilterValue));
            }

            return predicates;
        }
    }
}
