/*
 * Adds internal operations to the RFmx driver contract: building selector strings, naming signal
 * configurations, external attenuation tables, calibration planes, markers, result history,
 * software triggers, configuration snapshots and session state. Callers reach it by casting an
 * IDriverOperations, as SelectedPortQueryStrategy does, so the driver object behind that cast must
 * also implement this interface. Several members return an int together with out or ref results,
 * and list-style queries fill arrays passed by ref. Snapshot members are keyed by an RFmx
 * personality and a selector or signal name.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.RF.Calibration;
using NationalInstruments.InstrumentFramework.RF.RFSigAn;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.RFmx.InstrMX;
using static NationalInstruments.InstrumentFramework.RF.RFSigAn.FormattedIo488QueryErrorWrapper;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This interface is for unsupported operations not part of the
    /// RF Toolkit interface, it could be for internal use and will change in future.
    /// </summary>
    internal interface IDriverOperationsInternal : RFmx.RFSigAn.IDriverOperations
    {
        #region Properties

        string SelectedDevice { get; }

        #endregion

        /// <summary>
        /// Writes the selector string to an out parameter; BuildInstrSelectorString takes the same
        /// dictionary and append actions but returns the string instead.
        /// </summary>
        void GetSelectorString(IDictionary<String, Int32> baseSelectorString, out string value, SelectorStringActionBuilder stringAppendActions = null);

        bool IsLimitedConfigurationChangeEnabled();

        string BuildInstrSelectorString(IDictionary<String, Int32> baseSelectorStringDictionary, SelectorStringActionBuilder stringAppendActions = null);

        #region Configuration
        
        string GetActiveSignalName();

        IEnumerable<string> GetAllSignalConfigurationNamesForActiveMode();

        void ChangeSignalConfigurationName(string newSignalname);

        #endregion

        #region External Attenuation

        void SelectActiveExternalAttenuationTable(string selectorString, string tableName);

        #endregion

        #region Calibration Plane

        bool GetCalibrationPlaneEnabled(String calibrationPlaneName);

        /// <summary>
        /// Fills the caller's by-ref array with table names for one calibration plane and port.
        /// </summary>
        void GetExternalAttenuationTableNames(string calibrationPlaneName, string portName, ref string[] externalAttenuationTableNames);

        void GetCalibrationPlaneNames(ref String[] calibrationPlaneNames);

        void GetSelectedPorts(out string selectedPorts);

        void GetActiveTableName(string calibrationPlaneName, string portName, out string activeTableName);

        void EnableCalibrationPlane(string calibrationPlaneName);

        void DisableCalibrationPlane(string calibrationPlaneName);

        #endregion

        #region Markers

        void ConfigureMarkerXLocation(string selectorString, double xLocation);

        void ConfigureMarkerYLocation(string selectorString, double yLocation);

        /// <summary>
        /// Overload of the base GetAvailablePorts that fills a by-ref array and returns an int.
        /// </summary>
        int GetAvailablePorts(ref String[] availablePorts);

        int GetAvailablePaths(ref String[] availablePaths);

        void FetchXY(string selectorString, out double xLocation, out double yLocation);

        /// <summary>
        /// Takes a MarkerPeakSearch value from the base RFSigAn namespace; PeakSearch takes only
        /// the selector string.
        /// </summary>
        void NextPeak(string selectorString, NationalInstruments.InstrumentFramework.RFSigAn.MarkerPeakSearch markerPeakSearch);

        void PeakSearch(string selectorString);

        #endregion

        #region Result History

        IEnumerable<Result> GetAllResultsForActiveSignal();

        void ChangeResult(Result result);

        Result GetCurrentResult();

        void SendSoftwareEdgeStartTrigger();

        void SendSoftwareEdgeAdvanceTrigger();

        /// <summary>
        /// Both S-parameter attenuation-type members take a calibration plane and a port name and
        /// return an int, with the type value passed as a long.
        /// </summary>
        int ConfigureSParameterExternalAttenuationType(string calibrationPlaneName, string portName, long value);

        int GetSParameterExternalAttenuationType(string calibrationPlaneName, string portName, out long value);

        #endregion

        void DeleteSnapshot(int personalityID, string selectorString);

        /// <summary>
        /// Returns all five parts of the latest snapshot through out parameters, including a 64-bit
        /// timestamp.
        /// </summary>
        void GetLatestConfigurationSnapshot(out Int32 personalityID, out String qualifiedSignalName, out String snapshotIdentifier, out Int32 signalState, out UInt64 timeStamp);

        /// <summary>
        /// Personalities and timestamps are passed by ref as arrays, while signal, result and
        /// cloned result names each come back as one string.
        /// </summary>
        void GetInitiaitedSnapshotStrings(ref Int32[] personalities, out String signalNames, out String resultNames, out String clonedResultNames, ref UInt64[] timeStamps);

        RFmxInstrMXSignalConfigurationState GetSnapshotState(RFmxInstrMXPersonalities personality, string selectorString);
        /// <summary>
        /// Creates mode operations for a given signal name and result name through the supplied
        /// mode factory.
        /// </summary>
        IModeOperations CreateModeOperationsForSnapshot(string signalName, string resultName, IModeFactory modeFactory);

        void StopMonitoring();

        bool IsSessionValid();

        /// <summary>
        /// Returns the signal state and also writes a timestamp through an out parameter.
        /// </summary>
        SignalState GetSignalState(RFmxInstrMXPersonalities personality, string signalName, out UInt64 timeStamp);

        /// <summary>
        /// Returns whether the DebugModeAllTracesEnabled attribute is enabled or disabled.
        /// </summary>
        /// <returns>True/False value indicating whether the DebugModeAllTracesEnabled attribute is enabled or disabled.</returns>
        bool GetDebugModeAllTracesEnabled();

        bool ResultsAvailable { get; }

        void ConfigureForceAllTracesEnabled(bool forceAllTracesEnabled);

        /// <summary>
        /// Returns whether the MonitorModeAllTracesEnabled attribute is enabled or disabled.
        /// </summary>
        /// <returns>True/False value indicating whether the MonitorModeAllTracesEnabled attribute is enabled or disabled.</returns>
        bool GetMonitorModeAllTracesEnabled();
    }
}
