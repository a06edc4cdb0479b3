namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// State checker class for SubspanOverlap attributes.
    /// </summary>
    public sealed class SubspanOverlapStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Initializes an object of the SubspanOverlapStateChecker class using the value of AutoSubspanOverlap tag string.
        /// </summary>
        public SubspanOverlapStateChecker()
            : base(null)
        {
        }
        /// <summary>
        /// Initializes an object of the SubspanOverlapStateChecker class using the AutoSubspanOverlap attribute.
        /// </summary>
        /// <param name="autoSubspanOverlapAttributeTag">Tag of the AutoSubspanOverlap attribute based on visiblity and availablity of state is implemented.</param>
        public SubspanOverlapStateChecker(string autoSubspanOverlapAttributeTag) : base(autoSubspanOverlapAttributeTag)
        { }

        /// <summary>
        /// Determines availability state value
        /// </summary>
        /// <param name="deviceCapabilities"></param>
        /// <param name="availability">availability state of the attribute</param>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            // Availability depends only on the system capability flag. Visibility and enabled
            // state come from the AutoAttributeStateChecker base, keyed on the auto tag.
            availability = deviceCapabilities.SystemCapabilities.SubspanOverlapSupported;
        }

    }
}
