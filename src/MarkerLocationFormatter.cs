/*
 * Wraps a chosen inner formatter. Each UpdateFormatting first picks that inner formatter from the
 * units label, then passes the value on to it. All four formatting properties read from whichever
 * inner formatter is current, and it is generic until the first update. A formatter of the right
 * type is kept rather than rebuilt, so only a change of unit kind creates a new instance.
 */
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class MarkerLocationFormatter : IDoubleFormatter
    {
        private IDoubleFormatter _formatterStrategy = new GenericMarkerLocationFormatter();

        /// <summary>
        /// These static defaults equal GenericMarkerLocationFormatter's settings: SmartDigits with
        /// 2 digits.
        /// </summary>
        public static DoubleFormattingMode DefaultDigitsMode => DoubleFormattingMode.SmartDigits;
        public static int DefaultNumberOfDigits => 2;

        public DoubleFormattingMode DigitsMode => _formatterStrategy.DigitsMode;
        public MetricValueFormat MetricValueFormat => _formatterStrategy.MetricValueFormat;
        public int NumberOfDigits => _formatterStrategy.NumberOfDigits;
        public bool ShowTrailingZeros => _formatterStrategy.ShowTrailingZeros;

        public void UpdateFormatting(double value, IUnits units)
        {
            UpdateFormatterStrategy(units);
            _formatterStrategy.UpdateFormatting(value, units);
        }

        /// <summary>
        /// Labels are tested in order for Hz, then percent, then seconds, so a label containing
        /// more than one of these takes the first match. Anything else goes back to the generic
        /// formatter. A null units throws when UnitsLabel is read.
        /// </summary>
        private void UpdateFormatterStrategy(IUnits units)
        {
            if (units.UnitsLabel.Contains(Strings.HzLabel))
            {
                if (!(_formatterStrategy is FrequencyFormatter))
                {
                    _formatterStrategy = new FrequencyFormatter();
                }

                return;
            }

            if (units.UnitsLabel.Contains(Strings.PercentLabel))
            {
                if (!(_formatterStrategy is PercentageFormatter))
                {
                    _formatterStrategy = new PercentageFormatter();
                }

                return;
            }

            if (units.UnitsLabel.Contains(Strings.SecondsLabel))
            {
                // SecondsFormatter inherits SINotationWithFixedDigitsFormatter's digit logic
                // unchanged.
                if (!(_formatterStrategy is SecondsFormatter))
                {
                    _formatterStrategy = new SecondsFormatter();
                }

                return;
            }

            if (!(_formatterStrategy is GenericMarkerLocationFormatter))
            {
                _formatterStrategy = new GenericMarkerLocationFormatter();
            }
        }
    }
}
