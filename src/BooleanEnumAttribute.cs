using System;
using System.Diagnostics.CodeAnalysis;
using InstrRF = NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.Debug;
using Nirfmx = NationalInstruments.RFmx.InstrMX;
using nirfmxinstr = NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using ifx = NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
  /// <summary>
  /// Provides functionality to get/set boolean enum attributes in RFmx.
  /// </summary>
  [SuppressMessage("Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Not annotated byValType because the attribute needs to match device caps")]
  [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Resource manager is shared and is disposed by the host.")]
  public class BooleanEnumAttribute : BooleanAttribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanEnumAttribute"/> class.
    /// </summary>
    /// <param name="controllerModeAccess">The controller mode access.</param>
    /// <param name="updateBehavior">The update behavior.</param>
    /// <param name="identifier">The identifier.</param>
    /// <param name="selectorStringBuilder">The selector string builder.</param>
    /// <param name="configureToRFmx">Enables configuring of the attribute to the RFmx driver.</param>
    /// <param name="resultOnlyUsage">if set to <c>true</c>, attribute participates in loading of results only.</param>
    /// <param name="label">The label.</param>
    /// <param name="tag">The tag.</param>
    /// <param name="grouping">The grouping.</param>
    /// <param name="stateChecker">The state checker.</param>
    /// <param name="value">The value.</param>
    /// <param name="availableInMonitorMode">Determines whether the attribute is available in monitor mode.</param>
    public BooleanEnumAttribute(
      AttributeAccess controllerModeAccess,
      UpdateBehavior updateBehavior,
      int identifier,
      ISelectorStringBuilder selectorStringBuilder,
      bool configureToRFmx,
      bool resultOnlyUsage,
      string label,
      string tag,
      string grouping,
      IStateChecker stateChecker,
      bool value,
      bool availableInMonitorMode = true)
      : base(controllerModeAccess, updateBehavior, identifier, selectorStringBuilder, configureToRFmx, resultOnlyUsage, label, tag, grouping, stateChecker, value, availableInMonitorMode)
    {
      // The base constructor already marks clean; repeating it here keeps this subclass clean
      // after construction as well.
      MarkClean();
    }

    /// <summary>
    /// Configure the attribute to the RFmx.
    /// </summary>
    /// <param name="driverOperations">The driver operations.</param>
    /// <param name="channelParameter">The channel parameter.</param>
    public override void Configure(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
    {
      var driverOperations = (IDriverOperations)hostDriverOperations;
      if (!ConfigureToRFmx)
      {
        return;
      }

      string selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);

      if (PendingReset)
      {
        driverOperations.ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
        PendingReset = false;
      }
      else
      {
        // The write uses the boolean-enum form, while reads below use the plain boolean getters.
        driverOperations.SetBooleanEnumAttribute(selectorString, Identifier, CurrentValue);
      }
    }

    /// <summary>
    /// Query the attribute from the RFmx.
    /// </summary>
    /// <param name="driverOperations">The driver operations.</param>
    /// <param name="channelParameter">The channel parameter.</param>
    public override void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
    {
      Query(driverOperations, true);
    }

    /// <summary>
    /// Queries the attribute from the RFmx.
    /// </summary>
    /// <param name="driverOperations">The driver operations.</param>
    public override void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
    {
      Query(driverOperations, false);
    }

    /// <summary>
    /// Duplicates the base private Query because that one is private and cannot be called from
    /// here; the two must be kept in step.
    /// </summary>
    private void Query(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, bool isValidated)
    {
      var driverOperations = (IDriverOperations)hostDriverOperations;
      if (!ConfigureToRFmx)
      {
        return;
      }

      if (!Available)
      {
        return;
      }

      bool value;
      try
      {
        if (isValidated)
        {
          var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);

          driverOperations.GetBooleanEnumAttribute(selectorString, Identifier, out value);
        }
        else
        {
          var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);

          driverOperations.GetDesiredBooleanEnumAttribute(selectorString, Identifier, out value);
        }
      }
      catch (Exception e)
      {
        // Result-only attributes always rethrow; other failures are rethrown only when flagged
        // IgnoreException, and otherwise the value is kept.
        if (ResultOnlyUsage)
        {
          throw;
        }

        var exceptionType = driverOperations.GetFlagsForMonitorModeException(e);
        if (exceptionType.HasFlag(MonitorModeExceptionFlags.IgnoreException))
        {
          throw;
        }

        return;
      }

      CurrentValue = value;
    }
  }
}
