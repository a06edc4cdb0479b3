/*
 * Fixed strings for the SFP configuration group, its version labels and the lowest compatible
 * version, exposed read-only through static properties so that every caller shares one spelling of
 * each.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal static class ConfigurationLexicon
    {
        private const string SFPGroupNameKey = "SFP";
        private const string LowestCompatibleSFPVersionLabelKey = "Lowest_Compatible_SFP_Version";
        /// <summary>
        /// Despite the Key suffix, this holds the version value itself rather than a label.
        /// </summary>
        private const string LowestCompatibleSFPVersionKey = "2.3.1";
        private const string SFPVersionLabelKey = "SFP_Version";

        public static string SFPGroupName
        {
            get { return SFPGroupNameKey; }
        }

        public static string LowestCompatibleSFPVersionLabel
        {
            get { return LowestCompatibleSFPVersionLabelKey; }
        }

        public static string LowestCompatibleSFPVersion
        {
            get { return LowestCompatibleSFPVersionKey; }
        }

        public static string SFPVersionLabel
        {
            get { return SFPVersionLabelKey; }
        }
    }
}
