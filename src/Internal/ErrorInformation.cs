/*
 * Holds an error's title, short description and long description for IErrorInformation, fixed at
 * construction because the setters are private.
 */
using NationalInstruments.InstrumentFramework.RFmx.Internal;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
#pragma warning disable CA1812 // Avoid uninstantiated internal classes
    internal sealed class ErrorInformation : IErrorInformation
#pragma warning restore CA1812
    {
        public ErrorInformation(string title, string shortDescription, string longDescription)
        {
            Title = title;
            ShortDescription = shortDescription;
            LongDescription = longDescription;
            // The constructor takes no code, so every instance reports -1.
            Code = -1;
        }

        public string Title { get; private set; }

        public string ShortDescription { get; private set; }

        public string LongDescription { get; private set; }

        public int Code { get; private set; }
    }
}
