/*
 * Decides whether session-information JSON describes any session with a priority above the SFP
 * priority of 0. First the JSON's format compatibility is checked. Then each element of its
 * sessions array is parsed into a SessionInformation, and the result is true if any of them has a
 * higher priority. Null or empty input means no such session exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.MICapabilities.Common.Internal;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal static class SessionInformationUtility
    {
        public static bool DoesHighPrioritySessionExist(string sessionInformationJson)
        {
            if (String.IsNullOrEmpty(sessionInformationJson))
            {
                return false;
            }

            return GetSessionInformationForAllSessions(sessionInformationJson)
                .Any(sessionInformation => DoesHighPrioritySessionExist(sessionInformation));
        }

        private static bool DoesHighPrioritySessionExist(SessionInformation sessionInformation)
        {
            // A session whose JSON lacks the priority key parses to 0 and so does not count as
            // high priority.
            return sessionInformation.SessionPriority > SessionInformation.SfpSessionPriority;
        }

        private static IEnumerable<SessionInformation> GetSessionInformationForAllSessions(string sessionInformationJson)
        {
            IJsonParser jsonParser = null;
            uint formatVersion = 0;
            var sessionInformationForAllSessions = new List<SessionInformation>();
            if (!CanParseSessionInformation(
                sessionInformationJson,
                out jsonParser,
                out formatVersion))
            {
                return sessionInformationForAllSessions;
            }

            // Entries are read by qualified key for each index below the array length; entries
            // that come back null are skipped.
            string qualifiedSessionProperty = "sessions";
            var numberOfSessions = jsonParser.GetArrayLength(qualifiedSessionProperty);

            for (var sessionIndex = 0; sessionIndex < numberOfSessions; sessionIndex++)
            {
                var qualifiedStringForJson = JsonParser.CreateQualifiedStringForJson(qualifiedSessionProperty, sessionIndex);
                var sessionInformation = jsonParser.TryGetValueForKeyOrDefault(qualifiedStringForJson, (object)null);
                if (sessionInformation != null)
                {
                    sessionInformationForAllSessions.Add(new SessionInformation(sessionInformation.ToString()));
                }
            }

            return sessionInformationForAllSessions;
        }

        private static bool CanParseSessionInformation(
            string sessionInformationJson,
            out IJsonParser parser,
            out uint formatVersion)
        {
            parser = null;
            formatVersion = 0;

            // An empty or null value of the the session information indicates
            // that the session information is not enabled and hence the checks below cannot be performed.
            if (String.IsNullOrEmpty(sessionInformationJson))
            {
                return false;
            }

            parser = new JsonParser(sessionInformationJson);
            formatVersion = parser.GetValueForKey<uint>(SessionInformation.FormatVersionProperty);
            // Only the oldest compatible version is compared. JSON whose oldest compatible version
            // is above CurrentFormatVersion (2) throws NotSupportedException. For example,
            // formatVersion 5 with oldest compatible 2 is accepted.
            if (parser.GetValueForKey<uint>(SessionInformation.OldestCompatibleFormatVersionProperty) > SessionInformation.CurrentFormatVersion)
            {
                throw new NotSupportedException(NationalInstruments.InstrumentFramework.Resources.Strings.NewDriverVersionErrorMessage);
            }

            return true;
        }
    }
}
