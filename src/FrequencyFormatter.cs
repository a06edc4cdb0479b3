/*
 * Fixed-digits formatter whose digit count follows the width of the integer part of the last value
 * given to UpdateFormatting. Mode, trailing zeros and metric format never change, and the units
 * are ignored.
 */
using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class FrequencyFormatter : IDoubleFormatter
    {
        private int _digits;
        private readonly DoubleFormattingMode _digitsMode = DoubleFormattingMode.FixedDigits;
        private readonly bool _showTrailingZeros = true;
        private readonly int _defaultNumberOfDigits = 3;
        private readonly MetricValueFormat _metricValueFormat = MetricValueFormat.FloorWithPlusSign;

        public FrequencyFormatter()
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
        /// Counts digits before the decimal point. For example, 2450 gives floor(log10 2450 + 1) =
        /// floor(4.389) = 4. NaN and magnitudes below 1, including 0, fall back to 3.
        /// </summary>
        private int CalculateNumberOfDigits(double value)
        {
            value = Math.Abs(value);

            if (!double.IsNaN(value) && value >= 1.0)
            {
                return (int)Math.Floor(Math.Log10(value) + 1);
            }

            return _defaultNumberOfDigits;
        }
    }
}
