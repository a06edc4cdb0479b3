using System;
using System.Globalization;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Utility class that will Format the attribute and return the result as a collectible item reported to the data captured Archive Data api
    /// </summary>
    public class DoubleAttributeDataCaptureUtility
    {
        private readonly IDoubleFormatter _doubleFormatter;
        private readonly IDoubleAttribute _doubleAttribute;
        private DoubleFormattingMode _digitsMode;
        private int _numberOfDigits;

        /// <summary>
        /// Contruct with a formatter
        /// </summary>
        /// <param name="doubleAttribute">double Attribute that will be formatted</param>
        /// <param name="doubleFormatter">Formatter to use </param>
        public DoubleAttributeDataCaptureUtility(IDoubleAttribute doubleAttribute, IDoubleFormatter doubleFormatter)
        {
            _doubleAttribute = doubleAttribute;
            _doubleFormatter = doubleFormatter;
            _digitsMode = DoubleFormattingMode.Automatic;
            _numberOfDigits = 3;
        }

        /// <summary>
        /// Constructor that use just the digits mode and the number of digits mode
        /// </summary>
        /// <param name="doubleAttribute">double Attribute that will be formatted</param>
        /// <param name="digitsMode">Attribute formatting mode</param>
        /// <param name="numberOfDigits">Number of digits requested for the formatting</param>
        public DoubleAttributeDataCaptureUtility(IDoubleAttribute doubleAttribute, DoubleFormattingMode digitsMode, int numberOfDigits)
        {
            _doubleAttribute = doubleAttribute;
            _digitsMode = digitsMode;
            _numberOfDigits = numberOfDigits;
            _doubleFormatter = null;
        }

        /// <summary>
        /// Collect the data from the attribute and format the attribute,
        /// it returns the result as a collectible item 
        /// </summary>
        /// <returns>Collectible item for the data capture model</returns>
        public NationalInstruments.InstrumentFramework.RFSigAn.IScalarDataItem CollectData()
        {
            // The label and units come from the attribute itself, so only the value text depends
            // on the chosen formatting mode.
            return new NationalInstruments.InstrumentFramework.RFSigAn.ScalarDataItem(_doubleAttribute.Label, FormatValue(), _doubleAttribute.Units.BaseUnits);
        }

        private string FormatValue()
        {
            return FormatValue(CultureInfo.CurrentCulture);
        }

        private void UpdateValueFormatter()
        {
            // if display format is not valid, then the value will be formatted as is
            if (_doubleFormatter != null)
            { 
                _doubleFormatter.UpdateFormatting(_doubleAttribute.CurrentValue, _doubleAttribute.Units);
                _doubleAttribute.UpdateFormatting(_doubleFormatter.DigitsMode, _doubleFormatter.NumberOfDigits, _doubleFormatter.ShowTrailingZeros);
            }
        }

        private string FormatValue(IFormatProvider culture)
        {
            // Runs before the mode and digit count are read, so the formatter has first seen the
            // current value and units.
            UpdateValueFormatter();
            if (_doubleFormatter != null)
            {
                // With a formatter, its mode and digit count replace the stored fields on every
                // call, so the values given to the second constructor only apply when no formatter
                // is set.
                _digitsMode = _doubleFormatter.DigitsMode;
                _numberOfDigits = _doubleFormatter.NumberOfDigits;
            }

            string valueFormat;
            // Example with value 12.3456: SignificantDigits with 3 gives "12.3",
            // DigitsAfterDecimal with 3 gives "12.346", and Automatic falls back to "F", which
            // uses the culture's default decimal digits (usually two, so "12.35").
            switch (_digitsMode)
            {
                case DoubleFormattingMode.SignificantDigits:
                    // Use 'G', {n} to specify the number of significant digits
                    valueFormat = string.Format("G{0}", _numberOfDigits);
                    break;
                case DoubleFormattingMode.DigitsAfterDecimal:
                    // Use 'F', {n} to specify the number of digits after the decimal point
                    valueFormat = string.Format("F{0}", _numberOfDigits);
                    break;
                default:
                    valueFormat = "F";
                    break;
            }

            // The decimal separator follows the current culture, so archived text can differ
            // between machines with different regional settings.
            return _doubleAttribute.CurrentValue.ToString(valueFormat, culture);
        }
    }
}
