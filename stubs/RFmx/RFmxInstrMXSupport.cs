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

            double frequencyScale = 1e9;
            string format = "MA";
            var numbers = new List<double>();
            foreach (var rawLine in File.ReadAllLines(path))
            {
                var line = rawLine.Split('!')[0].Trim();
                if (line.Length == 0)
                {
                    continue;
                }

                var tokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (line.StartsWith("#", StringComparison.Ordinal))
                {
                    foreach (var token in tokens.Select(t => t.TrimStart('#').ToUpperInvariant()).Where(t => t.Length > 0))
                    {
                        switch (token)
                        {
                            case "HZ": frequencyScale = 1; break;
                            case "KHZ": frequencyScale = 1e3; break;
                            case "MHZ": frequencyScale = 1e6; break;
                            case "GHZ": frequencyScale = 1e9; break;
                            case "MA": case "DB": case "RI": format = token; break;
                            case "S": case "R": break;
                            default:
                                if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                                {
                                    throw Malformed(path, $"unsupported option '{token}'");
                                }
                                break;
                        }
                    }
                    continue;
                }

                foreach (var token in tokens)
                {
                    if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                    {
                        throw Malformed(path, $"'{token}' is not a number");
                    }
                    numbers.Add(value);
                }
            }

            if (numbers.Count == 0 || numbers.Count % 9 != 0)
            {
                throw Malformed(path, "a two-port file needs 9 numbers per frequency point");
            }

            int points = numbers.Count / 9;
            // Two-port data order is S11, S21, S12, S22; the transmission term is S21 or S12.
            int pairIndex = orientation == RFmxInstrMXSParameterOrientation.Port2TowardsDut ? 2 : 1;
            var table = new RFmxInstrMXExternalAttenuationTable
            {
                Name = tableName,
                Orientation = orientation,
                Frequencies = new double[points],
                TransmissionMagnitudes = new double[points],
                TransmissionPhasesDegrees = new double[points],
            };
            for (int i = 0; i < points; i++)
            {
                table.Frequencies[i] = numbers[i * 9] * frequencyScale;
                if (i > 0 && table.Frequencies[i] <= table.Frequencies[i - 1])
                {
                    throw Malformed(path, "frequencies must increase");
                }

                double a = numbers[i * 9 + 1 + pairIndex * 2];
                double b = numbers[i * 9 + 2 + pairIndex * 2];
                switch (format)
                {
                    case "RI":
                        table.TransmissionMagnitudes[i] = Math.Sqrt(a * a + b * b);
                        table.TransmissionPhasesDegrees[i] = Math.Atan2(b, a) * 180 / Math.PI;
                        break;
                    case "DB":
                        table.TransmissionMagnitudes[i] = Math.Pow(10, a / 20);
                        table.TransmissionPhasesDegrees[i] = b;
                        break;
                    default:
                        table.TransmissionMagnitudes[i] = a;
                        table.TransmissionPhasesDegrees[i] = b;
                        break;
                }
            }

            return table;
        }

        private static RFmxInstrMXException Malformed(string path, string reason)
        {
            return new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Malformed S-parameter file '{path}': {reason}.");
        }
    }

    internal static class PowerUnitConverter
    {
        /// <summary>Converts through watts: P = V²/R for RMS volts, and Vpp = 2·√2·Vrms for a sine.</summary>
        public static double Convert(double value, RFmxInstrMXPowerUnits unitsIn, RFmxInstrMXPowerUnits unitsOut, double referenceImpedance)
        {
            if (!(referenceImpedance > 0))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Reference impedance must be positive, was {referenceImpedance}.");
            }

            double watts = ToWatts(value, unitsIn, referenceImpedance);
            return FromWatts(watts, unitsOut, referenceImpedance);
        }

        private static double ToWatts(double value, RFmxInstrMXPowerUnits units, double r)
        {
            switch (units)
            {
                case RFmxInstrMXPowerUnits.DBm: return Math.Pow(10, (value - 30) / 10);
                case RFmxInstrMXPowerUnits.DBW: return Math.Pow(10, value / 10);
                case RFmxInstrMXPowerUnits.Watts: return value;
                case RFmxInstrMXPowerUnits.VoltsSquared: return value / r;
                case RFmxInstrMXPowerUnits.Volts: return value * value / r;
                case RFmxInstrMXPowerUnits.VoltsPeakToPeak: return value * value / (8 * r);
                case RFmxInstrMXPowerUnits.DBV: return Square(Math.Pow(10, value / 20)) / r;
                case RFmxInstrMXPowerUnits.DBmV: return Square(Math.Pow(10, value / 20) * 1e-3) / r;
                case RFmxInstrMXPowerUnits.DBuV: return Square(Math.Pow(10, value / 20) * 1e-6) / r;
                default: throw UnknownUnit(units);
            }
        }

        private static double FromWatts(double watts, RFmxInstrMXPowerUnits units, double r)
        {
            bool logarithmic = units == RFmxInstrMXPowerUnits.DBm || units == RFmxInstrMXPowerUnits.DBW || units == RFmxInstrMXPowerUnits.DBV
                || units == RFmxInstrMXPowerUnits.DBmV || units == RFmxInstrMXPowerUnits.DBuV;
            if (watts < 0 || (logarithmic && watts == 0))
            {
                throw new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Power {watts} W cannot be expressed in {units}.");
            }

            double vrms = Math.Sqrt(watts * r);
            switch (units)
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
                default: throw UnknownUnit(units);
            }
        }

        private static double Square(double x) => x * x;

        private static RFmxInstrMXException UnknownUnit(RFmxInstrMXPowerUnits units)
        {
            return new RFmxInstrMXException(RFmxInstrMXException.InvalidValue, $"Unsupported power unit {(int)units}.");
        }
    }
}
