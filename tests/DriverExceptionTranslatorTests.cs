/*
 * Checks how the driver exception translator turns an exception into error info. A message
 * containing a known code gets a project title, one shared-resource code also gets a header before
 * its message, and an unrecognised code keeps the title the caller passed. A null exception yields
 * no info at all.
 */
using System;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal;
using Xunit;
using RFSigAnStrings = NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings;
using RFStrings = NationalInstruments.InstrumentFramework.RF.Resources.Strings;

namespace Tests
{
    public class DriverExceptionTranslatorTests
    {
        private static readonly DriverExceptionTranslator Translator = new DriverExceptionTranslator();

        [Fact]
        public void InvalidValueErrorGetsTheProjectTitle()
        {
            // The code is picked out of the message text, but the message itself is passed through
            // unchanged. Code is expected to be -1, not the number found in the text.
            var info = Translator.ErrorDelegate(new Exception("Error -1074135024 occurred."), "Caller title", null);
            Assert.Equal(RFSigAnStrings.InvalidValueErrorTitle, info.Title);
            Assert.Equal("Error -1074135024 occurred.", info.ShortDescription);
            Assert.Equal(-1, info.Code);
        }

        [Fact]
        public void SharedResourceErrorPutsTheHeaderBeforeTheMessage()
        {
            var info = Translator.ErrorDelegate(new Exception("-1074097852"), "Caller title", null);
            Assert.Equal(RFStrings.SharedResourceInUseErrorTitle, info.Title);
            // The expected description is the header, a blank line, then the original message.
            Assert.Equal(RFStrings.SharedResourceInUseErrorMessageHeader + "\n\n-1074097852", info.ShortDescription);
        }

        [Fact]
        public void UnknownCodeKeepsTheCallersTitle()
        {
            Assert.Equal("Caller title", Translator.ErrorDelegate(new Exception("-1"), "Caller title", null).Title);
            // A null exception gives null, not an empty info record.
            Assert.Null(Translator.ErrorDelegate(null, "Caller title", null));
        }
    }
}
