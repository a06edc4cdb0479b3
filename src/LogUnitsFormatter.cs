namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Used for decibel units; smart digits with 2 digits, and it keeps no state between values.
    /// </summary>
    public sealed class LogUnitsFormatter : IDoubleFormatter
    {
        /// <summary>
        /// This field is never assigned, so it keeps the default false; MetricValueFormat keeps its
        /// enum default too.
        /// </summary>
        private readonly bool _showTrailingZeros;
        private readonly MetricValueFormat _metricValueFormat;
        private readonly DoubleFormattingMode _digitsMode = DoubleFormattingMode.SmartDigits;
        private readonly int _digits = 2;

        public DoubleFormattingMode DigitsMode => _digitsMode;
        public MetricValueFormat MetricValueFormat => _metricValueFormat;
        public int NumberOfDigits => _digits;
        public bool ShowTrailingZeros => _showTrailingZeros;

        // No additional update needed since smart digits will be used to select number of digits and metric value.
        public void UpdateFormatting(double value, IUnits units)
        {
        }
    }
}
