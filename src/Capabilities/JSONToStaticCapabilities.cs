/*
 * Turns the JSON capability description of one instrument product into an immutable
 * StaticCapabilities object. ConvertJsonToCapabilities parses the text once and reads the
 * top-level identity and version fields itself. It hands each named sub-object to a private helper
 * that builds the matching capability group, then passes all results positionally into the
 * StaticCapabilities constructor. The helpers share no state and can run in any order, but each
 * one reads fixed key names. A missing section, bool key or number key makes the conversion throw;
 * a missing string key yields null, and only the bitfiles folder name falls back to an empty
 * string.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RF.Resources;
using NationalInstruments.InstrumentFramework.RF.Calibration;
using NationalInstruments.InstrumentFramework.RFSigAn;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    /// <summary>
    /// Stateless converter whose only entry point is ConvertJsonToCapabilities, which
    /// StaticCapabilitiesFactory calls once per product ID before caching the result.
    /// </summary>
    internal static class JSONToStaticCapabilities
    {
        /// <summary>
        /// Builds the full capability set from JSON text. JObject.Parse throws on malformed text,
        /// so no partly filled object is ever returned. Example: "Driver Version": 23 gives
        /// DriverVersion 23.0, because the double cast also accepts integer tokens.
        /// </summary>
        public static StaticCapabilities ConvertJsonToCapabilities(string json)
        {
            var capabilitiesJson = JObject.Parse(json);

            // The explicit double and bool casts throw if the key is absent or holds a value that
            // cannot convert, whereas the string casts below return null for an absent key.
            var driverVersion = (double)capabilitiesJson["Driver Version"];
            var formatVersion = (double)capabilitiesJson["Format Version"];
            var driverType = (string)capabilitiesJson["Driver Type"];
            var name = (string)capabilitiesJson["Name"];
            var productID = (string)capabilitiesJson["Product ID"];
            // "Channel List" must be present: a missing key casts to a null JArray, and
            // ConvertJsonToStringArray then fails when it reads Count.
            var channelList = ConvertJsonToStringArray((JArray)capabilitiesJson["Channel List"]);
            bool iviSimulationSupported = (bool)capabilitiesJson["IVI Simulation Supported"];
            var simulationSetup = (string)capabilitiesJson["Simulation Setup"];
            // This is the only optional field. The ?. operator stops on a missing key, and ??
            // turns both a missing key and a JSON null into an empty string, so
            // CustomBitfilesFolderName is never null when built here.
            var customBitfilesFolderName = capabilitiesJson["Custom Bitfiles Folder Name"]?.Value<string>() ?? string.Empty;

            // Each section cast yields null when its key is absent, and the helper then throws on
            // its first lookup; a section holding a non-object value makes the cast itself throw.
            var frequencyCapabilities = ConvertJsonToFrequencyCapabilities((JObject)capabilitiesJson["Frequency Capabilities"]);
            var amplitudeCapabilities = ConvertJsonToAmplitudeCapabilities((JObject)capabilitiesJson["Amplitude Capabilities"]);
            var bandwidthCapabilities = ConvertJsonToBandwidthCapabilities((JObject)capabilitiesJson["Bandwidth Capabilities"]);
            var systemCapabilities = ConvertJsonToSystemCapabilities((JObject)capabilitiesJson["System Capabilities"]);
            // Self-calibration capabilities come from two separate top-level sections, the general
            // one and the steps-to-omit one. Both are passed so the helper can nest the second
            // inside the first.
            var selfCalCapabilities = ConvertJsonToSelfCalCapabilities((JObject)capabilitiesJson["SelfCal Capabilities"], (JObject)capabilitiesJson["SelfCal StepsToOmit Capabilities"]);

            var multiPointNoiseCalibrationCapabilities = ConvertJsonToMultiPointNoiseCalibrationCapabilities((JObject)capabilitiesJson["MultiPoint NoiseCalibration Capabilities"]);

            // Arguments are positional and several share a type (five strings, several interface
            // groups), so their order must match the StaticCapabilities constructor exactly; a
            // swap would still compile and would put values in the wrong properties.
            return new StaticCapabilities(driverVersion,
                                    formatVersion,
                                    driverType,
                                    name,
                                    productID,
                                    channelList,
                                    iviSimulationSupported,
                                    simulationSetup,
                                    customBitfilesFolderName,
                                    frequencyCapabilities,
                                    amplitudeCapabilities,
                                    bandwidthCapabilities,
                                    systemCapabilities,
                                    selfCalCapabilities,
                                    multiPointNoiseCalibrationCapabilities);
        }
        #region Capabilities Parsing Helper Methods
        /// <summary>
        /// Copies a JSON array into a string array of the same length, element by element. An empty
        /// JSON array gives an empty result, and a JSON null element becomes a null entry.
        /// </summary>
        private static string[] ConvertJsonToStringArray(JArray jsonStringArray)
        {
            string[] convertedStringArray = new string[jsonStringArray.Count];
            for (int i = 0; i < jsonStringArray.Count; i++)
            {
                convertedStringArray[i] = (string)jsonStringArray[i];
            }
            return convertedStringArray;
        }
        /// <summary>
        /// Reads three flags. Here and in every helper below, each key must be present with a value
        /// convertible to bool, or the cast throws.
        /// </summary>
        private static IFrequencyCapabilities ConvertJsonToFrequencyCapabilities(JObject frequencyJson)
        {
            return new FrequencyCapabilities((bool)frequencyJson["Downconverter Frequency Offset Supported"],
                                             (bool)frequencyJson["Frequency Settling Supported"],
                                             (bool)frequencyJson["IQ Frequency Offset Supported"]);
        }
        /// <summary>
        /// Reads eleven boolean flags and one string, "Reference Level Units", which is the ninth
        /// argument. The order must follow the AmplitudeCapabilities constructor's parameters, and
        /// the compiler cannot catch two swapped bools.
        /// </summary>
        private static IAmplitudeCapabilities ConvertJsonToAmplitudeCapabilities(JObject amplitudeJson)
        {
            return new AmplitudeCapabilities((bool)amplitudeJson["RF Attenuation Supported"],
                                             (bool)amplitudeJson["Mechanical Attenuation Supported"],
                                             (bool)amplitudeJson["Mixer Level Supported"],
                                             (bool)amplitudeJson["Mixer Level Offset Supported"],
                                             (bool)amplitudeJson["RF Attenuation Step Size Supported"],
                                             (bool)amplitudeJson["IF Output Power Level Offset Supported"],
                                             (bool)amplitudeJson["Amplitude Settling Supported"],
                                             (bool)amplitudeJson["Common Mode Level Supported"],
                                             (string)amplitudeJson["Reference Level Units"],
                                             (bool)amplitudeJson["Reference Level Headroom Supported"],
                                             (bool)amplitudeJson["Deembedding Supported"],
                                             (bool)amplitudeJson["Vector Deembedding Supported"]);
        }
        /// <summary>
        /// The bandwidth group holds a single flag, read from "IF Filter Bandwidth Supported".
        /// </summary>
        private static IBandwidthCapabilities ConvertJsonToBandwidthCapabilities(JObject bandwidthJson)
        {
            return new BandwidthCapabilities((bool)bandwidthJson["IF Filter Bandwidth Supported"]);
        }
        /// <summary>
        /// Reads thirty-four flags in the exact order of the SystemCapabilities constructor
        /// parameters. Adding a flag means adding a key to the JSON and a parameter and property to
        /// the class, then inserting the read here at the same position.
        /// </summary>
        private static ISystemCapabilities ConvertJsonToSystemCapabilities(JObject systemJson)
        {
            return new SystemCapabilities((bool)systemJson["LO Export Enabled Supported"],
                                          (bool)systemJson["LO2 Export Enabled Supported"],
                                          (bool)systemJson["LO Temperature Supported"],
                                          (bool)systemJson["Preamp Enabled Supported"],
                                          (bool)systemJson["Channel Coupling Supported"],
                                          (bool)systemJson["Tuning Speed Supported"],
                                          (bool)systemJson["Preselector Enabled Supported"],
                                          (bool)systemJson["LO Leakage Avoidance Enabled Supported"],
                                          (bool)systemJson["OSP Delay Enabled Supported"],
                                          (bool)systemJson["FFT Width Supported"],
                                          (bool)systemJson["Cleaner Spectrum Supported"],
                                          (bool)systemJson["LO Injection Side Supported"],
                                          (bool)systemJson["LO VCO Frequency Step Size Supported"],
                                          (bool)systemJson["Automatic SG SA Shared LO Supported"],
                                          (bool)systemJson["LO Source Supported"],
                                          (bool)systemJson["Subspan Overlap Supported"],
                                          (bool)systemJson["Spectral Noise Compensation Supported"],
                                          (bool)systemJson["EVM Noise Compensation Supported"],
                                          (bool)systemJson["Shared LO Connection Supported"],
                                          (bool)systemJson["LO Frequency Supported"],
                                          (bool)systemJson["Repeated LO Supported"],
                                          (bool)systemJson["Optimize Path For Signal Bandwidth Supported"],
                                          (bool)systemJson["LO In Power Supported"],
                                          (bool)systemJson["LO Out Power Supported"],
                                          (bool)systemJson["LO PLL Fractional Mode Supported"],
                                          (bool)systemJson["Thermal Correction Headroom Range Supported"],
                                          (bool)systemJson["LO Frequency Step Size Supported"],
                                          (bool)systemJson["RF Highpass Filtering Supported"],
                                          (bool)systemJson["Temperature Read Interval Supported"],
                                          (bool)systemJson["Thermal Correction Temperature Resolution Supported"],
                                          (bool)systemJson["Downconverter Center Frequency Supported"],
                                          (bool)systemJson["Spectrum Analysis Input Supported"],
                                          (bool)systemJson["RFSG Noise Source Type Supported"],
                                          (bool)systemJson["Selected Path Supported"]);
        }
        /// <summary>
        /// Combines the general self-cal section with the nested steps-to-omit object. The range
        /// minimum and maximum power level labels do not come from the JSON; they come from the
        /// shared resource strings, so every product gets the same labels.
        /// </summary>
        private static ISelfCalCapabilities ConvertJsonToSelfCalCapabilities(JObject selfCalJson, JObject selfCalStepsToOmitJson)
        {
            return new SelfCalCapabilities((bool)selfCalJson["Self Cal Range Supported"],
                                           (bool)selfCalJson["Self Cal Steps to Omit Supported"],
                                           (bool)selfCalJson["Self Cal Range Steps to Omit Supported"],
                                           (string)selfCalJson["Self Cal Duration Message"],
                                           ConvertJsonToSelfCalStepsToOmitCapabilities(selfCalStepsToOmitJson),
                                           NationalInstruments.InstrumentFramework.RF.Resources.Strings.MinimumReferenceLevel,
                                           NationalInstruments.InstrumentFramework.RF.Resources.Strings.MaximumReferenceLevel);
        }
        /// <summary>
        /// Ten flags come from the JSON. The eleventh, power level accuracy, is always passed as
        /// false, so no JSON key can turn it on.
        /// </summary>
        private static ISelfCalStepsToOmitCapabilities ConvertJsonToSelfCalStepsToOmitCapabilities(JObject selfCalStepsToOmitJson)
        {
            return new SelfCalStepsToOmitCapabilities((bool)selfCalStepsToOmitJson["Preselector Alignment Supported"],
                                                      (bool)selfCalStepsToOmitJson["Gain Reference Supported"],
                                                      (bool)selfCalStepsToOmitJson["IF Flatness Supported"],
                                                      (bool)selfCalStepsToOmitJson["Digitizer Self Cal Supported"],
                                                      (bool)selfCalStepsToOmitJson["LO Self Cal Supported"],
                                                      (bool)selfCalStepsToOmitJson["Amplitude Accuracy Supported"],
                                                      (bool)selfCalStepsToOmitJson["Residual LO Power Supported"],
                                                      (bool)selfCalStepsToOmitJson["Image Suppression Supported"],
                                                      (bool)selfCalStepsToOmitJson["Synthesizer Alignment Supported"],
                                                      (bool)selfCalStepsToOmitJson["DC Offset Supported"],
                                                      false);
        }
        /// <summary>
        /// Reads three channel-group flags from the multi-point noise calibration section; the key
        /// names start with digits and must match the JSON text exactly.
        /// </summary>
        private static IMultiPointNoiseCalibrationCapabilities ConvertJsonToMultiPointNoiseCalibrationCapabilities(JObject multiPointNoiseCalibrationCapabilities)
        {
         return new MultiPointNoiseCalibrationCapabilities((bool)multiPointNoiseCalibrationCapabilities["2.4G Channels Supported"],
                                                           (bool)multiPointNoiseCalibrationCapabilities["5G Channels Supported"],
                                                           (bool)multiPointNoiseCalibrationCapabilities["6G Channels Supported"]);
        }
        #endregion
    }
}
