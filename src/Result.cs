using System;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// This struct is used to decribe a result
    /// </summary>
    public struct Result
    {
        /// <summary>
        /// Name of the result, appended signalName for ScalarMeasurementResults
        /// </summary>
        public string ResultName;

        /// <summary>
        /// Name of the result, unmodified for ScalarMeasurmentResults
        /// </summary>
        public string SnapshotResultName;

        /// <summary>
        /// Indicates whether the result is an array or scalar
        /// </summary>
        public ResultType ResultType;

        /// <summary>
        /// Initializes a new instance of the <see cref="Result"/> with the specified result name and result type
        /// </summary>
        /// <param name="resultName">Name of the result</param>
        /// <param name="resultType">Type of the result (scalar or array)</param>
        public Result(string resultName, ResultType resultType) : this(resultName, resultName, resultType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Result"/> with the specified result name and result type
        /// </summary>
        /// <param name="resultName">Name of the result</param>
        /// <param name="snapshotResultName">Name that should be used when comparing waveform attributes to measurements in the waveform Cache</param>
        /// <param name="resultType">Type of the result (scalar or array)</param>
        public Result(string resultName, string snapshotResultName, ResultType resultType)
        {
            ResultName = resultName;
            SnapshotResultName = snapshotResultName;
            ResultType = resultType;
        }

        /// <summary>
        /// Checks to see if a result is a snapshot
        /// </summary>
        /// <returns>true if so, false if not</returns>
        public bool IsSnapshot()
        {
            // Any result type other than the active result counts as a snapshot.
            return ResultType != ResultType.ActiveResult;
        }

        /// <summary>
        /// Returns a string version of the result
        /// </summary>
        /// <returns>The name of the result</returns>
        public override string ToString()
        {
            return ResultName;
        }

        /// <summary>
        /// Checks equality against another result
        /// </summary>
        /// <param name="other">The result to check equality against</param>
        /// <returns>True iff equal</returns>
        public bool Equals(Result other)
        {
            // Results are equal only when both names and the type match, using ordinal string
            // comparison.
            return other.ResultName == ResultName && other.SnapshotResultName == SnapshotResultName && other.ResultType == ResultType;
        }

        /// <summary>
        /// Checks equality against another object
        /// </summary>
        /// <param name="obj">The object to check equality against</param>
        /// <returns>True iff equal</returns>
        public override bool Equals(object obj)
        {
            if (obj is Result)
            {
                var contents = (Result)obj;
                return this.Equals(contents);
            }

            return false;
        }

        /// <summary>
        /// Calculate hashcode based on result and snapshot result names
        /// </summary>
        /// <returns>The hashcode.</returns>
        public override int GetHashCode()
        {
            // The hash leaves out ResultType, which equality does check. This stays consistent
            // because equal results always give equal hashes. A null name gives a null value to
            // the combiner.
            return Core.HashCodeHelper.CombineHashCodes(this.ResultName?.GetHashCode(), this.SnapshotResultName?.GetHashCode());
        }

        /// <summary>
        /// Checks for equality of two results
        /// </summary>
        public static bool operator ==(Result left, Result right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Checks for inequality of two results
        /// </summary>
        public static bool operator !=(Result left, Result right)
        {
            return !left.Equals(right);
        }
    }
}
