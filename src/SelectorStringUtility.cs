using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// A utility class to build selector strings for mode and instrument attributes and perform common
    /// operations on selector strings.
    /// </summary>
    public static class SelectorStringUtility
    {
        /// <summary>
        /// The prefixes are matched case-insensitively with the current culture when deciding
        /// whether to prepend them.
        /// </summary>
        private static readonly string _signalPrefix = "signal::";
        private static readonly string _listPrefix = "list::";
        private static readonly string _resultPrefix = "result::";
        private static readonly string _portPrefix = "port::";
        private static readonly string _calibrationPlanePrefix = "calplane::";
        private static readonly char _separatorString = '/';

        /// <summary>
        /// Cached delegate instances so each property access reuses them instead of allocating new
        /// delegates.
        /// </summary>
        private static readonly SelectorStringActionBuilder.InstrSelectorStringBuilderDelegate _appendMonitorSnapshotString =
                new SelectorStringActionBuilder.InstrSelectorStringBuilderDelegate(AppendMonitorSnapshotString);

        private static readonly SelectorStringActionBuilder.ModeSelectorStringBuilderDelegate _appendSnapshotStringForModeAttributes =
                new SelectorStringActionBuilder.ModeSelectorStringBuilderDelegate(AppendSnapshotStringForModeAttributes);

        /// <summary>
        /// A default implementation of the delegate that defines the set of actions that are needed to append a selector string during QueryDesired.
        /// </summary>
        public static SelectorStringActionBuilder QueryDesiredActions => new SelectorStringActionBuilder(
            EnumerableHelper.ToEnumerable(_appendMonitorSnapshotString),
            EnumerableHelper.ToEnumerable(_appendSnapshotStringForModeAttributes));

        /// <summary>
        /// A default implementation of the delegate that defines the set of actions that are needed to append a selector string during Query.
        /// It appends the selector string for LCC, and then does what is done in QueryDesired.
        /// </summary>
        public static SelectorStringActionBuilder QueryActions => new SelectorStringActionBuilder(
            new List<SelectorStringActionBuilder.InstrSelectorStringBuilderDelegate> { AppendStringForLCC, AppendMonitorSnapshotString },
            EnumerableHelper.ToEnumerable(_appendSnapshotStringForModeAttributes));

        /// <summary>
        /// A default implementation of the delegate that defines the set of actions that are needed to append a selector string during Configure.
        /// </summary>
        public static SelectorStringActionBuilder ConfigureActions => null;

        /// <summary>
        /// A default implementation of the delegate that defines the set of actions that are needed to append a selector string during Write.
        /// </summary>
        public static SelectorStringActionBuilder AuthorshipActions => null;

        /// <summary>
        /// A default implementation of the delegate that defines the set of actions that are needed to append a selector string during Read.
        /// </summary>
        public static SelectorStringActionBuilder FetchActions => null;

        /// <summary>
        /// Given a signal name, returns a signal selector string that can be used with signal related attributes.
        /// If an empty string is passed the method returns an empty string.
        /// </summary>
        /// <param name="signalName">Name of the signal used in the selector string.
        /// An empty string, "" is supported as a signal name, which will be used to query attributes  on the default signal.</param>
        /// <returns>signal selector string.</returns>
        public static string BuildSignalString(string signalName)
        {
            // The empty signalName is supported in RFmx, which will be used to query or configure attributes
            // on the default signal.
            if (signalName.Equals(string.Empty))
            {
                // The empty name is returned unchanged so that it still addresses the default
                // signal instead of becoming a bare "signal::". A null name throws here.
                return signalName;
            }

            if (signalName.StartsWith(_signalPrefix, StringComparison.CurrentCultureIgnoreCase))
            {
                return signalName;
            }

            // A string already addressing a list is passed through without a signal prefix.
            if (ContainsListSpecifier(signalName))
            {
                return signalName;
            }
            else
            {
                // Example: "Sig0" becomes "signal::Sig0"; "SIGNAL::Sig0" is returned unchanged.
                return _signalPrefix + signalName;
            }
        }

        /// <summary>
        /// Given a list name, returns a list selector string that can be used with list related attributes.
        /// </summary>
        /// <param name="listName">Name of the list used in the selector string.</param>
        /// <returns>List selector string.</returns>
        public static string BuildListString(string listName)
        {
            // Empty stays empty; a null name throws.
            if (listName.Equals(string.Empty))
            {
                return listName;
            }

            if (listName.StartsWith(_listPrefix, StringComparison.CurrentCultureIgnoreCase))
            {
                return listName;
            }
            else
            {
                return _listPrefix + listName;
            }
        }

        /// <summary>
        /// Given a signal name and result name returns a signal/result selector string that can be used with result related attributes.
        /// </summary>
        /// <param name="signalName">Name of the signal used in the selector string.</param>
        /// <param name="resultName">Name of the result used in the selector string.</param>
        /// <returns>Signal/Result selector string.</returns>
        public static string BuildResultString(string signalName, string resultName)
        {
            string signalString = BuildSignalString(signalName);
            string resultString = string.Empty;
            // Empty result name leaves just the signal part, since AppendSelectorString then drops
            // the separator.
            if (resultName.Equals(string.Empty))
            {
                resultString = resultName;
            }
            else if (resultName.StartsWith(_resultPrefix, StringComparison.CurrentCultureIgnoreCase))
            {
                resultString = resultName;
            }
            else
            {
                resultString = _resultPrefix + resultName;
            }

            // Example: ("Sig0", "R1") gives "signal::Sig0/result::R1"; ("", "R1") gives
            // "result::R1".
            return AppendSelectorString(signalString, resultString);
        }

        /// <summary>
        /// Appends two strings with a separator.
        /// </summary>
        /// <param name="string1">First string.</param>
        /// <param name="string2">Second string.</param>
        /// <returns>string1/string 2.</returns>
        public static string AppendSelectorString(string string1, string string2)
        {
            // Either side empty returns the other without a separator, so no leading or trailing
            // "/" is produced; both empty returns empty.
            if (string1.Equals(string.Empty))
            {
                return string2;
            }
            else if (string2.Equals(string.Empty))
            {
                return string1;
            }
            else
            {
                return string1 + _separatorString.ToString() + string2;
            }
        }

        /// <summary>
        /// Append the specifier for port to the selector string.
        /// </summary>
        /// <param name="selectorString">The selector string to be appended.</param>
        /// <param name="portName">The name of the port to append.</param>
        /// <returns>The appended selector string.</returns>
        public static string AppendPortToSelectorString(string selectorString, string portName)
        {
            // The prefix is added unconditionally, even if portName already contains it or is
            // empty.
            var portString = _portPrefix + portName;
            return AppendSelectorString(selectorString, portString);
        }

        /// <summary>
        /// Appends the calibration plane name to signal selector string.
        /// </summary>
        /// <param name="selectorString">Selector string.</param>
        /// <param name="calibrationPlaneName">Calibration plane name.</param>
        /// <returns>signal/result/calplane selector string.</returns>
        public static string AppendCalibrationPlaneToSelectorString(string selectorString, string calibrationPlaneName)
        {
            // Joined with a "/" separator, like the other append methods.
            selectorString = AppendSelectorString(selectorString, _calibrationPlanePrefix + calibrationPlaneName);
            return selectorString;
        }

        /// <summary>
        /// Removes "signal::" from a selector string that contains one.
        /// </summary>
        /// <param name="selectorString">Selector string containing the prefix.</param>
        /// <returns>A selector string not containing a specifier.</returns>
        public static string RemoveSignalSpecifierFromSelectorString(string selectorString)
        {
            return RemoveSpecifierFromSelectorString(selectorString, _signalPrefix);
        }

        /// <summary>
        /// Removes a specifier from a selector string.
        /// </summary>
        /// <param name="selectorString">Selector string containing the specifier.</param>
        /// <param name="specifierPrefix">Specifier to remove.</param>
        /// <returns>A selector string not containing the specifier.</returns>
        public static string RemoveSpecifierFromSelectorString(string selectorString, string specifierPrefix)
        {
            // Tokens are dropped when they contain the prefix anywhere, case-sensitively, unlike
            // the case-insensitive prefix checks elsewhere.
            string[] selectorStringSplit = selectorString.Split(_separatorString);
            string selectorStringWithoutSignal = string.Empty;
            foreach (string token in selectorStringSplit)
            {
                if (!token.Contains(specifierPrefix))
                {
                    // Rejoining through AppendSelectorString collapses empty tokens, so "a//b"
                    // comes back as "a/b".
                    selectorStringWithoutSignal = AppendSelectorString(selectorStringWithoutSignal, token);
                }
            }

            return selectorStringWithoutSignal;
        }

                /// <summary>
        /// Returns Signal Name.
        /// </summary>
        /// <param name="qualifiedSignalName">Qualified signal name.</param>
        /// <returns>Signal Name without the signal prefix.</returns>
        public static string GetUnqualifiedSignalName(string qualifiedSignalName)
        {
            // Only the first occurrence is removed; the match need not be at the start.
            return qualifiedSignalName.ReplaceFirstMatch(_signalPrefix, string.Empty);
        }

        /// <summary>
        /// Removes a dictionary entry containing a specifier identifier.
        /// </summary>
        /// <param name="selectorStringDictionary">Selector String Dictionary containing the specifier identifier.</param>
        /// <param name="specifierId">Specifier identifier.</param>
        /// <returns>A Selector String Dictionary based on the specifier identifier.</returns>
        public static IDictionary<string, int> RemoveSpecifierFromSelectorStringDictionary(IDictionary<string, int> selectorStringDictionary, string specifierId)
        {
            // Mutates and returns the same dictionary instance; a missing key is ignored.
            selectorStringDictionary.Remove(specifierId);
            return selectorStringDictionary;
        }

        /// <summary>
        /// Check whether a selector string contains a signal specifier.
        /// </summary>
        /// <param name="selectorString">Selector string to be checked.</param>
        /// <returns>True if the signal specifier is in selector string.</returns>
        public static bool ContainsSignalSpecifier(string selectorString)
        {
            // Checks only the start of the string, so a signal specifier after another token is
            // not detected.
            return selectorString.StartsWith(_signalPrefix, StringComparison.CurrentCultureIgnoreCase);
        }

       /// <summary>
        /// Check whether a selector string contains a list specifier.
        /// </summary>
        /// <param name="selectorString">Selector string to be checked.</param>
        /// <returns>True if the list specifier is in selector string.</returns>
        public static bool ContainsListSpecifier(string selectorString)
        {
            return selectorString.StartsWith(_listPrefix, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Default selector string building function for monitoring snapshot results.
        /// Will configure the selector string with the signal and the snapshot result.
        /// </summary>
        /// <param name="driverOperations">Driver Operations object.</param>
        /// <param name="baseSelectorStringDictionary">Dictionary representing specifiers.</param>
        /// <param name="selectorString">The selector string to be incorporated.</param>
        private static void AppendMonitorSnapshotString(IDriverOperations driverOperations, IDictionary<string, int> baseSelectorStringDictionary, ref string selectorString)
        {
            // Only snapshot results replace the string; otherwise the incoming selector string is
            // left untouched.
            if (driverOperations.ModeOperations.CurrentResult.ResultType == ResultType.MonitoringSnapshot)
            {
                selectorString = BuildResultString(driverOperations.ModeOperations.ActiveSignalName, driverOperations.ModeOperations.CurrentResult.SnapshotResultName);
            }
        }

        /// <summary>
        /// Default selector string builder function for LCC configurations.  Will configure the selector string with just the signal string.
        /// </summary>
        /// <param name="driverOperations">Driver Operations object.</param>
        /// <param name="baseSelectorStringDictionary">Dictionary representing specifiers.</param>
        /// <param name="selectorString">The selector string to be incorporated.</param>
        private static void AppendStringForLCC(IDriverOperations driverOperations, IDictionary<string, int> baseSelectorStringDictionary, ref string selectorString)
        {
            // When LCC is off the selector string is left as it was.
            if (((IDriverOperationsInternal)driverOperations).IsLimitedConfigurationChangeEnabled())
            {
                selectorString = BuildSignalString(driverOperations.ModeOperations.ActiveSignalName);
            }
        }

        /// <summary>
        /// Select string builder delegate for mode attributes. It is up to each viewmodel developer to know whether
        /// the snapshot string needs to be appended to the selector string.
        /// </summary>
        /// <param name="modeOperations">Mode Operations object.</param>
        /// <param name="baseSelectorStringDictionary">Base selector string dictionary.</param>
        /// <param name="selectorString">Selector string.</param>
        private static void AppendSnapshotStringForModeAttributes(Mode.IModeOperations modeOperations, IDictionary<string, int> baseSelectorStringDictionary, ref string selectorString)
        {
            // The mode decides which snapshot specifiers apply and edits the string in place.
            modeOperations.GetSnapshotStringSpecifiers(baseSelectorStringDictionary, ref selectorString);
        }
    }
}
