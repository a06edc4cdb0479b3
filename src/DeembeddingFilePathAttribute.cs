using NationalInstruments.InstrumentFramework.RFSigAn.ViewModel;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System;
using NationalInstruments.InstrumentFramework.RFSigAn.Debug;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Debug;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines a read-only IString attribute that is populated with the DeembeddingFilePath value from the SelectedPortAttribute.
    /// </summary>
    public class DeembeddingFilePathAttribute : StringAttribute
    {
        #region Constants
        /// <summary>
        /// Shown both when the selected port has no file path and before any query has run.
        /// </summary>
        private const string NoFileSpecified = "No File Specified";
        private const string FilePathAttributeLabel = "File Specified In Pin Map";
        #endregion Constants

        #region Fields
        private readonly SelectedPortAttribute _selectedPortAttribute;
        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the DeembeddingFilePathAttribute class.
        /// 
        /// NOTE: There will be one instance of this attribute for each Tag this attribute is used for.
        /// Each instance is backed by the same SelectedPortAttribute, though, and as such we can initialize
        /// its value independent of the Tag for which the instance was constructed.  However, SelectedPortAttribute
        /// relies on our StateChecker to determine whether it should query RFmx for the current value of its
        /// DeembeddingFilePath.  Thus the stateChecker passed in the constructor should be parameterised by Tag
        /// to ensure that this attribute reports as known only for appropriate instruments.  This has the happy
        /// side effect that we don't report the no file specified value before the file has actually been specified.
        /// </summary>
        internal DeembeddingFilePathAttribute(string tag, SelectedPortAttribute selectedPortAttribute, IStateChecker stateChecker)
            : base(AttributeAccess.ReadOnly, UpdateBehavior.GetValueFromDriver, AttributeIdentifiers.None, new EmptySelectorStringBuilder(), false,
                   false, FilePathAttributeLabel, tag, string.Empty, stateChecker, NoFileSpecified, false)
        {
            _selectedPortAttribute = selectedPortAttribute;

            // Construction leaves the attribute clean, so the placeholder value is not seen as a
            // change.
            MarkClean();
        }

        #region Methods
        public override IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            return CreateReadOnlyStringViewModelAttribute(attributeUpdateStrategy, parent, Label, StringControlType.ShortText);
        }

        public override void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            Query(driverOperations);
        }

        public override void QueryUnvalidated(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            Query(driverOperations);
        }

        private void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations)
        {
            if (!Available)
                return;

            try
            {
                // Copies from the shared selected-port attribute instead of the driver, so it is
                // only as current as that attribute's last query. A null or empty path shows the
                // placeholder.
                CurrentValue = String.IsNullOrEmpty(_selectedPortAttribute.CurrentValue.DeembeddingFilePath) ? NoFileSpecified : _selectedPortAttribute.CurrentValue.DeembeddingFilePath;
            }
            catch (Exception e)
            {
                if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(e).HasFlag(MonitorModeExceptionFlags.TemporarilyUnavailable))
                {
                    throw;
                }
            }
        }
        #endregion Methods
    }
}
