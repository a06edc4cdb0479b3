// Stand-in for the host's value-presentation helpers (NationalInstruments.Controls.Primitives).
using System.Globalization;

namespace NationalInstruments.Controls.Primitives
{
    public sealed class ValuePresenterArgs
    {
        public ValuePresenterArgs(object context, CultureInfo culture)
        {
            Context = context;
            Culture = culture;
        }

        public object Context { get; }

        public CultureInfo Culture { get; }
    }

    /// <summary>Shows a number scaled by an SI prefix.</summary>
    public class SIValueFormatter
    {
        private static readonly string[] Prefixes = { "p", "n", "u", "m", "", "k", "M", "G", "T" };

        public string FormatValueWithoutSIUnit(double value, ValuePresenterArgs args)
        {
            var exponent = value == 0 || double.IsNaN(value) || double.IsInfinity(value) ? 0 : (int)System.Math.Floor(System.Math.Log10(System.Math.Abs(value)) / 3);
            exponent = System.Math.Clamp(exponent, -4, 4);
            return (value / System.Math.Pow(1000, exponent)).ToString("G", args.Culture) + Prefixes[exponent + 4];
        }
    }
}
