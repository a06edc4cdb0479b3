using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Checks the state of the attribute if number of records are set to 1.
    /// </summary>
    public sealed class SingleRepeatedCollectionStateChecker : BaseEnabledStateChecker
    {
        private readonly string[] _countAttributeTags;
        private IEnumerable<IIntegerAttribute> _countAttributes;

        /// <summary>
        /// Initializes a new instance of the SingleRepeatedCollectionStateChecker class.
        /// </summary>
        /// <param name="countAttributeTags">Tags of the count attributes</param>
        public SingleRepeatedCollectionStateChecker(IEnumerable<string> countAttributeTags)
        {
            _countAttributeTags = countAttributeTags.ToArray();
            // This starts with an empty list so the field is never null before the first lookup.
            _countAttributes = new List<IIntegerAttribute>();
        }

        /// <summary>
        /// Initializes a new instance of the SingleRepeatedCollectionStateChecker class.
        /// </summary>
        /// <param name="countAttributeTag">Tag of the count attribute</param>
        public SingleRepeatedCollectionStateChecker(string countAttributeTag)
        {
            _countAttributeTags = new[] { countAttributeTag };
            _countAttributes = new List<IIntegerAttribute>();
        }

        /// <summary>
        /// Return the attribute states depending on the count attribute values.
        /// </summary>
        /// <param name="attributes">Attributes list</param>
        /// <param name="deviceCapabilities">Device capabilities information</param>
        /// <param name="visible">State of the visibility of the attribute</param>
        /// <param name="enabled">State of the enable of the attribute</param>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            
            // The lookup is redone on every call rather than cached, so newly present count
            // attributes are picked up.
            UpdateCountAttributes(attributes);
            foreach (var countAttribute in _countAttributes)
            {
                // Any count other than 1 hides the setting, including 0 and values above 1.
                if (countAttribute.CurrentValue != 1)
                {
                    visible = false;
                    return;
                }
            }

            // When every count is 1, or no count attribute was found at all, the setting is shown.
            visible = true;
        }

        /// <summary>
        /// Returns all the attributes which can change the visibility of the managed attribute
        /// </summary>
        /// <param name="attributes">Attribute list</param>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            UpdateCountAttributes(attributes);

            return _countAttributes.Select(attribute => attribute as IDriverAttribute);
        }

        private void UpdateCountAttributes(IEnumerable<IDriverAttribute> attributes)
        {
            // Tags with no matching attribute are dropped. The query is lazy, so it runs again
            // each time the result is enumerated.
            _countAttributes = _countAttributeTags.Select(tag => attributes.FirstOrDefault(attribute => attribute.Tag.Equals(tag))).Cast<IIntegerAttribute>().Where(countAttribute => countAttribute != null);
        }
    }
}
