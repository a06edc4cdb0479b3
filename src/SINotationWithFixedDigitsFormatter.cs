/*
 * Fixed-digits formatter whose digit count, between 4 and 6 for finite non-zero values, depends on
 * where the value's exponent falls within its group of three decades.
 */
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class SINotationWithFixedDigitsFormatter : IDoubleFormatter
    {
        /// <summary>
        /// Used as the divisor of 3 in both DivRem calls.
        /// </summary>
        private const int NumberOfDigitsAfterDecimal = 3;
        private int _digits;

        private readonly DoubleFormattingMode _digitsMode = DoubleFormattingMode.FixedDigits;
        private readonly bool _showTrailingZeros = true;
        private readonly int _defaultNumberOfDigits = 4;
        private readonly MetricValueFormat _metricValueFormat = MetricValueFormat.FloorWithPlusSign;

        public SINotationWithFixedDigitsFormatter()
        {
            _digits = _defaultNumberOfDigits;
        }

        public DoubleFormattingMode DigitsMode => _digitsMode;
        public MetricValueFormat MetricValueFormat => _metricValueFormat;
        public int NumberOfDigits => _digits;
        public bool ShowTrailingZeros => _showTrailingZeros;

        public void UpdateFormatting(double value, IUnits units)
        {
            _digits = CalculateNumberOfDigits(value);
        }

        /// <summary>
        /// Zero and NaN return 4 early, before log10 is called.
        /// </summary>
        private int CalculateNumberOfDigits(double value)
        {
            var absoluteValue = Math.Abs(value);
            if (double.IsNaN(absoluteValue) || absoluteValue == 0)
            {
                return _defaultNumberOfDigits;
            }
            
            int adjustedExponent = (int)Math.Floor(Math.Log10(absoluteValue));

            // C# remainders keep the sign of the exponent, giving -2 to 2. Adding 3 and taking the
            // remainder again brings the result into 0 to 2. For example, 25000 has exponent 4,
            // giving 1 and then 5 digits. A value of 0.05 has exponent -2, giving -2, then 1, then
            // 5 digits. A value of 500 gives 6 digits.
            Math.DivRem(adjustedExponent, NumberOfDigitsAfterDecimal, out int remainder);
            Math.DivRem(remainder + NumberOfDigitsAfterDecimal, NumberOfDigitsAfterDecimal, out remainder);
            return remainder + _defaultNumberOfDigits;
        }
    }
}
