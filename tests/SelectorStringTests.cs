/*
 * Checks the selector string helpers. They build a result selector from signal and result names,
 * append port and calibration-plane parts, and remove the signal specifier.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using Xunit;

namespace Tests
{
    public class SelectorStringTests
    {
        [Theory]
        [InlineData("Sig0", "R1", "signal::Sig0/result::R1")]
        [InlineData("SIGNAL::Sig0", "result::R1", "SIGNAL::Sig0/result::R1")]
        [InlineData("", "R1", "result::R1")]
        [InlineData("Sig0", "", "signal::Sig0")]
        public void ResultSelectorJoinsSignalAndResultWithoutEmptyParts(string signal, string result, string expected)
        {
            Assert.Equal(expected, SelectorStringUtility.BuildResultString(signal, result));
        }

        [Fact]
        public void SpecifierIsRemovedFromTheSelector()
        {
            // The port is appended as '/port::rf0'. Removing the signal specifier also removes its
            // slash, leaving only the result and port parts.
            Assert.Equal("result::R1/port::rf0", SelectorStringUtility.RemoveSignalSpecifierFromSelectorString(
                SelectorStringUtility.AppendPortToSelectorString("signal::Sig0/result::R1", "rf0")));
        }

        [Fact]
        public void CalibrationPlaneIsJoinedToTheSelectorLikeTheOtherParts()
        {
            Assert.Equal("signal::Sig0/calplane::A", SelectorStringUtility.AppendCalibrationPlaneToSelectorString("signal::Sig0", "A"));
        }
    }
}
