using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{

    /// <summary>
    /// Provides operations that are valid and supported for a particular mode
    /// </summary>
    public interface IModeOperations
    {
        /// <summary>
        /// Gets the name of the currently active signal. This is typically used by
        /// callers of drivers to construct a compatible string which incorporates
        /// the active signal name in selector strings
        /// </summary>
        string ActiveSignalName { get; }

        /// <summary>
        /// Gets the name of the currently selected result
        /// </summary>
        string CurrentResultName { get; }

        /// <summary>
        /// Gets the result cache object which represents a driver state at a given point in time
        /// within a particular driver session.
        /// </summary>
        Result CurrentResult { get; }

        /// <summary>
        /// Gets the instrument personality associated with the driver operations object instance.
        /// </summary>
        RFmxInstrMXPersonalities PersonalityID { get; }

        /// <summary>
        /// Gets a value indicating whether the cached measurement is available or not.
        /// </summary>
        bool CachedResultAvailable { get; }

        /// <summary>
        /// Gets the <see cref="RFmxAttributeInfo"/> for the LimitedConfigurationChange attribute.
        /// </summary>
        RFmxAttributeInfo LimitedConfigurationChangeAttributeInfo { get; }

        /// <summary>
        /// Initializes this instance with the specified signal name and session.
        /// This method is expected to be called after the creation a IModeOperations instance.
        /// </summary>
        /// <param name="signalName">Name of the signal.</param>
        /// <param name="instrSession">A reference to a <see cref="RFmxInstrMX"/>.</param>
        void Initialize(string signalName, RFmxInstrMX instrSession);

        /// <summary>
        /// Initializes for monitor mode with the specified signal name and session.
        /// This is to use with the monitor mode driver.
        /// This method is expected to be called after the creation a IModeOperations instance.
        /// </summary>
        /// <param name="signalName">Name of the signal.</param>
        /// <param name="result">Result instance.</param>
        /// <param name="instrSession">A reference to a <see cref="RFmxInstrMX"/>.</param>
        void InitializeForMonitorMode(string signalName, Result result, RFmxInstrMX instrSession);

        /// <summary>
        /// Changes the name of the signal which uses this driver operations object.
        /// </summary>
        /// <param name="newSignalName">New name of the signal.</param>
        /// <param name="instrSession">A reference to a <see cref="RFmxInstrMX"/>.</param>
         /// <remarks>         
         /// This should not cause any attribute values changed in driver attributes.
         /// This call shoud just cause recalculation of selector strings on the next RFmxNR_Configure.
         /// </remarks>
        void ChangeSignalConfigurationName(string newSignalName, RFmxInstrMX instrSession);

        /// <summary>
        /// Changes to the specified result.
        /// </summary>
        void ChangeResult(Result result);

        /// <summary>
        /// Gets all results.
        /// </summary>
        IEnumerable<Result> GetAllResults();

        /// <summary>
        /// Aborts all the measurements specified by the selector string.
        /// The selector string participates in this action for queries only.
        /// </summary>
        /// <param name="selectorString">The selector string.</param>
        /// <returns>an RFmxStatus value or signals an exception based on an exception policy</returns>
        int AbortMeasurements(string selectorString);

        /// <summary>
        /// Commit the settings to the hardware.
        /// </summary>
        /// <param name="selectorString">Selector string with selections.</param>
        /// <returns>an RFmxStatus value or signals an exception based on an exception policy</returns>
        int Commit(string selectorString);

        /// <summary>
        /// Disposes this instance. 
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets the selector string.
        /// </summary>
        /// <param name="baseSelectorString">The base selector string.</param>
        /// <param name="value">The value.</param>
        /// <param name="stringAppendActions">Actions to be taken to append selections to the selector string</param>
        /// <returns>an RFmxStatus value or signals an exception based on an exception policy</returns>
        /// <remarks>
        /// This returns selector string which can be used as input for Property Id or config function calls.
        /// The selector string is constructed for 'this' using the fields from 'this'.
        /// This string will not contain scanlist number and scanlist mode fields.
        /// </remarks>
        int GetSelectorString(IDictionary<string, int> baseSelectorString, out string value, RFSigAn.SelectorStringActionBuilder stringAppendActions = null);

        /// <summary>
        /// Gets the selector string which includes all the specifiers necessary for snapshot
        /// </summary>
        /// <param name="selectorString">The selector string.</param>
        void GetSnapshotStringSpecifiers(IDictionary<string, int> selectorStringDictionary, ref string selectorString);


        /// <summary>
        /// Initiate the measurements.
        /// </summary>
        /// <returns>an RFmxStatus value or signals an exception based on an exception policy</returns>
        int Initiate();

        /// <summary>
        /// Configures the input buffers with the complex waveform
        /// </summary>
        /// <param name="waveform">complex waveform.</param>
        void AnalyzeIQWaveform(ComplexWaveform<ComplexSingle> waveform);

        /// <summary>
        /// Configures the input buffers with the spectrum
        /// </summary>
        /// <param name="spectrum">spectrum.</param>
        void AnalyzeSpectrumWaveform(Spectrum<float> spectrum);

        /// <summary>
        /// Wait for measurement completion.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="notificationCollection">The notification collection.</param>
        /// <returns>an RFmxStatus value or signals an exception based on an exception policy</returns>
        /// <remarks>
        /// This call may abort measurements when instrument timesout.
        /// <para>
        ///   <b>Notes:</b>
        ///   <para>(1) The timeout must be specified in seconds.</para>
        ///   <para>(2) If the RFmxNR_Read or RFmxNR_Fetch methods has been called or if any of the measurements has been fetched,
        ///  then this call will return success immediately without doing any waits.</para>
        /// </para>
        /// </remarks>
        int WaitForMeasurementComplete(double timeout, IInstrumentNotificationCollection notificationCollection);

        /// <summary>
        /// Resets the attribute.
        /// </summary>
        /// <param name="selectorString">The Selector string.</param>
        /// <param name="identifier">The attribute to be reset.</param>
        /// <returns>The returned status code</returns>
        int ResetAttribute(string selectorString, int identifier);

        /// <summary>
        /// Configures start and stop frequency for AutoLevel freq domain flow
        /// </summary>
        /// <param name="selectorString">Selector string with selections.</param>
        /// <param name="startFrequency">Start frequency in Hz.</param>
        /// <param name="stopFrequency">Stop frequency in Hz.</param>
        /// <returns>an RFmxStatus value or signals an exception based on an exception policy</returns>
        int ConfigureFrequencyStartStop(string selectorString, double startFrequency, double stopFrequency);

        /// <summary>
        /// Configures the generation Config according to the WFM file.
        /// </summary>
        /// <param name="filePath">File path to WFM file</param>
        /// <returns>Error code returned from driver</returns>
        int ImportGenerationConfiguration(string filePath);


        /// <summary>
        /// Checks if Measurement is complete yet
        /// </summary>
        /// <returns>Boolean indicating if measurement is done</returns>
        bool IsMeasurementDone();

        /// <summary>
        /// Apply default measurement-enable settings on the instrument.  Should be called prior to any commit operation to ensure
        /// that any attributes left over from a previous RFmx session which affect the measurement-enable state of the current
        /// session are re-normalized
        /// </summary>
        /// <returns>an RFmxStatus value or signals an exception based on an exception policy</returns>
        int EnableDefaultMeasurement();

        /// <summary>
        /// Configures the generation config for AutoLevel and calls AutoLevel on driver and waits for completion.
        /// </summary>
        /// <param name="measurementInterval">The measurement interval.</param>
        /// <param name="measurementBandwidth">The measurement bandwidth.</param>
        void AutoLevel(double measurementInterval, double measurementBandwidth);

        /// <summary>
        /// Gets the selected ports.
        /// </summary>
        /// <param name="selectedPorts">The output string containing the selected ports
        /// as a comma delimited list of RFPort names.</param>
        void GetSelectedPorts(out string selectedPorts);

        /// <summary>
        /// Sends the software edge trigger.
        /// </summary>
        void SendSoftwareEdgeTrigger();

        /// <summary>
        /// Modes that do not support markers inherit these defaults. Each returns status 0 and
        /// reports no peaks.
        /// </summary>
        public int PeakSearch(string selectorString, out int numberOfPeaks) { numberOfPeaks = 0; return 0; } // Defaulting to 0 returning peaks to prevent breakage in existing modes that do not use Marker functionality

        /// <summary>
        /// By default no next peak is found, so a caller that loops on peaksFound stops right away.
        /// </summary>
        public int NextPeak(string selectorString, MarkerPeakSearch markerNextPeak, out bool peaksFound) { peaksFound = false; return 0; }

        /// <summary>
        /// The default location is (0, 0) with success status. Do not read it as a real marker
        /// position.
        /// </summary>
        public int FetchXY(string selectorString, out double xLocation, out double yLocation) { xLocation = 0; yLocation = 0; return 0; }

        /// <summary>
        /// The default accepts the location without doing anything and reports success.
        /// </summary>
        public int ConfigureMarkerXLocation(string selectorString, double xLocation) { return 0; }

        /// <summary>
        /// Like the X location, the default ignores the value and returns 0.
        /// </summary>
        public int ConfigureMarkerYLocation(string selectorString, double yLocation) { return 0; }
    }
}
