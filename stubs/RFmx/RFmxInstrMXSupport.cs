// Stand-in for the instrument driver's error type, power-unit conversion and S2P de-embedding tables (NationalInstruments.RFmx.InstrMX).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NationalInstruments.RFmx.InstrMX
{
    /// <summary>A driver error. The message carries the error code as text, since callers match codes by substring.</summary>
    public sealed class RFmxInstrMXException : Exception
    {
        public const int InvalidValue = -1074135024;
        public const int InvalidFrequencyRange = -380433;
        public const int InvalidSession = -379900;
        public const int InsufficientPrivilege = -379904;
        public const int Timeout = -380401;
        public const int MeasurementAborted = -380432;
        public const int UnavailableTrace = -380408;
        public const int BitfileNotFound = -63101;

        public RFmxInstrMXException(int errorCode, string description)
            : base($"{description} Error code: {errorCode}.")
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }

    /// <summary>An external attenuation table read from a two-port Touchstone (.s2p) file.</summary>
    public sealed class RFmxInstrMXExternalAttenuationTable
    {
        public string Name { get; internal set; }
        public RFmxInstrMXSParameterOrientation Orientation { get; internal set; }
        /// <summary>Frequencies in hertz, increasing.</summary>
        public double[] Frequencies { get; internal set; }
        /// <summary>Linear magnitude of the transmission term from the DUT side to the instrument side (S21, or S12 when port 2 faces the DUT).</summary>
        public double[] TransmissionMagnitudes { get; internal set; }
        public double[] TransmissionPhasesDegrees { get; internal set; }
        /// <summary>"Nearest", "Linear" or "Spline"; empty until configured.</summary>
        public string Interpolation { get; internal set; } = string.Empty;
        public RFmxInstrMXLinearInterpolationFormat LinearInterpolationFormat { get; internal set; }

        /// <summary>Parses the file: "!" starts a comment, "# unit S format R z" is the option line, data is freq + 8 numbers per point.</summary>
        internal static RFmxInstrMXExternalAttenuationTable FromS2pFile(string tableName, string path, RFmxInstrMXSParameterOrientation orientation)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"S-parameter file not found: '{path}'.");
            }

            var units = new Dictionary<string, double> { ["HZ"] = 1, ["KHZ"] = 1e3, ["MHZ"] = 1e6, ["GHZ"] = 1e9 };
            double frequencyScale = 1e9;
            string format = "MA";
            var numbers = new List<double>();
            foreach (var line in File.ReadAllLines(path).Select(l => l.Split('!')[0].Trim()).Where(l => l.Length > 0))
            {
                var tokens = line.TrimStart('#').Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var token in tokens)
                {
                    string option = token.ToUpperInvariant();
                    if (!line.StartsWith("#", StringComparison.Ordinal))
                    {
                        numbers.Add(double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : throw Malformed(path, $"'{token}' is not a number"));
                    }
                    else if (units.ContainsKey(option))
                    {
                        frequencyScale = units[option];
                    }
                    else if (option == "MA" || option == "DB" || option == "RI")
                    {
                        format = option;
                    }
                    else if (option != "S" && option != "R" && !double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                    {
                        throw Malformed(path, $"unsupported option '{token}'");
                    }
                }
            }

            if (numbers.Count == 0 || numbers.Count % 9 != 0)
            {
                throw Malformed(path, "a two-port file needs 9 numbers per frequency point");
            }

            // Two-port data order is S11, S21, S12, S22; the transmission term is S21, or S12 when port 2 faces the DUT.
            int column = orientation == RFmxInstrMXSParameterOrientation.Port2TowardsDut ? 5 : 3;
            var points = Enumerable.Range(0, numbers.Count / 9).Select(i => numbers.Skip(i * 9).Take(9).ToArray()).ToArray();
            if (points.Zip(points.Skip(1), (previous, next) => next[0] <= previous[0]).Any(decreasing => decreasing))
            {
                throw Malformed(path, "frequencies must increase");
            }

            return new RFmxInstrMXExternalAttenuationTable
            {
                Name = tableName,
                Orientation = orientation,
                Frequencies = points.Select(p => p[0] * frequencyScale).ToArray(),
                TransmissionMagnitudes = points.Select(p => format == "RI" ? Math.Sqrt(p[column] * p[column] + p[column + 1] * p[column + 1])
                    : format == "DB" ? Math.Pow(10, p[column] / 20) : p[column]).ToArray(),
                TransmissionPhasesDegrees = points.Select(p => format == "RI" ? Math.Atan2(p[column + 1], p[column]) * 180 / Math.PI : p[column + 1]).ToArray(),
            };
        }

        private static RFmxInstrMXException Malformed(string path, string reason)
        {
            return new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Malformed S-parameter file '{path}': {reason}.");
        }
    }

    internal static class PowerUnitConverter
    {
        private static readonly RFmxInstrMXPowerUnits[] _logarithmicUnits =
            { RFmxInstrMXPowerUnits.DBm, RFmxInstrMXPowerUnits.DBW, RFmxInstrMXPowerUnits.DBV, RFmxInstrMXPowerUnits.DBmV, RFmxInstrMXPowerUnits.DBuV };

        /// <summary>Converts through watts: P = V²/R for RMS volts, and Vpp = 2·√2·Vrms for a sine.</summary>
        public static double Convert(double value, RFmxInstrMXPowerUnits unitsIn, RFmxInstrMXPowerUnits unitsOut, double r)
        {
            if (!(r > 0))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Reference impedance must be positive, was {r}.");
            }

            double watts;
            switch (unitsIn)
            {
                case RFmxInstrMXPowerUnits.DBm: watts = Math.Pow(10, (value - 30) / 10); break;
                case RFmxInstrMXPowerUnits.DBW: watts = Math.Pow(10, value / 10); break;
                case RFmxInstrMXPowerUnits.Watts: watts = value; break;
                case RFmxInstrMXPowerUnits.VoltsSquared: watts = value / r; break;
                case RFmxInstrMXPowerUnits.Volts: watts = value * value / r; break;
                case RFmxInstrMXPowerUnits.VoltsPeakToPeak: watts = value * value / (8 * r); break;
                case RFmxInstrMXPowerUnits.DBV: watts = Math.Pow(10, value / 10) / r; break;
                case RFmxInstrMXPowerUnits.DBmV: watts = Math.Pow(10, value / 10) * 1e-6 / r; break;
                case RFmxInstrMXPowerUnits.DBuV: watts = Math.Pow(10, value / 10) * 1e-12 / r; break;
                default: throw UnknownUnit(unitsIn);
            }

            if (watts < 0 || (watts == 0 && _logarithmicUnits.Contains(unitsOut)))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Power {watts} W cannot be expressed in {unitsOut}.");
            }

            double vrms = Math.Sqrt(watts * r);
            switch (unitsOut)
            {
                case RFmxInstrMXPowerUnits.DBm: return 10 * Math.Log10(watts) + 30;
                case RFmxInstrMXPowerUnits.DBW: return 10 * Math.Log10(watts);
                case RFmxInstrMXPowerUnits.Watts: return watts;
                case RFmxInstrMXPowerUnits.VoltsSquared: return watts * r;
                case RFmxInstrMXPowerUnits.Volts: return vrms;
                case RFmxInstrMXPowerUnits.VoltsPeakToPeak: return vrms * 2 * Math.Sqrt(2);
                case RFmxInstrMXPowerUnits.DBV: return 20 * Math.Log10(vrms);
                case RFmxInstrMXPowerUnits.DBmV: return 20 * Math.Log10(vrms * 1e3);
                case RFmxInstrMXPowerUnits.DBuV: return 20 * Math.Log10(vrms * 1e6);
                default: throw UnknownUnit(unitsOut);
            }
        }

        private static RFmxInstrMXException UnknownUnit(RFmxInstrMXPowerUnits units)
        {
            return new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Unsupported power unit {(int)units}.");
        }
    }
}
