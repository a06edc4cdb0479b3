using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Provides information regarding the hierarchical grouping for a driver instrument's measurement results.
    /// </summary>
    public abstract class BaseMeasurementResultsFormatter : NationalInstruments.InstrumentFramework.RFSigAn.IMeasurementResultsFormatter
    {
        /// <summary>
        /// Get an object representing an empty formatter with no groupings or sub items.
        /// </summary>
        public static NationalInstruments.InstrumentFramework.RFSigAn.IMeasurementResultsFormatter Empty { get { return new EmptyMeasurementResultsFormatter(); } }

        /// <summary>
        /// Gets if the ViewModel should create a ViewModelAttribute for unavailable attributes.
        /// </summary>
        public virtual bool ShowUnAvailableAttributes
        {
            // Unavailable result attributes are hidden unless a subclass overrides this.
            get { return false; }
        }

        /// <summary>
        /// Gets if the ViewModel should use the performant data grid for array results.
        /// </summary>
        public virtual bool UsePerformantDataGridForArrayResults
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public virtual IEnumerable<string> GetSubgroups(string groupIdentifier)
        {
            // The default formatter has no subgroups, so the base class gives a flat, empty
            // grouping. The Empty formatter relies on this.
            return Enumerable.Empty<string>();
        }

        /// <inheritdoc/>
        public virtual IEnumerable<(string attributeIdentifier, string displayName)> GetAttributeIdentifierAndDisplayNamePairsForSubGroup(string subGroupIdentifier)
        {
            return Enumerable.Empty<(string attributeIdentifier, string displayName)>();
        }

        /// <inheritdoc/>
        public virtual IReadOnlyDictionary<string, IEnumerable<string>> GetResultGroupings()
        {
            // A new empty dictionary is returned on each call, so callers cannot change shared
            // state.
            return new Dictionary<string, IEnumerable<string>>();
        }

        /// <summary>
        /// Gets a list of attribute tags belonging to that sub group.
        /// </summary>
        /// <param name="subGroupIdentifier"></param>
        /// <param name="subGroupDictionary"></param>
        /// <returns></returns>
        protected static IEnumerable<(string attributeIdentifier, string displayName)> GetAttributeIdentifierAndDisplayNamePairsForSubGroup(string subGroupIdentifier, Dictionary<string, List<(string attributeIdentifier, string displayName)>> subGroupDictionary)
        {
            // An unknown subgroup gives an empty sequence rather than an exception. The stored
            // list itself is returned, not a copy.
            if (subGroupDictionary.TryGetValue(subGroupIdentifier, out List<(string attributeIdentifier, string displayName)> allowedTagsList))
            {
                return allowedTagsList;
            }

            return Enumerable.Empty<(string attributeIdentifier, string displayName)>();
        }

        /// <summary>
        /// Overrides nothing, so it uses every base default: no groupings, no subgroups and no
        /// unavailable attributes.
        /// </summary>
        private sealed class EmptyMeasurementResultsFormatter : BaseMeasurementResultsFormatter
        {
        }
    }
}
