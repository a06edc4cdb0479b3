using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Represents an exception translator.
    /// </summary>
    public sealed class DriverExceptionTranslator : IExceptionTranslator
    {
        private delegate string ExtendedErrorDescriptionDelegate(JObject jsonElement);

        /// <summary>
        /// Keys are sets of error codes, looked up by reference. Matching therefore happens by
        /// scanning every key, never by indexing with a single code.
        /// </summary>
        private static readonly IDictionary<IEnumerable<string>, string> _errorTitleByCodesDictionary = new Dictionary<IEnumerable<string>, string>()
        {
            {Constants.DriverErrorCodesForInvalidValue, NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings.InvalidValueErrorTitle},
            {Constants.DriverErrorCodesForInvalidFrequencyRange, NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings.InvalidFrequencyRangeErrorTitle},
            {Constants.DriverErrorCodesForSharedResourceInUse, NationalInstruments.InstrumentFramework.RF.Resources.Strings.SharedResourceInUseErrorTitle}
        };

        private static readonly IDictionary<IEnumerable<string>, string> _errorMessageByCodesDictionary = new Dictionary<IEnumerable<string>, string>()
        {
            {Constants.DriverErrorCodesForSharedResourceInUse, NationalInstruments.InstrumentFramework.RF.Resources.Strings.SharedResourceInUseErrorMessageHeader}
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverExceptionTranslator"/> class.
        /// </summary>
        public DriverExceptionTranslator()
        {
            ErrorDelegate = new TranslateErrorDelegate(TranslateRFmxException);
        }

        /// <summary>
        /// Gets the error delegate.
        /// </summary>
        /// <value>The error delegate.</value>
        public TranslateErrorDelegate ErrorDelegate { get; private set; }

        /// <summary>
        /// Returns a value indicating whether the specified exception can be translated.
        /// </summary>
        /// <param name="error">The exception.</param>
        /// <returns>
        /// <c>true</c> if the specified exception can be translated; otherwise, <c>false</c>.
        /// </returns>
        public bool CanTranslate(Exception error)
        {
            // Any non-null exception is accepted. Codes that are not recognised still translate,
            // using the caller's title and the raw message.
            return error != null;
        }

        ///<inheritdoc/>
        public NotificationIdentifier NotificationIdentifier(Exception error)
        {
            return Notifications.DriverExceptionNotificationID;
        }

        /// <summary>
        /// Translates the specified RFmx exception.
        /// </summary>
        /// <param name="rfmxException">The RFmx exception.</param>
        /// <param name="title">The title.</param>
        /// <param name="instrumentMemento">The instrument memento.</param>
        /// <returns>IErrorInformation.</returns>
        public IErrorInformation TranslateRFmxException(Exception rfmxException, string title, IInstrumentInformation instrumentMemento)
        {
            if (rfmxException == null)
            {
                // A null exception produces no error information at all, rather than an empty
                // entry.
                return null;
            }

            string description = rfmxException.Message;

            // This stays empty on every path, so callers always get an empty extended description.
            string extendedDescription = string.Empty;

            // Every matching code group overwrites the title. If an exception matches several
            // groups, the last one enumerated wins. If none match, the caller's title is kept.
            foreach (var errorCodes in _errorTitleByCodesDictionary.Keys)
            {
                if (rfmxException.DoesExceptionContainErrorCode(errorCodes))
                {
                    title = _errorTitleByCodesDictionary[errorCodes];
                }
            }

            foreach (var errorCodes in _errorMessageByCodesDictionary.Keys)
            {
                if (rfmxException.DoesExceptionContainErrorCode(errorCodes))
                {
                    // The header is placed before the driver's own message, with a blank line
                    // between them, so the original text is still shown in full.
                    description = _errorMessageByCodesDictionary[errorCodes] + "\n\n" + rfmxException.Message;
                }
            }

            return new ErrorInformation(title, description, extendedDescription);
        }
    }
}
