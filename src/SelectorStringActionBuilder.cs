using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Holds delegates needed to build a selector string.
    /// </summary>
    public class SelectorStringActionBuilder
    {
        /// <summary>
        /// Delegate that defines a function type used to build a selector string based on instrument attributes.
        /// </summary>
        /// <param name="driverOperations">Driver Operations object.</param>
        /// <param name="selectorStringDictionary">Selector string dictionary.</param>
        /// <param name="selectorString">Selector string.</param>
        public delegate void InstrSelectorStringBuilderDelegate(IDriverOperations driverOperations, IDictionary<string, int> selectorStringDictionary, ref string selectorString);

        /// <summary>
        /// Delegate that defines a function type used to build a selector string based on mode attributes.
        /// </summary>
        /// <param name="driverOperations">Driver Operations object.</param>
        /// <param name="selectorStringDictionary">Selector string dictionary.</param>
        /// <param name="selectorString">Selector string.</param>
        public delegate void ModeSelectorStringBuilderDelegate(Mode.IModeOperations driverOperations, IDictionary<string, int> selectorStringDictionary, ref string selectorString);

        /// <summary>
        /// Internal so only this assembly builds action sets; the enumerables are kept as given and
        /// may be lazy, so they are re-enumerated on each use.
        /// </summary>
        internal SelectorStringActionBuilder(
            IEnumerable<InstrSelectorStringBuilderDelegate> instrSelectorStringAppendActions,
            IEnumerable<ModeSelectorStringBuilderDelegate> modeSelectorStringAppendActions)
        {
            // Either sequence may hold several delegates; each receives the same ref string, so a
            // later delegate can overwrite what an earlier one produced and order matters.
            InstrSelectorStringAppendActions = instrSelectorStringAppendActions;
            ModeSelectorStringAppendActions = modeSelectorStringAppendActions;
        }

        /// <summary>
        /// Instrument delegates that take current instrument selection and update the selector string accordingly.
        /// </summary>
        public IEnumerable<InstrSelectorStringBuilderDelegate> InstrSelectorStringAppendActions { get; }

        /// <summary>
        /// Mode delegates that take current mode selection and update the selector string accordingly.
        /// </summary>
        public IEnumerable<ModeSelectorStringBuilderDelegate> ModeSelectorStringAppendActions { get; }
    }
}
