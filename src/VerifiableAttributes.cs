using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Represents verifiable attributes memento.
    /// </summary>
    public sealed class VerifiableAttributes : IMemento
    {
        /// <summary>
        /// Construct of VerifiableAttributes object.
        /// </summary>
        /// <param name="synchronizedAttributes">List of attributes to synchronize.</param>
        public VerifiableAttributes(IList<IAttribute> synchronizedAttributes)
        {
            // Wraps the caller's list without copying it, so later changes the caller makes to the
            // list still show through this read-only view.
            SynchronizedAttributes = new ReadOnlyCollection<IAttribute>(synchronizedAttributes);
        }

        /// <summary>
        /// List of synchronized attributes.
        /// </summary>
        public IReadOnlyCollection<IAttribute> SynchronizedAttributes { get; }
    }
}
