/*
 * Chooses between two styles for percentages. Magnitudes above 1, or exactly 0, use fixed digits
 * with 3 digits. Smaller fractions use smart digits, and the smaller the value, the more digits it
 * gets.
 */
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public sealed class PercentageFormatter : IDoubleFormatter
    {
        private readonly MetricValueFormat _metricValueFormat;
        private readonly bool _showTrailingZeros = true;
        private readonly int _defaultNumberOfDigits = 3;
        private DoubleFormattingMode _digitsMode = DoubleFormattingMode.FixedDigits;
        private int _digits = 3;

        public DoubleFormattingMode DigitsMode => _digitsMode;
        public MetricValueFormat MetricValueFormat => _metricValueFormat;
        public int NumberOfDigits => _digits;
        public bool ShowTrailingZeros => _showTrailingZeros;

        public void UpdateFormatting(double value, IUnits units)
        {
            var (doubleFormattingMode, numberOfDigits) = CalculateNumberOfDigitsAndDigitsMode(value);

            _digitsMode = doubleFormattingMode;
            _digits = numberOfDigits;
        }

        /// <summary>
        /// Worked example: 0.0042 gives floor(log10) = -3, abs 3, plus 2 = 5 smart digits. A value
        /// of 0.5 gives 1 + 2 = 3. A value of exactly 1 is not above 1, so it gives 0 + 2 = 2 smart
        /// digits.
        /// </summary>
        private (DoubleFormattingMode, int) CalculateNumberOfDigitsAndDigitsMode(double value)
        {
            // if abs(value) is greater than 1, use "standard" 100.0%
            // if abs(value) is 0, use "standard" 0.0%
            // otherwise, use smart digits
            var absValue = Math.Abs(value);
            if (!double.IsNaN(value))
            {
                if (absValue > 1 || absValue == 0)
                {
                    return (DoubleFormattingMode.FixedDigits, 3);
                }

                int numberOfDigits = Math.Abs((int)Math.Floor(Math.Log10(absValue)));
                return (DoubleFormattingMode.SmartDigits, numberOfDigits + 2);
            }

            // For NaN the current mode is kept, but the digit count resets to 3.
            return (_digitsMode, _defaultNumberOfDigits);
        }
    }
}
