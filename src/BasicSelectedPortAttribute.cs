/*
 * Exposes the instrument's selected RF port as a read-write enum attribute whose list of choices
 * is rebuilt from the driver on each query. Until a query succeeds, the only choice and the
 * default value is a placeholder port named "NoPortSelected". A state checker appended in the
 * constructor makes the attribute's visibility depend on its value differing from that
 * placeholder. Configure either resets the driver attribute or writes the current port name as a
 * string. Query and QueryUnvalidated share one private Query that reads the active port, merges it
 * into the available ports, and replaces the supported values and current value together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NationalInstruments.InstrumentFramework.Debug;
using IfxRF = NationalInstruments.InstrumentFramework.RF;
using Nirfmx = NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
  /// <summary>
  /// Provides functionality to get/set selected port attribute.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Resource manager is shared and is disposed by the host.")]
  public class BasicSelectedPortAttribute : EnumAttribute<NationalInstruments.InstrumentFramework.RF.Port>
  {
    private const string DummyDefaultPortName = "NoPortSelected";
    /// <summary>
    /// Shared placeholder used as the default value, as the sole supported value before any query,
    /// and as the value the appended visibility checker compares against.
    /// </summary>
    private static readonly NationalInstruments.InstrumentFramework.RF.Port _dummyDefaultPort = new NationalInstruments.InstrumentFramework.RF.Port(DummyDefaultPortName);

    /// <summary>
    /// Initializes a new instance of the <see cref="BasicSelectedPortAttribute" /> class.
    /// </summary>
    /// <param name="identifier">The Attribute ID.</param>
    /// <param name="selectorStringBuilder">The selector string builder.</param>
    /// <param name="label">The selected port label.</param>
    /// <param name="tag">The selected port tag.</param>
    /// <param name="configureToRFmx">Enables configuring of the attribute to the RFmx driver.</param>
    /// <param name="visibilityStateCheckers">Visibility state checkers.</param>
    public BasicSelectedPortAttribute(
      int identifier,
      ISelectorStringBuilder selectorStringBuilder,
      string label,
      string tag,
      bool configureToRFmx,
      System.Collections.Generic.IEnumerable<IStateChecker> visibilityStateCheckers)
      : base(AttributeAccess.ReadWrite, UpdateBehavior.ReorderValuesOnColdModify | UpdateBehavior.RevalidateValueOnWarmModify, identifier, selectorStringBuilder, configureToRFmx, false, label, tag, string.Empty, new CompositeStateChecker(visibilityStateCheckers.Append<IStateChecker>(new NonDefaultValueEnumStateChecker<IfxRF.Port>(tag, _dummyDefaultPort))), ConvertEnumStringPairsToInformationPairs(new Dictionary<IfxRF.Port, string>() { { _dummyDefaultPort, DummyDefaultPortName } }), _dummyDefaultPort, true, true)
    {
      // Clears the dirty state so the newly built attribute does not count as changed.
      MarkClean();
    }

    /// <inheritdoc/>
    public override void Configure(
      NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations,
      IChannelParameters channelParameter = null)
    {
      var driverOperations = (IDriverOperations)hostDriverOperations;
      string selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);

      // A pending reset takes precedence over writing the value, and the flag is cleared
      // afterwards so the next Configure writes the value again.
      if (PendingReset)
      {
        driverOperations.ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
        PendingReset = false;
      }
      else
      {
        // The driver receives the port's PortName, not its DisplayAlias.
        driverOperations.SetStringAttribute(
          selectorString,
          Identifier,
          CurrentValue.PortName);
      }
    }

    /// <inheritdoc/>
    public override void Query(
      NationalInstruments.InstrumentFramework.IDriverOperations driverOperations,
      IChannelParameters channelParameter = null)
    {
      Query(driverOperations, true);
    }

    /// <inheritdoc/>
    public override void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
    {
      Query(driverOperations, false);
    }

    /// <inheritdoc/>
    public override void ResetValueToDefault()
    {
      // Clear SupportedEnumValuePairs
      var defaultPort = new Dictionary<IfxRF.Port, string>() { { _dummyDefaultPort, DummyDefaultPortName } };
      // Restores both the supported values and the value to the placeholder alone, so ports from
      // an earlier query do not remain selectable after a reset.
      UpdateSupportedEnumValuePairsAndValue(defaultPort, _dummyDefaultPort);

      base.ResetValueToDefault();
    }

    /// <inheritdoc/>
    public override IUpdateAction CreateUpdateAction(
      object value,
      System.Action completion)
    {
      IfxRF.Port newValue;
      if (value is string)
      {
        string stringValue = (string)value;
        // Case-insensitive match on the port name against the currently supported ports; when
        // nothing matches, FirstOrDefault yields the default pair.
        KeyValuePair<IfxRF.Port, IEnumValueInformation> kvp = SupportedEnumValueInformationPairs.FirstOrDefault(delegate(KeyValuePair<IfxRF.Port, IEnumValueInformation> kvp)
        {
          return string.Equals(stringValue, kvp.Key.PortName, StringComparison.OrdinalIgnoreCase);
        });
        newValue = kvp.Key;
        // A name not in the list still becomes a new Port built from the given string. For
        // example, "rf0/in" picks an existing "RF0/IN" entry, while an unlisted name yields a
        // fresh Port.
        if (kvp.Equals(default(KeyValuePair<IfxRF.Port, IEnumValueInformation>)))
        {
          newValue = new IfxRF.Port(stringValue);
        }
      }
      else
      {
        // Any value that is not a string is cast directly to a Port.
        newValue = (IfxRF.Port)value;
      }

      // The new value is applied only when the update action runs, not when it is created.
      return new UpdateAction(() => CurrentValue = newValue, completion, UpdateBehavior);
    }

    private void Query(
      NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations,
      bool isValidated)
    {
      var driverOperations = (IDriverOperations)hostDriverOperations;
      // An unavailable attribute is not queried and keeps its previous choices and value.
      if (!Available)
      {
        return;
      }

      string[] availablePorts = new string[0];
      ((IDriverOperationsInternal)driverOperations).GetAvailablePorts(ref availablePorts);
      // With no ports reported, the method returns early and leaves the earlier supported values
      // and value unchanged.
      if (availablePorts.Length == 0)
      {
        return;
      }

      try
      {
        string selectorString;
        string activePort;
        // A validated query reads the applied value using QueryActions, while an unvalidated query
        // reads the desired value using QueryDesiredActions.
        if (isValidated)
        {
          selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);
          driverOperations.GetStringAttribute(selectorString, Identifier, out activePort);
        }
        else
        {
          selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);
          driverOperations.GetDesiredStringAttribute(selectorString, Identifier, out activePort);
        }

        // add active port to port list if it's of a unknown type
        if (!availablePorts.Contains(activePort))
        {
          // Ensures the active port appears as a choice even when the driver did not list it.
          availablePorts = availablePorts.Append(activePort).ToArray();
        }

        // Get the enum value pairs of available ports
        var supportedEnumValuePairs = GetAvailablePortEnumValuePairs(availablePorts);

        // Select the port to show and update the supported enum value pairs and value accordingly
        var selectedPort = SelectPort(supportedEnumValuePairs.Keys, activePort);
        // Adds SelectPort's result, with its display alias, if it is not already a key, so the
        // value being set is always among the supported values.
        if (!supportedEnumValuePairs.ContainsKey(selectedPort))
        {
          supportedEnumValuePairs.AddRange(new Dictionary<IfxRF.Port, string>
          {
            { selectedPort, selectedPort.DisplayAlias },
          });
        }

        UpdateSupportedEnumValuePairsAndValue(supportedEnumValuePairs, selectedPort);
      }
      catch (Exception e)
      {
        // The exception is rethrown only when the returned flags include IgnoreException;
        // otherwise it is swallowed and the choices and value stay as they were.
        var exceptionType = driverOperations.GetFlagsForMonitorModeException(e);
        if (exceptionType.HasFlag(MonitorModeExceptionFlags.IgnoreException))
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Maps each port name to a Port keyed to its DisplayAlias, offering the pairs one at a time
    /// through AddRangeIfNew.
    /// </summary>
    private IDictionary<IfxRF.Port, string> GetAvailablePortEnumValuePairs(string[] availablePorts)
    {
      var ports = availablePorts.Select(portName => new IfxRF.Port(portName)).ToArray();
      var portAliases = ports.Select(port => port.DisplayAlias).ToArray();
      var portEnumValuePairs = new Dictionary<IfxRF.Port, string>();
      for (int index = 0; index < ports.Length; index++)
      {
        portEnumValuePairs.AddRangeIfNew(new Dictionary<IfxRF.Port, string>
        {
          { ports[index], portAliases[index] },
        });
      }

      return portEnumValuePairs;
    }

    /// <summary>
    /// Matches by exact, case-sensitive name, unlike CreateUpdateAction. The first match wins; with
    /// no match, a new Port is built from the name.
    /// </summary>
    private IfxRF.Port SelectPort(IEnumerable<IfxRF.Port> ports, string activePortName)
    {
      var matchingPorts = ports.Where(port => port.PortName == activePortName).ToList();
      if (matchingPorts.Count == 0)
      {
        return new IfxRF.Port(activePortName);
      }
      else
      {
        return matchingPorts.First();
      }
    }
  }
}
