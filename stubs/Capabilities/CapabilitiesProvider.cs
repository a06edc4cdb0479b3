// Stand-in for the capability provider: returns the capability JSON of a product id from the data file Data/capabilities.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.RFmxCapabilities.Internal
{
    public static class CapabilitiesProvider
    {
        private const string DataFileName = "capabilities.json";
        private static readonly object _lock = new object();
        private static JObject _capabilitiesByProductId;

        /// <summary>
        /// Returns the capability description of the product as JSON text. The data file holds one
        /// object keyed by product id; an id that it does not hold throws KeyNotFoundException.
        /// </summary>
        public static string GetCapabilities(uint productId)
        {
            var entry = LoadDataFile()[productId.ToString()];
            if (entry == null)
            {
                throw new KeyNotFoundException($"No capabilities for product id {productId}.");
            }
            return entry.ToString();
        }

        /// <summary>
        /// Reads Data/capabilities.json next to this assembly once.
        /// </summary>
        private static JObject LoadDataFile()
        {
            lock (_lock)
            {
                if (_capabilitiesByProductId == null)
                {
                    var directory = Path.GetDirectoryName(typeof(CapabilitiesProvider).Assembly.Location);
                    _capabilitiesByProductId = JObject.Parse(File.ReadAllText(Path.Combine(directory, "Data", DataFileName)));
                }
                return _capabilitiesByProductId;
            }
        }
    }
}
