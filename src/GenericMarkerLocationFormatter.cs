namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Fallback used for marker units that are not hertz, percent or seconds; its settings never
    /// change.
    /// </summary>
    public sealed class GenericMarkerLocationFormatter : IDoubleFormatter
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
