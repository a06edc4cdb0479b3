using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

    /// <summary>
    /// Helper class to build the selector string for a result that does not support paralleization.
    /// </summary>
    public sealed class SingleElementSelectorStringsBuilder : ISelectorStringsBuilder
    {
        /// <summary>
        /// The dictionary is kept by reference and passed unchanged on every call.
        /// </summary>
        private readonly IDictionary<string, int> _selectorString;

        /// <summary>
        /// Initializes an instance of <see cref="SingleElementSelectorStringsBuilder"/>.
        /// </summary>
        /// <param name="selectorString">Selector string.</param>
        public SingleElementSelectorStringsBuilder(IDictionary<string, int> selectorString)
        {
            _selectorString = selectorString;
        }

        /// <summary>
        /// Updates the internal references to attributes that this builder depends on.
        /// There will only be an update if this builder depends on an attribute that has been passed into the method.
        /// Since there are no dependencies for single element selector string, no operation will be performed,
        /// as there are no dependencies to update regardless of the attribute changes.
        /// </summary>
        /// <param name="attributes">Enumeration of attributes with a new state for which this builder should update its internal state.</param>
        public void UpdateRequiredAttributes(IEnumerable<IDriverAttribute> attributes)
        {
        }

        /// <summary>
        /// Builds the selector strings for all result items.
        /// The result only supports one item, thereby the selector string is built for it and returned
        /// as an array.
        /// </summary>
        /// <param name="driverOperations">Driver Operations object.</param>
        /// <returns>Array of selector strings.</returns>
        public string[] GetSelectorStrings(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            ((IDriverOperationsInternal)driverOperations).ModeOperations.GetSelectorString(_selectorString, out string selectorString);
            // Always exactly one element, whatever the configuration.
            return new string[] { selectorString };
        }
    }
}
