/*
 * Exposes the result instances of the active signal as an enum choice, and switches the driver's
 * current result when configured. Query fetches all results for the active signal plus the current
 * result, then replaces the choices and value with them. When there are no results, it installs a
 * single active result with an empty name. CheckState makes the attribute available when there is
 * more than one choice, or exactly one choice and the current value has a non-empty name; it
 * always marks it configurable. QueryUnvalidated repeats Query, and Configure hands CurrentValue
 * to ChangeResult.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines the driver attribute that specifies the names of the active instruments and result instances that were created.
    /// </summary>
    public class ResultNameEnumAttribute : InstrumentFramework.RFSigAn.EnumAttribute<Result>, IDriverAttribute
    {
        private const string ResultNamesAttributeLabel = "Result Name";
		
		/// <summary>
		/// Initializes a new instance of the ResultNameEnumAttribute class.
		/// </summary>
		/// <param name="supportedEnumValuePairs">Mapping of supported enum customer facing strings to the underlying enum value.</param>
		/// <param name="value">Holds the default enum.</param>
		public ResultNameEnumAttribute(IDictionary<Result, IEnumValueInformation> supportedEnumValuePairs, Result value)
            : base(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.Always, new HelpSource("RFSigAn." + ResultNamesAttributeTag), supportedEnumValuePairs, value, true)
        {
            Label = ResultNamesAttributeLabel;
            // Tag is taken from the static property, which also forms the help source name passed
            // to the base constructor.
            Tag = ResultNamesAttributeTag;
			
			MarkClean();
        }

        /// <summary>
        /// Gets the tag that is used to store the Active vs Default flag.
        /// </summary>
        public static string ResultNamesAttributeTag
        {
            get { return "Result_Names"; }
        }

        /// <inheritdoc/>
        public string Tag { get; private set; }

        /// <inheritdoc/>
        public string Grouping { get; private set; }

        /// <inheritdoc/>
        public bool IsAuthored => false;

        /// <inheritdoc/>
        public void Configure(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            ((IDriverOperationsInternal)driverOperations).ChangeResult(CurrentValue);
        }

        /// <inheritdoc/>
        public void Query(InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // When unavailable, the previous choices and value are kept.
            if (!Available)
            {
                return;
            }
            IDriverOperationsInternal internalDriverOperations = (IDriverOperationsInternal)driverOperations;
            
            var allResultsForActiveSignal = internalDriverOperations.GetAllResultsForActiveSignal();
            Result currentResult = internalDriverOperations.GetCurrentResult();
            // With no results, the choices become one active result with an empty name and empty
            // label, which CheckState then reports as unavailable.
            if (!allResultsForActiveSignal.Any())
            {
                var defaultNameResult = new Dictionary<Result, string>();
                defaultNameResult.Add(new Result(string.Empty, ResultType.ActiveResult), string.Empty);
                UpdateSupportedEnumValuePairsAndValue(defaultNameResult, new Result(string.Empty, ResultType.ActiveResult));
                return;
            }
            // Each result is keyed by itself and labelled with its ToString; results that compare
            // equal would make ToDictionary throw ArgumentException.
            UpdateSupportedEnumValuePairsAndValue((allResultsForActiveSignal.ToDictionary(resultName => resultName,
                resultName => resultName.ToString())), currentResult);

        }

		/// <inheritdoc/>
		public void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
		{
			// There is no separate desired-value read; this reuses Query, including its
			// availability check.
			Query(driverOperations);
		}

        /// <inheritdoc/>
        public void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
        }

		/// <inheritdoc/>
		public void CheckState(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
        {
            // Availability is recomputed from the choices installed by the last Query, and
            // configurable is never set to false here.
            bool available = false;
            bool configurable = true;
            
			// Result Names is enabled when there are multiple result names.
			if (SupportedEnumValueInformationPairs.Count > 1)
			{
				available = true;
			}
            else if(SupportedEnumValueInformationPairs.Count == 1)
            {
                // Example: the empty-named single result installed by Query when there are no
                // results stays unavailable, while a single named result becomes available.
                if (CurrentValue.ResultName != string.Empty)
                {
                    available = true;
                }
            }
			
            RFmxAttributeExtensions.UpdateState(this, available, configurable);
        }
        
		/// <inheritdoc/>
		public void ResetAttribute() { throw new System.NotSupportedException(); }

		/// <inheritdoc/>
		public void CheckForConfigure(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes, IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations driverOperations) { }

		/// <inheritdoc/>
		public IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<InstrumentFramework.RFSigAn.IDriverAttribute> attributes)
        {
            // Returns only this attribute and ignores the attributes passed in.
            return new List<InstrumentFramework.RFSigAn.IDriverAttribute>() { this };
        }
    }
}
