using System;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This exception indicates that two or more instances of instruments are created with different license
    /// values for features (ex. PNA, PXIe-5600, X31-WiMAX, etc) for a driver
    /// </summary>
    [Serializable]
    public sealed class ReInitializeForOptionStringException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NationalInstruments.InstrumentFramework.RFmx.RFSigAn.ReInitializeForOptionStringException"/> class.
        /// </summary>
        public ReInitializeForOptionStringException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NationalInstruments.InstrumentFramework.RFmx.RFSigAn.ReInitializeForOptionStringException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public ReInitializeForOptionStringException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NationalInstruments.InstrumentFramework.RFmx.RFSigAn.ReInitializeForOptionStringException"/> class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ReInitializeForOptionStringException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
