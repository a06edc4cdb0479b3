/*
 * Runs two HostTests command sequences to check that the VNA driver factory is offered only while
 * its feature toggle is on, and that the simulated demo device then reports its model and the
 * expected de-embedding and frequency reference attributes.
 */
using Xunit;

namespace Tests
{
    public class VnaTests
    {
        private const string Toggle = "InstrumentFramework.Vna.FeatureToggle.VnaInstrument";

        [Fact]
        public void VnaFactoryIsOfferedOnlyWithItsFeatureToggle()
        {
            var off = HostTests.Run($"toggle {Toggle} off", "instrument vna");
            var on = HostTests.Run($"toggle {Toggle} on", "instrument vna", "device demo", "open simulated", "mode Spectrum", "attrs", "close", $"toggle {Toggle} off");

            Assert.Contains("error: Error: no driver factory is offered for NationalInstruments.InstrumentFramework.Vna", off);
            Assert.Contains("device SimulatedVNA: model 31432, Demo-VNA", on);
            foreach (var tag in new[] { "DeembeddingPortName", "DeembeddingActiveTableName", "DeembeddingCalibrationPlane", "DeembeddingStatus", "DeembeddingApplied",
                "DeembeddingAttenuationType", "FrequencyReference_Source", "ExportingSignals_FrequencyReferenceExportedTerminal", "DeembeddingLoadS2PFileActionButton" })
            {
                // The leading newline and the " | " after the tag mean each tag matches only as a
                // whole attribute name at the start of an output line.
                Assert.Contains($"\n{tag} | ", on);
            }
        }
    }
}
