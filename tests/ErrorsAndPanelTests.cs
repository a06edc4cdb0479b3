/*
 * Runs host scripts to check two things. Driver errors must surface under the project's own error
 * titles. The panel command must lay out the tier-one attribute, the attribute groups, and the
 * de-embedding popup wired to the Load S2P button.
 */
using Xunit;
using RFSigAnStrings = NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings;

namespace Tests
{
    public class ErrorsAndPanelTests
    {
        [Fact]
        public void DriverErrorsAreTranslatedToTheProjectTitles()
        {
            // Three errors are provoked in turn. A committed 100 kHz centre frequency should give
            // the frequency range title. A 1 GHz centre with a 5 MHz RBW should give the invalid
            // value title. The last set uses a name that Spectrum_MarkerType does not define and
            // is reported with the plain Error prefix.
            var output = HostTests.Run("device demo", "open simulated", "mode Spectrum",
                "set Spectrum_CenterFrequency 1e5", "commit",
                "set Spectrum_CenterFrequency 1e9", "set Spectrum_RBW 5e6", "commit",
                "set Spectrum_MarkerType Nonsense");

            Assert.Contains($"error: {RFSigAnStrings.InvalidFrequencyRangeErrorTitle}: ", output);
            Assert.Contains($"error: {RFSigAnStrings.InvalidValueErrorTitle}: The RBW", output);
            Assert.Contains("error: Error: 'Nonsense' is not a value of Spectrum_MarkerType", output);
        }

        [Fact]
        public void PanelLaysOutTheTierTwoGroupsAndWiresTheLoadS2PButton()
        {
            var output = HostTests.Run("device demo", "open simulated", "mode Spectrum", "panel");

            Assert.Contains("tier 1: FrequencyReference_Source", output);
            Assert.Contains("group Frequency Reference: FrequencyReference_Source, FrequencyReference_Frequency, ExportingSignals_FrequencyReferenceExportedTerminal", output);
            // The newline after DeembeddingEnabled makes sure the group holds exactly these two
            // attributes.
            Assert.Contains("group De-embedding: DeembeddingCalibrationPlane, DeembeddingEnabled\n", output);
            // The group title has nothing after 'For', and the Load S2P button is expected as the
            // group's last member.
            Assert.Contains("group De-embedding For : DeembeddingAttenuationType, DeembeddingActiveTableName, DeembeddingStatus, DeembeddingLoadS2PFileActionButton", output);
            Assert.Contains("group Frequency: Spectrum_CenterFrequency, Spectrum_Span, Spectrum_RBW", output);
            Assert.Contains("de-embedding popup ", output);
        }
    }
}
