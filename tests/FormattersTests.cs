/*
 * Feeds single values to the frequency, percentage and SI-notation formatters. Each test checks
 * the digit count and digit mode that the formatter picks for those values.
 */
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using Xunit;

namespace Tests
{
    public class FormattersTests
    {
        [Theory]
        [InlineData(2.4e9, 10)]
        [InlineData(0.5, 3)]
        public void FrequencyFormatterKeepsEveryWholeHertzDigit(double value, int digits)
        {
            var formatter = new FrequencyFormatter();
            formatter.UpdateFormatting(value, null);
            Assert.Equal(digits, formatter.NumberOfDigits);
        }

        [Fact]
        public void PercentageFormatterSwitchesToSmartDigitsForSmallFractions()
        {
            var formatter = new PercentageFormatter();
            // A small fraction such as 0.004 switches to smart digits with five digits. A later
            // value of 12 returns to fixed digits with three, so each call sets the mode afresh
            // from the new value.
            formatter.UpdateFormatting(0.004, null);
            Assert.Equal(DoubleFormattingMode.SmartDigits, formatter.DigitsMode);
            Assert.Equal(5, formatter.NumberOfDigits);
            formatter.UpdateFormatting(12, null);
            Assert.Equal(DoubleFormattingMode.FixedDigits, formatter.DigitsMode);
            Assert.Equal(3, formatter.NumberOfDigits);
        }

        [Fact]
        public void SINotationFormatterFollowsTheExponentWithinAGroupOfThree()
        {
            var formatter = new SINotationWithFixedDigitsFormatter();
            // In SI form, 150 and 100 micro both show three integer digits within their group of
            // three exponents, and each gives six digits in all.
            formatter.UpdateFormatting(150, null);
            Assert.Equal(6, formatter.NumberOfDigits);
            formatter.UpdateFormatting(-0.0001, null);
            Assert.Equal(6, formatter.NumberOfDigits);
        }
    }
}
