/*
 * Resolves a device's model number, optionally refined by the names of associated devices, to a
 * product ID and returns that product's parsed StaticCapabilities. A lookup tries the
 * associated-model table first and falls back to the plain model-number table. Results are cached
 * per product ID in a static dictionary shared by every factory instance. A static lock guards the
 * whole resolve, parse and insert sequence.
 */
using NationalInstruments.RFmxCapabilities.Internal;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities
{
    internal sealed class StaticCapabilitiesFactory
    {
        private static readonly object _cacheLock = new object();
        /// <summary>
        /// The cache is keyed by product ID, not model number, so model numbers that map to the
        /// same ID (30254 and 1982776516 both map to 5) share one entry. Entries are never removed.
        /// </summary>
        private static readonly Dictionary<uint, StaticCapabilities> _cache =
                    new Dictionary<uint, StaticCapabilities>();

        // Map model number to a product id.
        private static readonly Dictionary<ulong, uint> _modelNumberToProductIDMap =
            new Dictionary<ulong, uint>()
            {
                    { 29847, 1 },
                    { 29845, 2 },
                    { 29490, 4 },
                    { 30254, 5 },
                    { 1982776516, 5 },
                    { 30163, 7 },
                    { 30190, 8 },
                    { 30411, 9 },
                    { 30768, 10 },
                    { 30754, 11 },
                    { 31232, 12 },
                    { 31121, 13 },
                    { 31287, 14 },
                    { 31397, 15 },
                    { 31413, 16 },
                    { 31432, 17 },
                    { 31475, 18 }
            };

        // Map model number + associated devices to a product id.
        private static readonly Dictionary<(ulong, IEnumerable<string>), uint> _modelNumberWithAssociatedModelsToProductIDMap =
            new Dictionary<(ulong, IEnumerable<string>), uint>()
            {
                    { (0x7ab5, new string []{ "5585" }), 0x0101 },
                    { (0x7a00, new string []{ "5584" }), 0x0102 },
                    { (0x7ab5, new string []{ "5633" }), 0x0103 },
                    { (0x7ab5, new string []{ "5633", "5544" }), 0x0104 },
                    { (0x7ab5, new string []{ "5633", "5546" }), 0x0105 }
            };


        /// <summary>
        /// The lock is held across the JSON conversion, so concurrent first requests for a product
        /// parse it only once. An exception from the lookup or the parse leaves the cache unchanged
        /// and releases the lock.
        /// </summary>
        public StaticCapabilities GetCapabilities(ulong modelNumber, IEnumerable<string> associatedModelNames)
        {
            lock (_cacheLock)
            {
                var productID = GetProductID(modelNumber, associatedModelNames);

                StaticCapabilities capabilities;
                if (_cache.TryGetValue(productID, out capabilities))
                    return capabilities;
                
                capabilities = JSONToStaticCapabilities.ConvertJsonToCapabilities(CapabilitiesProvider.GetCapabilities(productID));
                _cache.Add(productID, capabilities);
                return capabilities;
            }
        }

        private static uint GetProductID(ulong modelNumber, IEnumerable<string> associatedModelNames)
        {
            if(TryGetProductIDWithAssociatedModels(modelNumber, associatedModelNames, out uint productIDWithAssociatedModels))
            {
                return productIDWithAssociatedModels;
            }
            else
            {
                // The indexer throws KeyNotFoundException for a model number found in neither
                // table.
                return _modelNumberToProductIDMap[modelNumber];
            }
        }

        /// <summary>
        /// A key matches when its model number equals modelNumber and each of its required strings
        /// occurs as a case-sensitive substring of at least one associated name. Null associated
        /// names skip this table entirely, and an empty list matches nothing, because every key
        /// requires at least one string.
        /// </summary>
        private static bool TryGetProductIDWithAssociatedModels(ulong modelNumber, IEnumerable<string> associatedModelNames, out uint productID)
        {
            productID = 0;
            if(associatedModelNames == null)
            {
                return false;
            }

            // Find product ID where model numbers and all associated models match
            var modelNumberAndAssociatedModelMatches = _modelNumberWithAssociatedModelsToProductIDMap.Keys.Where(key =>
                key.Item1 == modelNumber &&
                key.Item2.All(model => associatedModelNames.Any(name => name.Contains(model))));

            // Example: model 0x7ab5 with names containing "5633" and "5544" matches both the
            // one-string key and the two-string key. The longer key wins, giving 0x0104.
            if (modelNumberAndAssociatedModelMatches.Any())
            {
                // Could be multiple matches - use the product ID with the highest number of matched devices
                var modelNumberAndAssociatedModelBestMatch = modelNumberAndAssociatedModelMatches.OrderByDescending(key => key.Item2.Count()).First();
                // The lookup succeeds because the key is the same instance taken from Keys. The
                // tuple holds a string array, which compares by reference, so a newly built array
                // with the same contents would not find the entry.
                productID = _modelNumberWithAssociatedModelsToProductIDMap[modelNumberAndAssociatedModelBestMatch];
                return true;
            }

            return false;

        }
    }
}
