using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This class builds the selector string for the instr attributes
    /// based on software context. The base selector string based on
    /// the identifier => "" -> "ligand::0" -> "ligand::0|quadrant::0".
    /// Active signal is also appended to the base selector string if in
    /// control mode -> "signal::SignalConfiguration0 / ligand::0".\
    /// </summary>
    public class InstrSelectorStringBuilder : ISelectorStringBuilder
    {
        /// <summary>
        /// Kept so that GetSelectorString can ask the driver whether this attribute lives in signal
        /// context.
        /// </summary>
        private readonly int _attributeId;

        /// <summary>
        /// Initializes an instance of <see cref="NationalInstruments.InstrumentFramework.RFmx.RFSigAn.InstrSelectorStringBuilder"/>
        /// </summary>
        public InstrSelectorStringBuilder(IDictionary<string, int> baseSelectorStringDictionary, int attributeId)
        {
            this.BaseSelectorStringDictionary = baseSelectorStringDictionary;
            this._attributeId = attributeId;
        }

        /// <summary>
        /// Dictionary with base selector string for different elements. It is field of interest is
        /// iterated to construct the selector string for each element. See one of the implementation
        /// classes of <see cref="NationalInstruments.InstrumentFramework.RFSigAn.ISelectorStringBuilder"/>
        /// to see the dictionary format for each element in the selector string.
        /// </summary>
        public IDictionary<string, int> BaseSelectorStringDictionary { get; }

        /// <summary>
        /// Builds the selector string for querying attribute.
        /// </summary>
        public string GetSelectorString(IDriverOperations driverOperations, SelectorStringActionBuilder stringAppendActions)
        {
            // The cast to IDriverOperationsInternal means this method requires a driverOperations
            // object that implements that interface, or the cast throws.
            var instrSelectorString = ((IDriverOperationsInternal)driverOperations).BuildInstrSelectorString(this.BaseSelectorStringDictionary, stringAppendActions);

            // If the built string already names a signal, it is used as is, so a signal is never
            // prefixed twice.
            if (SelectorStringUtility.ContainsSignalSpecifier(instrSelectorString))
            {
                return instrSelectorString;
            }

            var activeSignalSpecifier = SelectorStringUtility.BuildSignalString(driverOperations.ModeOperations.ActiveSignalName);
            var selectorStringWithSignalContext = SelectorStringUtility.AppendSelectorString(activeSignalSpecifier, instrSelectorString);
            // The active signal is added only when the driver reports that this attribute id is
            // signal scoped. Otherwise the instrument-level string is returned. For example,
            // "ligand::0" becomes "signal::SignalConfiguration0/ligand::0" only for signal-scoped
            // attributes.
            if (!driverOperations.IsSignalContext(selectorStringWithSignalContext, this._attributeId))
            {
                return instrSelectorString;
            }

            return selectorStringWithSignalContext;
        }
    }
}
