/*
 * Defines two immutable holders for self-calibration capability flags, which the JSON converter
 * fills in one pass. SelfCalCapabilities carries the general flags, a duration message, the range
 * power level labels and a nested SelfCalStepsToOmitCapabilities object. That nested object lists
 * which individual calibration steps can be omitted. Both classes only copy constructor arguments
 * into properties with private setters, so code outside the class cannot change them after
 * construction.
 */
using NationalInstruments.InstrumentFramework.RF.Calibration;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    /// <summary>
    /// Values are stored as given, with no validation; a null duration message or a null
    /// steps-to-omit object is kept as null.
    /// </summary>
    internal sealed class SelfCalCapabilities : ISelfCalCapabilities
    {
        public SelfCalCapabilities(bool selfCalRangeSupported,
                            bool selfCalStepsToOmitSupported,
                            bool selfCalRangeStepsToOmitSupported,
                            string selfCalDurationMessage,
                            ISelfCalStepsToOmitCapabilities selfCalStepsToOmitCapabilities,
                            string selfCalRangeMinimumPowerLevelLabel,
                            string selfCalRangeMaximumPowerLevelLabel)
        {
            SelfCalRangeSupported = selfCalRangeSupported;
            SelfCalStepsToOmitSupported = selfCalStepsToOmitSupported;
            SelfCalRangeStepsToOmitSupported = selfCalRangeStepsToOmitSupported;
            SelfCalDurationMessage = selfCalDurationMessage;
            SelfCalStepsToOmitCapabilities = selfCalStepsToOmitCapabilities;
            // The two label strings are filled by the converter from resource strings rather than
            // from the JSON, so they are the same for every product.
            SelfCalRangeMinimumPowerLevelLabel = selfCalRangeMinimumPowerLevelLabel;
            SelfCalRangeMaximumPowerLevelLabel = selfCalRangeMaximumPowerLevelLabel;
        }

        public bool SelfCalRangeSupported { get; private set; }

        public bool SelfCalStepsToOmitSupported { get; private set; }

        public bool SelfCalRangeStepsToOmitSupported { get; private set; }

        public string SelfCalDurationMessage { get; private set; }

        public ISelfCalStepsToOmitCapabilities SelfCalStepsToOmitCapabilities { get; private set; }

        public string SelfCalRangeMinimumPowerLevelLabel { get; private set; }

        public string SelfCalRangeMaximumPowerLevelLabel { get; private set; }
    }

    /// <summary>
    /// Holds eleven step flags. The converter sets ten of them from JSON and always passes false
    /// for the last one, power level accuracy.
    /// </summary>
    internal sealed class SelfCalStepsToOmitCapabilities : ISelfCalStepsToOmitCapabilities
    {
        public SelfCalStepsToOmitCapabilities(bool preselectorAlignmentSupported,
                                       bool gainReferenceSupported,
                                       bool ifFlatnessSupported,
                                       bool digitizerSelfCalSupported,
                                       bool loSelfCalSupported,
                                       bool amplitudeAccuracySupported,
                                       bool residualLOPowerSupported,
                                       bool imageSuppressionSupported,
                                       bool synthesizerAlignmentSupported,
                                       bool dCOffsetSupported,
                                       bool powerLevelAccuracySupported)
        {
            PreselectorAlignmentSupported = preselectorAlignmentSupported;
            GainReferenceSupported = gainReferenceSupported;
            IFFlatnessSupported = ifFlatnessSupported;
            DigitizerSelfCalSupported = digitizerSelfCalSupported;
            LOSelfCalSupported = loSelfCalSupported;
            AmplitudeAccuracySupported = amplitudeAccuracySupported;
            ResidualLOPowerSupported = residualLOPowerSupported;
            ImageSuppressionSupported = imageSuppressionSupported;
            SynthesizerAlignemntSupported = synthesizerAlignmentSupported;
            DCOffsetSupported = dCOffsetSupported;
            PowerLevelAccuracySupported = powerLevelAccuracySupported;
        }

        public bool PreselectorAlignmentSupported { get; private set; }

        public bool GainReferenceSupported { get; private set; }

        public bool IFFlatnessSupported { get; private set; }

        public bool DigitizerSelfCalSupported { get; private set; }

        public bool LOSelfCalSupported { get; private set; }

        public bool AmplitudeAccuracySupported { get; private set; }

        public bool ResidualLOPowerSupported { get; private set; }

        public bool ImageSuppressionSupported { get; private set; }

        public bool SynthesizerAlignemntSupported { get; private set; }

        public bool DCOffsetSupported { get; private set; }

        /// <summary>
        /// Set only through the constructor; when built by the JSON converter this is always false.
        /// </summary>
        public bool PowerLevelAccuracySupported { get; private set; }

    }

}
