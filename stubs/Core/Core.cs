// Stand-in for the host's core helpers (NationalInstruments.Core): the members the plug-in calls.
namespace NationalInstruments.Core
{
    public static class HashCodeHelper
    {
        /// <summary>Combines two hash codes; a missing one counts as zero.</summary>
        public static int CombineHashCodes(int? first, int? second) => System.HashCode.Combine(first ?? 0, second ?? 0);
    }
}
