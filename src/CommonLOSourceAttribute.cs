/*
 * Provides a single "LO Source" enum attribute that is not written to RFmx itself, because
 * configureToRFmx is false and its selector builder is empty. Instead, it pushes its value to the
 * per-LO source attributes for LO1 and LO2. Its visibility is driven by a RepeatedLOStateChecker
 * wrapping a check that the LO source specification equals AllLOs. When this attribute appears
 * among the changed attributes, CheckForConfigure copies its value to both LO attributes and
 * configures each one. Query reads only LO1's desired value. The two LO attributes are located by
 * tag and selector dictionary and then cached.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ifx = NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
  [SuppressMessage(
    "Usage",
    "CA2214:DoNotCallOverridableMethodsInConstructors",
    Justification = "Methods are not overriden.")]
  [SuppressMessage(
    "Microsoft.Design",
    "CA1063: ImplementIDisposableCorrectly",
    Justification = "RFmxAttributeBase is IDisposable because it derives " +
    "from IVIAttribute which implements IDisposable.")]
  public class CommonLOSourceAttribute : EnumAttribute<string>
  {
    /// <summary>
    /// Each value is also its own display string; the same dictionary seeds the supported values in
    /// the constructor.
    /// </summary>
    internal static readonly Dictionary<string, string> SupportedEnumValuePairs =
      new Dictionary<string, string>
      {
        { "None", "None" },
        { "Onboard", "Onboard" },
        { "LO_In", "LO_In" },
        { "Secondary", "Secondary" },
        { "SG_SA_Shared", "SG_SA_Shared" },
        { "Automatic_SG_SA_Shared", "Automatic_SG_SA_Shared" }
      };

    internal static readonly string DefaultValue = "Onboard";
    internal static readonly string LOSourceTag = InstrAttributeTag.LOSettings_LOSource.ToString();
    /// <summary>
    /// Driver attribute identifier shared by both per-LO selector builders and by the LO1 query.
    /// </summary>
    internal static readonly int LOSourceIdentifier = 59;

    private static readonly Dictionary<string, int> _baseSelectorStringForLO1 = new Dictionary<string, int>()
    {
      { "InstrSignal", 0 },
      { "LO", 1 }
    };

    /// <summary>
    /// Differs from the LO1 dictionary only in the LO index, 2 instead of 1; this dictionary is
    /// also how the LO2 attribute is found in CacheAttributes.
    /// </summary>
    private static readonly Dictionary<string, int> _baseSelectorStringForLO2 = new Dictionary<string, int>()
    {
      { "InstrSignal", 0 },
      { "LO", 2 }
    };

    private IEnumAttribute<string> _lo1SourceAttribute;
    private IEnumAttribute<string> _lo2SourceAttribute;

    public CommonLOSourceAttribute()
      : base(
        AttributeAccess.ReadWrite,
        UpdateBehavior.ReorderValuesOnColdModify | UpdateBehavior.RevalidateValueOnWarmModify,
        AttributeIdentifiers.None,
        new EmptySelectorStringBuilder(),
        false, // configureToRFmx
        false,
        "LO Source",
        InstrAttributeTag.LO_CommonLOSource.ToString(),
        "Instr Settings",
        new RepeatedLOStateChecker(new EnumValueBasedVisibilityStateChecker<long>(InstrAttributeTag.LO_LOSourceSpecification.ToString(),
            new long[] { LOSourceSpecificationAttribute.AllLOs })),
        ConvertEnumStringPairsToInformationPairs(SupportedEnumValuePairs),
        DefaultValue,
        false, // valByValType
        false)
    {
      MarkClean();
    }

    internal static InstrSelectorStringBuilder StringBuilderForLO1
    {
      // Builds a new selector builder on every access.
      get { return new InstrSelectorStringBuilder(_baseSelectorStringForLO1, LOSourceIdentifier); }
    }

    internal static InstrSelectorStringBuilder StringBuilderForLO2
    {
      get { return new InstrSelectorStringBuilder(_baseSelectorStringForLO2, LOSourceIdentifier); }
    }

    public override void CheckForConfigure(
      IEnumerable<ifx.IDriverAttribute> attributes,
      IEnumerable<ifx.IDriverAttribute> changedAttributes,
      IDeviceCapabilities deviceCapabilities,
      NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
    {
      CacheAttributes(attributes);

      // Only a change to this attribute, matched by tag, causes LO1 and LO2 to be rewritten;
      // changes to other attributes only refresh the cache.
      if (changedAttributes.Any(attribute => attribute.Tag.Equals(Tag)))
      {
        // The value is assigned before Configure so that each LO attribute writes the common
        // value.
        _lo1SourceAttribute.CurrentValue = CurrentValue;
        ((IDriverAttribute)_lo1SourceAttribute).Configure(driverOperations);

        _lo2SourceAttribute.CurrentValue = CurrentValue;
        ((IDriverAttribute)_lo2SourceAttribute).Configure(driverOperations);
      }
    }

    public override void Query(
      NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations,
      IChannelParameters channelParameter = null)
    {
      var driverOperations = (IDriverOperations)hostDriverOperations;
      if (!Available)
      {
        return;
      }

      string value;
      // LO1's desired value stands for the common value; LO2 is not read.
      var selectorString = StringBuilderForLO1.GetSelectorString(driverOperations, SelectorStringUtility.QueryDesiredActions);
      driverOperations.GetDesiredStringAttribute(selectorString, LOSourceIdentifier, out value);

      CurrentValue = value;
    }

    private void CacheAttributes(IEnumerable<ifx.IDriverAttribute> attributes)
    {
      // The null-coalescing lookup runs only while the field is still null. The result is cast to
      // EnumAttribute<string>, so a found attribute of another type would throw.
      _lo1SourceAttribute = (_lo1SourceAttribute ?? (EnumAttribute<string>)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, LOSourceTag, StringBuilderForLO1.BaseSelectorStringDictionary));
      _lo2SourceAttribute = (_lo2SourceAttribute ?? (EnumAttribute<string>)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, LOSourceTag, StringBuilderForLO2.BaseSelectorStringDictionary));
    }
  }
}
