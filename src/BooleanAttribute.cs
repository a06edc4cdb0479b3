using InstrRF = NationalInstruments.InstrumentFramework.RF;
using System.Collections.Generic;
using ifx = NationalInstruments.InstrumentFramework.RFSigAn;
using Nirfmx = NationalInstruments.RFmx.InstrMX;
using System.Diagnostics.CodeAnalysis;
using System;
using NationalInstruments.InstrumentFramework.Debug;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
  /// <summary>
  /// Provides functionality to get/set boolean attributes in RFmx.
  /// </summary>
  [SuppressMessage("Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Not annotated byValType because the attribute needs to match device caps")]
  [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Resource manager is shared and is disposed by the host.")]
  public class BooleanAttribute : ifx.BooleanAttribute, IRFmxAttribute
  {
    /// <summary>
    /// Both flags are private so that changes go through setters that mark the attribute dirty;
    /// DeepCopyAttribute copies the fields directly.
    /// </summary>
    private bool _isAuthored;
    private bool _pendingReset;

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanAttribute" /> class.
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
    public BooleanAttribute(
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
      : base(
      AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.ReadOnly, controllerModeAccess),
      updateBehavior,
      new HelpSource("RFSigAn." + tag),
      value,
      InstrumentFramework.Resources.Strings.True,
      InstrumentFramework.Resources.Strings.False,
      availableInMonitorMode)
    {
      // These are assigned after the base constructor runs, so base construction must not read
      // them.
      Identifier = identifier;
      SelectorStringBuilder = selectorStringBuilder;
      ConfigureToRFmx = configureToRFmx;
      ResultOnlyUsage = resultOnlyUsage;
      Label = label;
      Tag = tag;
      Grouping = grouping;
      StateChecker = stateChecker;

      // Setting the properties above must not leave a freshly built attribute marked as changed.
      MarkClean();
    }

    /// <summary>
    /// Gets the Attribute identifier.
    /// </summary>
    /// <value>The identifier.</value>
    public int Identifier { get; private set; }

    /// <summary>
    /// Gets the tag string representing the attribute.
    /// </summary>
    /// <value>The tag.</value>
    public string Tag { get; private set; }

    /// <summary>
    /// Gets the grouping this attribute belongs to.
    /// </summary>
    /// <value>The grouping.</value>
    public string Grouping { get; private set; }

    /// <summary>
    /// Gets the selector string dictionary.
    /// </summary>
    /// <value>The selector string dictionary.</value>
    public System.Collections.Generic.IDictionary<string, int> SelectorStringDictionary
    {
      get { return SelectorStringBuilder.BaseSelectorStringDictionary; }
    }

    /// <summary>
    /// Gets a value indicating whether the attribute should be configured to RFmx.
    /// Set this parameter to false if supporting new features by adding new attributes but these are not yet reflected in driver.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [configure to RFmx]; otherwise, <c>false</c>.
    /// </value>
    public bool ConfigureToRFmx { get; private set; }

    /// <summary>
    /// Gets the serialization key identifying the attribute.
    /// </summary>
    /// <value>The serialization key.</value>
    public string SerializationKey
    {
      // This attribute has no serialization key, so any caller that reads it gets an exception.
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Gets a value indicating whether this attribute is authored.
    /// </summary>
    /// <value><c>true</c> if this attribute is authored; otherwise, <c>false</c>.</value>
    public bool IsAuthored
    {
      get
      {
        return _isAuthored;
      }

      protected set
      {
        // Marks dirty only on an actual change, so repeated authorship queries with the same
        // result do not create spurious changes.
        if (!_isAuthored.Equals(value))
        {
          _isAuthored = value;
          MarkDirty();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the attribute is pending reset.
    /// </summary>
    /// <value><c>true</c> if [pending reset]; otherwise, <c>false</c>.</value>
    protected bool PendingReset
    {
      get
      {
        return _pendingReset;
      }

      set
      {
        // Same rule as IsAuthored: setting the current value again does not mark the attribute
        // dirty.
        if (!_pendingReset.Equals(value))
        {
          _pendingReset = value;
          MarkDirty();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the attribute is a result only attribute.
    /// </summary>
    /// <value>
    ///   <c>true</c> if the attribute participates in loading measurement results only; otherwise, <c>false</c>.
    /// </value>
    protected bool ResultOnlyUsage { get; private set; }

    /// <summary>
    /// Gets or sets the state checker.
    /// </summary>
    /// <value>
    /// The state checker.
    /// </value>
    protected IStateChecker StateChecker { get; set; }

    /// <summary>
    /// Gets the selector string builder.
    /// </summary>
    /// <value>The selector string builder.</value>
    protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

    /// <summary>
    /// Configure the attribute to the IVI.
    /// </summary>
    /// <param name="driverOperations">The driver operations.</param>
    /// <param name="channelParameter">The channel parameter.</param>
    public virtual void Configure(NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
    {
      var driverOperations = (IDriverOperations)hostDriverOperations;
      // Attributes not yet in the driver are never written; Query skips them in the same way.
      if (!ConfigureToRFmx)
      {
        return;
      }

      string selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);
      
      if (PendingReset)
      {
        // The reset is sent to the driver once; clearing the flag afterwards means the next
        // Configure writes CurrentValue again.
        driverOperations.ResetAttribute(SelectorStringDictionary.Keys, selectorString, Identifier);
        PendingReset = false;
      }
      else
      {
        driverOperations.SetBooleanAttribute(selectorString, Identifier, CurrentValue);
      }
    }

    /// <summary>
    /// Query the attribute from the IVI.
    /// </summary>
    /// <param name="driverOperations">The driver operations.</param>
    /// <param name="channelParameter">The channel parameter.</param>
    public virtual void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
    {
      Query(driverOperations, true);
    }

    /// <summary>
    /// Queries the attribute from the IVI.
    /// </summary>
    /// <param name="driverOperations">The driver operations.</param>
    public virtual void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
    {
      Query(driverOperations, false);
    }

    /// <summary>
    /// Queries the authorship.
    /// </summary>
    /// <param name="driverOperations">The driver operations.</param>
    public virtual void QueryAuthorship(NationalInstruments.InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
    {
      // Result-only attributes are never user settings, so authorship stays at its current value.
      if (ResultOnlyUsage)
      {
        return;
      }

      IsAuthored = this.IsUserAuthored(driverOperations, SelectorStringBuilder);
    }

    /// <summary>
    /// Checks the state of the driver attribute.
    /// </summary>
    /// <param name="attributes">The attributes.</param>
    /// <param name="deviceCapabilities">The device capabilities of the driver.</param>
    public virtual void CheckState(System.Collections.Generic.IEnumerable<ifx.IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities)
    {
      bool available;
      bool enabled;

      // The combined check updates available and enabled state first; availability is then
      // computed separately from device capabilities alone and applied last, so it wins.
      StateChecker.CheckState(attributes, deviceCapabilities, out available, out enabled);

      this.UpdateState(available, enabled);

      StateChecker.CheckAvailability(deviceCapabilities, out available);
      this.UpdateAvailability(available);
    }

    /// <summary>
    /// Resets the attribute to default value when next configured.
    /// </summary>
    public void ResetAttribute()
    {
      PendingReset = true;
    }

    /// <summary>
    /// Check whether this attribute requires configure.
    /// </summary>
    /// <param name="attributes">All driver attributes.</param>
    /// <param name="changedAttributes">Changed driver attributes.</param>
    /// <param name="deviceCapabilities">Device capabilities</param>
    /// <param name="driverOperations">The driver operations.</param>
    public virtual void CheckForConfigure(
      IEnumerable<ifx.IDriverAttribute> attributes,
      System.Collections.Generic.IEnumerable<ifx.IDriverAttribute> changedAttributes,
      IDeviceCapabilities deviceCapabilities,
      NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
    {
      bool configureRequired = StateChecker.CheckForConfigure(this, attributes, changedAttributes, deviceCapabilities);
      if (configureRequired)
      {
        Configure(driverOperations);
      }
    }

    /// <summary>
    /// Gets the driver attributes which affect the visibility of the attribute.
    /// </summary>
    /// <param name="attributes">The attributes.</param>
    /// <returns>
    /// Driver attributes.
    /// </returns>
    public IEnumerable<ifx.IDriverAttribute> GetAttributesCausingVisibilityChange(
      IEnumerable<ifx.IDriverAttribute> attributes)
    {
      return StateChecker.GetAttributesCausingVisibilityChange(attributes);
    }

    /// <summary>Collects the data for creation of the scalar measurement item.</summary>
    /// <returns>The data as string.</returns>
    public ifx.IScalarDataItem CollectData()
    {
      return new ifx.ScalarDataItem(Label, CurrentValueAsString);
    }

    /// <summary>
    /// Duplicates the existing attribute.
    /// </summary>
    /// <returns>
    /// Duplicated driver attribute.
    /// </returns>
    /// <exception cref="System.NotSupportedException"></exception>
    ifx.IDriverAttribute ifx.IDriverAttribute.Duplicate()
    {
      // Duplicating through the driver-attribute interface is not supported and always throws.
      throw new System.NotSupportedException();
    }

    /// <summary>Deeps the copy attribute.</summary>
    /// <param name="other">The other.</param>
    [SuppressMessage(
      "Microsoft.Usage",
      "CA2214:DoNotCallOverridableMethodsInConstructors",
      Justification = "DeepCopyAttribute is not overridden")]
    protected override void DeepCopyAttribute(InstrumentFramework.Attribute<bool> other)
    {
      // Throws InvalidCastException if the source attribute is not a BooleanAttribute.
      var otherBooleanAttribute = (BooleanAttribute)other;

      _pendingReset = otherBooleanAttribute._pendingReset;
      _isAuthored = otherBooleanAttribute._isAuthored;

      base.DeepCopyAttribute(other);
    }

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

          driverOperations.GetBooleanAttribute(selectorString, Identifier, out value);
        }
        else
        {
          var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);

          driverOperations.GetDesiredBooleanAttribute(selectorString, Identifier, out value);
        }
      }
      catch (Exception e)
      {
        // Result-only attributes always pass read failures to the caller; the monitor-mode
        // tolerance applies only to settings.
        if (ResultOnlyUsage)
        {
          throw;
        }

        var exceptionType = driverOperations.GetFlagsForMonitorModeException(e);
        if (exceptionType.HasFlag(MonitorModeExceptionFlags.IgnoreException))
        {
          throw;
        }

        // A tolerated failure leaves CurrentValue unchanged instead of writing a default.
        return;
      }

      // Assigned only after a successful read, so a partial failure never overwrites the value.
      CurrentValue = value;
    }
  }
}
