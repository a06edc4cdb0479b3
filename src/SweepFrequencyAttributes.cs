namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// StartFrequencyAttribute object is used to create the Start Frequency attribute for sweeping.
    /// </summary>
    /// <remarks>
    /// If the start frequency's displayed value exceeds its range due to the start frequency's dependency on the center freqeuncy, the start freqeuncy displays the upper/lower limit as appropriate.
    ///         Also if the center frequency's displayed value exceeds its range due to the center frequency's dependency on start and stop frequency, the center frequency displays the upper/lower limit as appropriate.
    /// </remarks>
    public class StartFrequencyAttribute : BaseStartStopFrequencyAttribute
    {
        /// <inheritdoc/>
        public StartFrequencyAttribute(
            ISelectorStringBuilder selectorStringBuilder,
            string label,
            string tag,
            string grouping,
            string stopFrequencyAttributeTag,
            int centerFrequencyIdentifier,
            int spanIdentifier,
            IRangeChecker<double> rangeChecker,
            IDoubleFormatter doubleFormatter)
            : base(selectorStringBuilder, label, tag, grouping, stopFrequencyAttributeTag, centerFrequencyIdentifier, spanIdentifier, rangeChecker, doubleFormatter)
        { }

        /// <summary>
        /// Queries the start and stop frequencies from the driver.
        /// </summary>
        /// <param name="startFrequency">The queried start frequency.</param>
        /// <param name="stopFrequency">>The queried stop frequency.</param>
        protected override void QueryStartStopFrequencies(out double startFrequency, out double stopFrequency)
        {
            // Start is this attribute, stop is the linked attribute; the stop class reverses the
            // roles.
            stopFrequency = DependentStartStopFrequencyAttribute.CurrentValue;
            startFrequency = CurrentValue;
        }

        /// <summary>
        /// Updates the current value of this attribute.
        /// </summary>
        /// <param name="centerFrequency">>The center frequency used to update this attribute's value.</param>
        /// <param name="span">>The span frequency the updated value.</param>
        protected override void UpdateCurrentValue(double centerFrequency, double span)
        {
            // Example: center 2.4e9 and span 100e6 give start 2.35e9.
            CurrentValue = centerFrequency - (span * 0.5);
        }
    }

    /// <summary>
    /// StopFrequencyAttribute object is used to create the Stop Frequency attribute for sweeping.
    /// </summary>
    /// <remarks>
    /// If the stop frequency's displayed value exceeds its range due to the stop frequency's dependency on the center freqeuncy, the stop freqeuncy displays the upper/lower limit as appropriate.
    ///         Also if the center frequency's displayed value exceeds its range due to the center frequency's dependency on start and stop frequency, the center frequency displays the upper/lower limit as appropriate.
    /// </remarks>
    public class StopFrequencyAttribute : BaseStartStopFrequencyAttribute
    {
        /// <inheritdoc/>
        public StopFrequencyAttribute(
            ISelectorStringBuilder selectorStringBuilder,
            string label,
            string tag,
            string grouping,
            string startFrequencyAttributeTag,
            int centerFrequencyIdentifier,
            int spanIdentifier,
            IRangeChecker<double> rangeChecker,
            IDoubleFormatter doubleFormatter)
            : base(selectorStringBuilder, label, tag, grouping, startFrequencyAttributeTag, centerFrequencyIdentifier, spanIdentifier, rangeChecker, doubleFormatter)
        { }

        /// <summary>
        /// Queries the start and stop frequencies from the driver.
        /// </summary>
        /// <param name="startFrequency">The queried start frequency.</param>
        /// <param name="stopFrequency">>The queried stop frequency.</param>
        protected override void QueryStartStopFrequencies(out double startFrequency, out double stopFrequency)
        {
            // Here the linked attribute supplies the start and this one the stop.
            startFrequency = DependentStartStopFrequencyAttribute.CurrentValue;
            stopFrequency = CurrentValue;
        }

        /// <summary>
        /// Updates the current value of this attribute.
        /// </summary>
        /// <param name="centerFrequency">>The center frequency used to update this attribute's value.</param>
        /// <param name="span">>The span frequency the updated value.</param>
        protected override void UpdateCurrentValue(double centerFrequency, double span)
        {
            // Example: center 2.4e9 and span 100e6 give stop 2.45e9.
            CurrentValue = centerFrequency + (span * 0.5);
        }
    }
}
