/*
 * Sorts driver exceptions into kinds by searching Exception.Message for error-code strings taken
 * from Constants. Each Is… predicate passes one list to DoesExceptionContainErrorCode.
 * GetFlagsForMonitorModeException combines two message checks and one type check into monitor-mode
 * flags. Matching is a plain substring test, so a code found anywhere in the message counts.
 */
using NationalInstruments.InstrumentFramework.Debug;
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public static class ExceptionExtensions
    {
        public static bool IsSessionInvalid(this Exception e)
        {
            return DoesExceptionContainErrorCode(e, Constants.DriverErrorCodesForInvalidSession);
        }

        public static bool IsDebugDisabled(this Exception e)
        {
            return DoesExceptionContainErrorCode(e, Constants.DriverErrorCodesForDebugDisabled);
        }

        public static bool IsInsuffecientPrivilegeException(this Exception e)
        {
            return DoesExceptionContainErrorCode(e, Constants.DriverErrorCodesForInsuffecientPrivilege);
        }

        public static bool IsTimeoutException(this Exception e)
        {
            return DoesExceptionContainErrorCode(e, Constants.DriverErrorCodesForMeasurementTimeout);
        }

        public static bool IsMeasurementAbortedException(this Exception e)
        {
            return DoesExceptionContainErrorCode(e, Constants.DriverErrorCodesForMeasurementAbort);
        }

        public static bool IsUnavailableTraceException(this Exception e)
        {
            return DoesExceptionContainErrorCode(e, Constants.DriverErrorCodesForUnavailableTrace);
        }

        /// <summary>
        /// Any of the listed causes sets both retry and reset, and an invalid session also marks the
        /// session invalid; when none of them match, the default flags are returned. Several
        /// matching causes give the same result as one.
        /// </summary>
        public static MonitorModeExceptionFlags GetFlagsForMonitorModeException(this Exception e)
        {
            // Starts from the enum's zero value; each matching cause adds its bits with |=.
            var flag = default(MonitorModeExceptionFlags);

            // Break after the first hit, because another hit in the same list would set the same
            // bits again.
            foreach (var expectedMessage in Constants.DriverErrorCodesForInvalidSession)
            {
                if (e.Message.Contains(expectedMessage))
                {
                    flag |= MonitorModeExceptionFlags.ForceRetry | MonitorModeExceptionFlags.ForceReset | MonitorModeExceptionFlags.IsSessionInvalidException;

                    break;
                }
            }

            foreach (var expectedMessage in Constants.DriverErrorCodesForInsuffecientPrivilege)
            {
                if (e.Message.Contains(expectedMessage))
                {
                    flag |= MonitorModeExceptionFlags.ForceRetry | MonitorModeExceptionFlags.ForceReset;

                    break;
                }
            }

            // Unlike the two checks above, this one tests the exception's type, so the message
            // content does not matter.
            if (e is DebugControllerModeNotSupportedException)
            {
                flag |= MonitorModeExceptionFlags.ForceRetry | MonitorModeExceptionFlags.ForceReset;
            }

            return flag;
        }

	    /// <summary>
	    /// Returns true on the first code found in the message and false for an empty list. A null
	    /// exception throws when Message is read.
	    /// </summary>
	    public static bool DoesExceptionContainErrorCode(this Exception e, IEnumerable<string> errorCodes)
		{
			foreach (var expectedMessage in errorCodes)
			{
				if (e.Message.Contains(expectedMessage))
				{
					return true;
				}
			}

			return false;
		}
    }
}
