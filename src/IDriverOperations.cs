/*
 * Extends the base signal-analyzer, debug, debug-state and self-cal operation contracts with
 * RFmx-specific access to a driver session. Most members read or write one attribute, named by a
 * selector string plus an integer attribute ID, in one of three typed families: Set, Get and
 * GetDesired. The three methods of IAttributeDataConverter each receive an IDriverOperations, so a
 * converter for a given data type can route to the matching member of each family. The rest of the
 * interface covers unit conversion, auto-leveling, attribute authorship and reset, calibration,
 * measurement status, ports, notifications and loading de-embedding tables.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.RF.Calibration;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The RFmx operations contract.
    /// </summary>
    public interface IDriverOperations :NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations,
        NationalInstruments.InstrumentFramework.Debug.IDriverOperations,
        NationalInstruments.InstrumentFramework.Debug.IDebugStateOperations,
        ISelfCalOperations
    {
        #region Properties

        /// <summary>
        /// Read-only; nothing in this interface sets the monitor mode.
        /// </summary>
        MonitorMode MonitorMode { get; }

        DebugStatus DebugStatus { get; }

        /// <summary>
        /// Implements family-specific operations related to the current mode. 
        /// </summary>
        IModeOperations ModeOperations { get; }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Converts a value from given input units to given output units.
        /// </summary>
        int ConvertValueToNewUnits(double valueIn, RFmxInstrMXPowerUnits unitsIn, RFmxInstrMXPowerUnits unitsOut, out double valueOut);

        /// <summary>
        /// Takes the measurement interval and the measurement bandwidth, both as doubles, and
        /// returns nothing.
        /// </summary>
        void AutoLevel(double measurementInterval, double measurementBandwidth);

        /// <summary>
        /// Answers for one attribute ID under a signal-context selector string.
        /// </summary>
        bool IsSignalContext(string signalContextSelectorString, int attributeID);

        /// <summary>
        /// Returns whether the attribute is configured or defaulted.
        /// </summary>
        /// <param name="authorshipValue">
        /// <list type="bullet">
        /// <item>Configured</item>
        /// <item>Defaulted</item>
        /// </list>
        /// </param>
        bool TryGetAttributeAuthorship(string selectorString, int attributeID, out RFmxInstrMXAttributeAuthor authorshipValue);

        /// <summary>
        /// Performs Single point calibration.
        /// </summary>
        void SinglePointCalibrate(string selectorString, int attributeID);

        /// <summary>
        /// Takes a collection of signal specifiers as well as the selector string and attribute
        /// identifier.
        /// </summary>
        void ResetAttribute(ICollection<string> signalSpecifiers, string selectorString, int identifier);

        #region RF

        void SetDoubleAttribute(string selectorString, int attributeID, double value);

        void SetBooleanAttribute(string selectorString, int attributeID, bool value);

        /// <summary>
        /// Takes a bool like SetBooleanAttribute but is a separate entry point, so the caller must
        /// choose the one that matches how the attribute is typed.
        /// </summary>
        void SetBooleanEnumAttribute(string selectorString,  int attributeID, bool value);

        /// <summary>
        /// SetIntegerAttribute and SetLongAttribute both take a long, so the method name, not the
        /// parameter type, decides which driver type is used.
        /// </summary>
        void SetIntegerAttribute(string selectorString, int attributeID, long value);

        void SetLongAttribute(string selectorString, int attributeID, long value);

        void SetStringAttribute(string selectorString, int attributeID, string value);

        void SetDoubleArrayAttribute(string selectorString, int attributeID, double[] value);

        void SetFloatArrayAttribute(string selectorString, int attributeID, float[] value);

        void SetIntArrayAttribute(string selectorString, int attributeID, int[] value);

        /// <summary>
        /// Scalar getters return through out, so the value is always assigned whether or not the
        /// caller passed one in.
        /// </summary>
        void GetDoubleAttribute(string selectorString, int attributeID, out double value);

        void GetBooleanAttribute(string selectorString, int attributeID, out bool value);

        void GetBooleanEnumAttribute(string selectorString, int attributeID, out bool value);

        void GetIntegerAttribute(string selectorString, int attributeID, out long value);

        void GetLongAttribute(string selectorString, int attributeID, out long value);

        void GetStringAttribute(string selectorString, int attributeID, out string value);

        /// <summary>
        /// Array getters take the array by ref, so the caller passes an array reference that the
        /// implementation may read or replace.
        /// </summary>
        void GetDoubleArrayAttribute(string selectorString, int attributeID, ref double[] value);

        void GetFloatArrayAttribute(string selectorString, int attributeID, ref float[] value);

        void GetIntArrayAttribute(string selectorString, int attributeID, ref int[] value);

        /// <summary>
        /// The GetDesired family mirrors the Get family type for type, including the by-ref array
        /// forms.
        /// </summary>
        void GetDesiredDoubleAttribute(string selectorString, int attributeID, out double value);

        void GetDesiredBooleanAttribute(string selectorString, int attributeID, out bool value);

        void GetDesiredBooleanEnumAttribute(string selectorString, int attributeID, out bool value);

        void GetDesiredIntegerAttribute(string selectorString, int attributeID, out long value);

        void GetDesiredLongAttribute(string selectorString, int attributeID, out long value);

        void GetDesiredDoubleArrayAttribute(string selectorString, int attributeID, ref double[] value);

        void GetDesiredFloatArrayAttribute(string selectorString, int attributeID, ref float[] value);

        void GetDesiredIntArrayAttribute(string selectorString, int attributeID, ref int[] value);

        /// <summary>
        /// The float getter and setter sit apart from the other scalar members but follow the same
        /// out pattern.
        /// </summary>
        void SetFloatAttribute(string selectorString, int attributeID, float value);

        void GetFloatAttribute(string selectorString, int attributeID, out float value);

        void GetDesiredFloatAttribute(string selectorString, int attributeID, out float value);

        void GetDesiredStringAttribute(string selectorString, int attributeID, out string value);

        /// <summary>
        /// Takes no selector string and returns a single bool for the whole session.
        /// </summary>
        bool IsAnyLegacyCenterFrequencyAttributesAuthored();

        #endregion

        #endregion // Methods

        /// <summary>
        /// Takes a title and a description; AddDriverWarningNotification has the same shape.
        /// </summary>
        void AddDriverMessageNotification(string title, string description);

        /// <summary>
        /// Maps an exception to the debug framework's monitor-mode exception flags.
        /// </summary>
        NationalInstruments.InstrumentFramework.Debug.MonitorModeExceptionFlags GetFlagsForMonitorModeException(Exception e);

        bool IsMeasurementDone();

        bool CachedResultAvailable { get; }

        /// <summary>
        /// Returns an enumerable; IDriverOperationsInternal adds an overload that fills a by-ref
        /// array and returns an int.
        /// </summary>
        IEnumerable<string> GetAvailablePorts();

        /// <summary>
        /// Takes the de-embedding parameters as a single object rather than a file path string.
        /// </summary>
        void LoadSParameterExternalAttenuationTableFromS2pFile(NationalInstruments.InstrumentFramework.RF.Deembedding.DeembeddingParameters deembeddingParameters);

        void AddDriverWarningNotification(string title, string description);
    }
}
