/*
 * Chooses the inner formatter from the formatted units. If they contain the Db resource string it
 * uses LogUnitsFormatter, which has smart digits; otherwise it uses
 * SINotationWithFixedDigitsFormatter. It then passes the value on, and the formatting properties
 * read from the current choice.
 */
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public class PowerLevelFormatter : IDoubleFormatter
    {
        private IDoubleFormatter _formatterStrategy = new SINotationWithFixedDigitsFormatter();

        public DoubleFormattingMode DigitsMode => _formatterStrategy.DigitsMode;
        public MetricValueFormat MetricValueFormat => _formatterStrategy.MetricValueFormat;
        public int NumberOfDigits => _formatterStrategy.NumberOfDigits;
        public bool ShowTrailingZeros => _formatterStrategy.ShowTrailingZeros;

        public void UpdateFormatting(double value, IUnits units)
        {
            UpdateFormatterStrategy(units);
            _formatterStrategy.UpdateFormatting(value, units);
        }

        private void UpdateFormatterStrategy(IUnits units)
        {
            // This checks FormattedUnits, not UnitsLabel as MarkerLocationFormatter does, and the
            // Contains test is case-sensitive.
            if (units.FormattedUnits.Contains(Strings.Db))
            {
                if (!(_formatterStrategy is LogUnitsFormatter))
                {
                    _formatterStrategy = new LogUnitsFormatter();
                }

                return;
            }

            if (!(_formatterStrategy is SINotationWithFixedDigitsFormatter))
            {
                _formatterStrategy = new SINotationWithFixedDigitsFormatter();
            }
        }
    }
}
