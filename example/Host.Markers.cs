/*
 * Adds the marker, peak-search, software-trigger and auto-level commands: Marker turns a marker
 * index into a selector on the active signal, and each command passes it to the driver operations
 * and prints what it did.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using RFmxOperations = NationalInstruments.InstrumentFramework.RFmx.RFSigAn.IDriverOperations;

namespace Example
{
    public sealed partial class Host
    {
        /// <summary>
        /// Maps the word after a marker index to the driver's next-peak direction; lookups are
        /// case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, MarkerPeakSearch> NextPeakSearches = new Dictionary<string, MarkerPeakSearch>
        {
            { "left", MarkerPeakSearch.NextLeft }, { "right", MarkerPeakSearch.NextRight }, { "next", MarkerPeakSearch.NextHigher },
        };

        static partial void AddMarkerCommands(Dictionary<string, Action<Host, string[]>> commands)
        {
            commands.Add("peak", (host, args) => host.Print($"peak search on {host.Marker(args[0])}", () => host._operations.PeakSearch(host.Marker(args[0]))));
            // An unknown direction throws while the action builds NextPeak's arguments, so
            // NextPeak is not called and Print never writes its message.
            commands.Add("next", (host, args) => host.Print($"next peak {args[1]} on {host.Marker(args[0])}", () => host._operations.NextPeak(host.Marker(args[0]),
                NextPeakSearches.TryGetValue(args[1], out var search) ? search : throw new ArgumentException($"'{args[1]}' is not left, right or next"))));
            // The value uses the invariant culture, so '2.4e9' reads the same on every locale.
            commands.Add("marker", (host, args) => host.ConfigureMarker(host.Marker(args[0]), args[1], double.Parse(args[2], CultureInfo.InvariantCulture)));
            commands.Add("fetch", (host, args) => host.FetchMarker(host.Marker(args[0])));
            commands.Add("trigger", (host, args) => host.SendTrigger(args[0]));
            // Both numbers use the invariant culture and go to AutoLevel in order, the first
            // printed as seconds, the second as hertz.
            commands.Add("autolevel", (host, args) => host.Print($"auto level over {args[0]} s and {args[1]} Hz",
                () => ((RFmxOperations)host._operations).AutoLevel(double.Parse(args[0], CultureInfo.InvariantCulture), double.Parse(args[1], CultureInfo.InvariantCulture))));
        }

        /// <summary>The selector string of marker N on the active signal, as the driver names it ("marker0", "signal::name/marker0").</summary>
        private string Marker(string index) => SelectorStringUtility.AppendSelectorString(
            SelectorStringUtility.BuildSignalString(((RFmxOperations)_operations).ModeOperations.ActiveSignalName),
            "marker" + int.Parse(index, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));

        private void ConfigureMarker(string marker, string axis, double value)
        {
            // The axis must be exactly 'x' or 'y'.
            if (axis == "x")
            {
                _operations.ConfigureMarkerXLocation(marker, value);
            }
            else if (axis == "y")
            {
                _operations.ConfigureMarkerYLocation(marker, value);
            }
            else
            {
                throw new ArgumentException($"'{axis}' is not x or y");
            }

            _output.WriteLine($"{marker} {axis} = {value.ToString(CultureInfo.InvariantCulture)}");
        }

        private void FetchMarker(string marker)
        {
            _operations.FetchXY(marker, out var x, out var y);
            // x prints with the default format while y is rounded to two decimals, so -23.456
            // prints as -23.46.
            _output.WriteLine($"{marker}: x = {x.ToString(CultureInfo.InvariantCulture)}, y = {y.ToString("0.00", CultureInfo.InvariantCulture)}");
        }

        private void SendTrigger(string trigger)
        {
            // Only 'start' and 'advance' send a trigger; any other word throws and nothing is
            // sent.
            if (trigger == "start")
            {
                _operations.SendSoftwareEdgeStartTrigger();
            }
            else if (trigger == "advance")
            {
                _operations.SendSoftwareEdgeAdvanceTrigger();
            }
            else
            {
                throw new ArgumentException($"'{trigger}' is not start or advance");
            }

            _output.WriteLine($"software {trigger} trigger sent");
        }
    }
}
