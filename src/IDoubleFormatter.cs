namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The contract for an attribute value formatter.
    /// </summary>
    public interface IDoubleFormatter
    {
        /// <summary>
        /// Either SignificantDigits or DecimalPlaces
        /// </summary>
        DoubleFormattingMode DigitsMode { get; }

        /// <summary>
        /// The metric value format
        /// </summary>
        /// <value>The <see cref="MetricValueFormat"/> of the current formatter.</value>
        MetricValueFormat MetricValueFormat { get; }

        /// <summary>
        /// Gets the display length of the attribute with the current formatter.
        /// </summary>
        /// <value>The display length of the attribute with the current formatter.</value>
        int NumberOfDigits { get; }

        /// <summary>
        /// Set whether trailing zeros are included.
        /// </summary>
        bool ShowTrailingZeros { get; }

        /// <summary>
        /// Updates the currently stored formatting with settings that are appropriate for the given value and units.
        /// </summary>
        /// <param name="value">Value to use to update display settings.</param>
        /// <param name="units">Units to use to update display settings.</param>
        void UpdateFormatting(double value, IUnits units);
    }
}
