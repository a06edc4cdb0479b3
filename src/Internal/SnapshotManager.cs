/*
 * Decides which RFmx snapshot is shown and deletes the rest from the driver. UpdateCurrentSnapshot
 * reads every initiated snapshot and deletes any with a list specifier, an unavailable
 * personality, an invalid state or no enabled measurement. It probes the remaining ones without
 * blocking, then walks them from the end of the list to pick the current one, deleting snapshots
 * that fail the monitor-mode predicates or are stale. UpdateCurrentSnapshotWithLatestConfiguration
 * builds a candidate from the driver's latest configuration snapshot instead. CurrentSnapshot is
 * the only state kept between calls, and DeleteCurrentSnapshot clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Resources;

using NationalInstruments.RFmx.InstrMX;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFSigAn;


namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Holds no driver session; each call is handed the interfaces it needs, so only
    /// CurrentSnapshot persists between calls.
    /// </summary>
    internal sealed class SnapshotManager
    {
        public SnapshotManager()
        {
        }

        /// <summary>
        ///     CurrentSnapshot is the snapshot that most recently completed its measurement.
        ///     The snapshot is updated in UpdateCurrentSnapshot method.
        /// </summary>
        public SnapshotInformation CurrentSnapshot { get; private set; }

        /// <summary>
        ///     Updates the current snapshot when refresh on list is modified or a measurement is completed
        /// </summary>
        public void UpdateCurrentSnapshot(IDriverOperationsInternal driverOperations, IMonitorModeFilter monitorModeFilter, IModeFactories modeFactories, IInstrumentNotificationCollection notificationCollection)
        {
            // The returned list is already pruned: rejected snapshots were deleted from the driver
            // while it was built, so each entry has at least one enabled measurement.
            List<SnapshotInformation> snapshots = GetSnapshotsFromDriver(driverOperations, modeFactories, notificationCollection);
            IEnumerable<Predicate<SnapshotInformation>> filterPredicates = monitorModeFilter.GetPredicates();
            UpdateCurrentSnapshot(driverOperations, snapshots, filterPredicates);
        }

        /// <summary>
        ///     If the current snapshot is not a user configuration, then force a user configuration and updates the Configuration Snapshot
        /// </summary>
        public void UpdateCurrentSnapshotWithLatestConfiguration(IDriverOperationsInternal driverOperations, IMonitorModeFilter monitorModeFilter, IModeFactories modeFactories)
        {
            var monitorModeFilterPredicates = monitorModeFilter.GetPredicates();
            // Null covers an empty result name, a list configuration, an unsupported personality
            // and any exception while reading the driver; in each case CurrentSnapshot keeps its
            // previous value.
            SnapshotInformation currentConfigSnapshot = TryForceConfigurationSnapshot(driverOperations, modeFactories);
            if (currentConfigSnapshot == null)
            {
                return;
            }
            // A passing snapshot replaces CurrentSnapshot outright, even if the previous one had
            // results; a failing one is deleted and CurrentSnapshot is left unchanged.
            if (CheckIfSnapshotPassesAllPredicates(currentConfigSnapshot, monitorModeFilterPredicates))
            {

                CurrentSnapshot = currentConfigSnapshot;
            }
            else
            {
                // A non supported snapshot has been found.  Delete it.
                DeleteSnapshot(currentConfigSnapshot, driverOperations);
            }
        }

        public void DeleteCurrentSnapshot(IDriverOperationsInternal driverOperations)
        {
            // A snapshot that is still measuring stays in the driver, but the reference is cleared
            // either way, so the manager forgets it without deleting it.
            if (CurrentSnapshot != null && !CurrentSnapshot.MeasurementInProgress)
            {
                try
                {
                    DeleteSnapshot(CurrentSnapshot, driverOperations);
                }
                catch
                {
                    //May be the user deleted the snapshot before our code
                }
            }

            CurrentSnapshot = null;
        }

        /// <summary>
        ///     Checks if the measurement is in progress for the selected snapshot.
        /// </summary>
        public int CheckIfMeasurementsInProgress(IModeOperations modeOperations, IInstrumentNotificationCollection notificationCollection, out int warningCode)
        {
            // Non blocking call to check measurement in progress
            warningCode = 0;
            // A zero timeout makes the wait return at once: a normal return means complete, a
            // timeout means still running, and any other exception gives 2 with warningCode still
            // 0.
            try
            {
                warningCode = modeOperations.WaitForMeasurementComplete(0.0, notificationCollection);
                return 0; // Measurement complete
            }
            catch (Exception ex)
            {
                // IsTimeoutException decides between 1 and 2; GetSnapshotsFromDriver reads 1 as in
                // progress and 0 as results available.
                if (ex.IsTimeoutException())
                {
                    return 1; // Measurement In Progress
                }
                else
                {
                    return 2; // Error
                }
            }
        }

        /// <summary>
        /// Returns a SnapshotInformation for the driver's latest configuration snapshot, or null. A
        /// name that still holds a list specifier after unqualifying raises the list notification
        /// and is deleted, and so is a snapshot with an unsupported personality. Here resultName
        /// itself is the identifier used for deletion and attribute reads, not a cloned name.
        /// </summary>
        private SnapshotInformation TryForceConfigurationSnapshot(IDriverOperationsInternal driverOperations, IModeFactories modeFactories)
        {
            try
            {
                int personalityasInt;
                string signalName, resultName;
                int signalState;
                ulong timestamp;
                string signalNameWithList;

                // Signal with list is sent in along with the signal name. For forced configuration, the refresh list will not trigger.
                // So we get the signal name with list, remove the list part of it when creating snapshot information.
                driverOperations.GetLatestConfigurationSnapshot(out personalityasInt, out signalNameWithList, out resultName, out signalState, out timestamp);

                // With no result name there is nothing to build or delete, so the method stops
                // before touching the driver further.
                if (string.IsNullOrEmpty(resultName))
                {
                    return null;
                }

                signalName = SelectorStringUtility.GetUnqualifiedSignalName(signalNameWithList);

                if (SelectorStringUtility.ContainsListSpecifier(signalName))
                {
                    driverOperations.AddDriverMessageNotification(NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings.ListConfigurationNotDisplayedMessageTitle, NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings.ListConfigurationNotDisplayedMessage);
                    DeleteSnapshot(signalName, resultName, personalityasInt, driverOperations);
                    return null;
                }

                if (!IsSupportedPersonality((RFmxInstrMXPersonalities) personalityasInt, modeFactories))
                {
                    DeleteSnapshot(signalName, resultName, personalityasInt, driverOperations);
                    return null;
                }

                string modeFactoryName = modeFactories.GetModeFactoryName((RFmxInstrMXPersonalities) personalityasInt);
                IModeFactory modeFactory = modeFactories.GetModeFactory(modeFactoryName);

                IEnumerable<string> enabledMeasurements = GetEnabledMeasurementsInSnapshot(signalName, resultName, driverOperations, modeFactory);


                string selectedPort = GetSelectedPortInSnapshot(signalName, resultName, driverOperations, modeFactory);

                // The display result name is empty, all three flags are false and the warning code
                // is 0. Snapshots from GetSnapshotsFromDriver differ because their third flag is
                // true.
                return new SnapshotInformation(signalName, resultName, string.Empty, (RFmxInstrMXPersonalities) personalityasInt, modeFactoryName, enabledMeasurements, selectedPort, false, false, false, 0);
            }
            catch
            {
                // Any driver failure, including one raised by a delete above, yields null instead
                // of propagating.
                return null;
            }
        }

        /// <summary>
        /// Walks the candidates from the last index down to 0. Example: for [A completed, B
        /// running, C running], C is met first and becomes current and B is left alone. A then has
        /// results, so A replaces C and the walk stops, with nothing older than A left to prune.
        /// </summary>
        private void UpdateCurrentSnapshot(IDriverOperationsInternal driverOperations, List<SnapshotInformation> snapshots,
            IEnumerable<Predicate<SnapshotInformation>> filterPredicates)
        {
            CurrentSnapshot = null;

            //### Find 1 completed measurement, then get rid of the older ones,
            //    if there are more than 1 snapshot that are still in progress then find the most recent (find the first recent one has the highest priority).
            //    If Any unsupported snapshot(s) found then take it out of list via deletion.

            for (int i = snapshots.Count - 1; i >= 0; i--)
            {
                // Predicate failures are deleted before any other test, so a rejected snapshot
                // never becomes current even when it has results.
                if (!CheckIfSnapshotPassesAllPredicates(snapshots[i], filterPredicates))
                {
                    // A non supported snapshot has been found.  Delete it.
                    DeleteSnapshot(snapshots[i], driverOperations);
                    continue;
                }

                if (snapshots[i].ResultsAvailable)
                {
                    // We found our most recently completed snapshot!

                    CurrentSnapshot = snapshots[i];
                    // GetRange(0, i) passes every entry before index i; entries after i were
                    // handled in earlier iterations, and running ones among them stay in the
                    // driver.
                    DeleteOlderSnapshots(snapshots.GetRange(0, i), driverOperations, filterPredicates);
                    return;
                }

                // Reaching here means no results. A snapshot that is not running either, such as
                // one whose status probe failed, is discarded.
                if (!snapshots[i].MeasurementInProgress)
                {
                    DeleteSnapshot(snapshots[i], driverOperations);
                }
                else if (CurrentSnapshot == null)
                {
                    // Only the first running snapshot met, the one furthest along the list,
                    // becomes current; running ones met after it stay in the driver.
                    CurrentSnapshot = snapshots[i];
                }
            }
        }

        /// <summary>
        /// Among entries older than the chosen snapshot, deletes those that fail a predicate or are
        /// not running, so only accepted running snapshots survive beside the current one.
        /// </summary>
        private void DeleteOlderSnapshots(IEnumerable<SnapshotInformation> snapshots, IDriverOperationsInternal driverOperations,
            IEnumerable<Predicate<SnapshotInformation>> filterPredicates)
        {
            snapshots.Where(snapshot => (!CheckIfSnapshotPassesAllPredicates(snapshot, filterPredicates) || !snapshot.MeasurementInProgress))
                .ForEach(snapshot => DeleteSnapshot(snapshot, driverOperations));
        }

        /// <summary>
        /// Turns each acceptable initiated snapshot into a SnapshotInformation and deletes the rest
        /// as it goes. The checks run in this order: list specifier, personality, configuration
        /// state, then enabled measurements. The status probe and port read happen only for
        /// snapshots that pass all four. An empty signal list yields an empty result.
        /// </summary>
        private List<SnapshotInformation> GetSnapshotsFromDriver(IDriverOperationsInternal driverOperations, IModeFactories modeFactories,
            IInstrumentNotificationCollection notificationCollection)
        {
            ulong[] times;
            string[] signals, results, clonedResults;
            RFmxInstrMXPersonalities[] personalities = null;

            GetInitiatedSnapshotStrings(driverOperations, out personalities, out signals, out results, out clonedResults, out times);
            List<SnapshotInformation> snapshots = new List<SnapshotInformation>();
            for (int i = 0; i < signals.Length; i++)
            {
                string signalName = signals[i];
                string resultName = results[i];
                string clonedResultName = clonedResults[i];
                RFmxInstrMXPersonalities personality = personalities[i];

                // List configurations are not displayed, so the user is notified and the snapshot
                // is deleted. Deletion uses the cloned result name, which identifies the snapshot
                // in the driver, not the user's result name.
                if (SelectorStringUtility.ContainsListSpecifier(signalName))
                {
                    driverOperations.AddDriverMessageNotification(NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings.ListConfigurationNotDisplayedMessageTitle,
                        NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings.ListConfigurationNotDisplayedMessage);
                    DeleteSnapshot(signalName, clonedResultName, (int) personality, driverOperations);
                    continue;
                }

                //if it is not supported snapshot, delete and then continue 
                if (!IsSupportedPersonality(personality, modeFactories))
                {
                    DeleteSnapshot(signalName, clonedResultName, (int) personality, driverOperations);
                    continue;
                }

                string resultString = SelectorStringUtility.BuildResultString(signalName, clonedResultName);
                RFmxInstrMXSignalConfigurationState state = driverOperations.GetSnapshotState(personality, resultString);
                if (state == RFmxInstrMXSignalConfigurationState.Invalid)
                {
                    DeleteSnapshot(signalName, clonedResultName, (int) personality, driverOperations);
                    continue;
                }

                string modeFactoryName = modeFactories.GetModeFactoryName(personality);
                IModeFactory modeFactory = modeFactories.GetModeFactory(modeFactoryName);

                IEnumerable<string> enabledMeasurements = GetEnabledMeasurementsInSnapshot(signalName, clonedResultName, driverOperations, modeFactory);
                // A snapshot with no measurement enabled has nothing to show and is deleted.
                if (!enabledMeasurements.Any())
                {
                    DeleteSnapshot(signalName, clonedResultName, (int) personality, driverOperations);
                    continue;
                }

                int warningCode = 0;

                IModeOperations modeOperations = driverOperations.CreateModeOperationsForSnapshot(signalName, clonedResultName, modeFactory);
                // Returns 0, 1 or 2 without blocking; warningCode carries the value from a
                // completed wait.
                int measurementInProgress = CheckIfMeasurementsInProgress(modeOperations, notificationCollection, out warningCode);
                string selectedPort = GetSelectedPortInSnapshot(signalName, clonedResultName, driverOperations, modeFactory);

                // The display name is blank when the user's result name is "**Result" (compared
                // ignoring case), and is the user's name otherwise. The status code becomes two
                // flags: 1 sets the first, 0 sets the second, and 2 leaves both false.
                snapshots.Add(new SnapshotInformation(signalName, clonedResultName,
                    (resultName.Equals("**Result", StringComparison.CurrentCultureIgnoreCase) ? "" : resultName), personality, modeFactoryName, enabledMeasurements, selectedPort,
                    measurementInProgress == 1, measurementInProgress == 0, true, warningCode));
            }

            return snapshots;
        }

        /// <summary>
        /// Deletes by OriginalSignalName and CachedResultName, the same pair the snapshot was
        /// queried with.
        /// </summary>
        private void DeleteSnapshot(SnapshotInformation snapshotInformation, IDriverOperationsInternal driverOperations)
        {
            DeleteSnapshot(snapshotInformation.OriginalSignalName, snapshotInformation.CachedResultName, (int) snapshotInformation.Personality,
                driverOperations);
        }

        private void DeleteSnapshot(string signalName, string snapshotIdentifier, int personality, IDriverOperationsInternal driverOperations)
        {
            string resultName = SelectorStringUtility.BuildResultString(signalName, snapshotIdentifier);
            driverOperations.DeleteSnapshot(personality, resultName);
        }

        private bool CheckIfSnapshotPassesAllPredicates(SnapshotInformation snapshot, IEnumerable<Predicate<SnapshotInformation>> filterPredicates)
        {
            // Stops at the first failing predicate; an empty predicate set lets every snapshot
            // pass.
            foreach (Predicate<SnapshotInformation> predicate in filterPredicates)
            {
                if (!predicate(snapshot))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsSupportedPersonality(RFmxInstrMXPersonalities personality, IModeFactories modeFactories)
        {
            //Get the mode factory name
            string modeFactoryName = modeFactories.GetModeFactoryName(personality);

            // A personality counts as supported only when its mode factory name is among the
            // available modes; callers delete snapshots that fail this test.
            return modeFactories.GetAvailableModes().Contains(modeFactoryName);
        }

        /// <summary>
        /// Splits the driver's comma-separated strings into arrays that are indexed together.
        /// Example: "sigA,sigB" becomes two entries, each passed through GetUnqualifiedSignalName,
        /// and empty entries are dropped. Integer personalities are cast one for one to the enum.
        /// </summary>
        private void GetInitiatedSnapshotStrings(IDriverOperationsInternal driverOperations, out RFmxInstrMXPersonalities[] personalities,
            out string[] signalNames, out string[] resultNames, out string[] clonedResultNames, out ulong[] timeStamps)
        {
            int[] personalitiesArray = new int[0];
            timeStamps = new ulong[0];
            string signalNamesString, resultNamesString, clonedResultNamesString;

            driverOperations.GetInitiaitedSnapshotStrings(ref personalitiesArray, out signalNamesString, out resultNamesString,
                                                          out clonedResultNamesString, ref timeStamps);

            string[] signalNamesWithList = signalNamesString.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
            signalNames = signalNamesWithList.Select(x => SelectorStringUtility.GetUnqualifiedSignalName(x)).ToArray();
            resultNames = resultNamesString.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);

            clonedResultNames = clonedResultNamesString.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);

            personalities = Array.ConvertAll(personalitiesArray, value => (RFmxInstrMXPersonalities) value);
        }

        /// <summary>
        /// For each measurement the mode factory lists, reads its enabled attribute on this
        /// snapshot's result string and keeps the names that read true; an empty list makes
        /// GetSnapshotsFromDriver delete the snapshot.
        /// </summary>
        private IEnumerable<string> GetEnabledMeasurementsInSnapshot(string originalSignalName, string cachedResultName, IDriverOperationsInternal driverOperations,
            IModeFactory modeFactory)
        {
            var enabledMeasurements = new List<string>();
            string resultString = SelectorStringUtility.BuildResultString(originalSignalName, cachedResultName);
            foreach (KeyValuePair<string, int> measurementEnabled in modeFactory.MeasurementEnabledAttributeIdentifiersByName)
            {
                bool enabled;
                driverOperations.GetBooleanAttribute(resultString, measurementEnabled.Value, out enabled);
                if (enabled)
                {
                    enabledMeasurements.Add(measurementEnabled.Key);
                }
            }

            return enabledMeasurements;
        }

        private string GetSelectedPortInSnapshot(string originalSignalName, string cachedResultName, IDriverOperationsInternal driverOperations,
            IModeFactory modeFactory)
        {
            // Modes without a selected-port attribute return an empty port without querying the
            // driver.
            if (!modeFactory.SelectedPortAttributeInfo.IsSupported)
            {
                return string.Empty;
            }

            string selectedPort;
            string resultString = SelectorStringUtility.BuildResultString(originalSignalName, cachedResultName);
            driverOperations.GetStringAttribute(resultString, modeFactory.SelectedPortAttributeInfo.Identifier, out selectedPort);
            return selectedPort;
        }
    }
}
