/*
 * Abstract base for double-valued marker location attributes. The constructor stores the
 * identifier, selector builder, range checker, and marker type and trace tags. It then builds a
 * marker location state checker from those tags and a marker location formatter that also backs
 * data capture. Two flags, authorship and pending reset, mark the attribute dirty only when their
 * value changes, and both are copied in DeepCopyAttribute. Subclasses implement configure, query,
 * state, reset and check-for-configure, and can call UpdateValueFormatter to refresh digit
 * formatting.
 */
using NationalInstruments.RFmx.InstrMX;

using System;
using System.Collections.Generic;

using IDriverAttribute = NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public abstract class BaseMarkerLocationAttribute : InstrumentFramework.RFSigAn.DoubleAttribute, IRFmxAttribute, IAttributeDataCapture
    {
        /// <summary>
        /// These four fields only feed MarkerLocationStateChecker. They are assigned in the
        /// constructor before CreateMarkerLocationStateChecker reads them.
        /// </summary>
        private readonly string _markerTypeTag;
        private readonly int _markerTypeValueDeterminingInvisibility;
        private readonly string _markerTraceTag;
        private readonly IDictionary<long, string> _markerTraceToTraceTagDictionary;
        private readonly DoubleAttributeDataCaptureUtility _dataCaptureUtility;
        private IDoubleFormatter _markerLocationFormatter;

        private bool _isAuthored;
        private bool _pendingReset;

        public abstract void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null);

        public abstract void Query(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null);

        public abstract void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities);

        public abstract void ResetAttribute();

        public abstract void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations hostDriverOperations);

        /// <summary>
        /// Monitor-mode access is always None. The base receives negative and positive infinity as
        /// bounds, plus a unitless metric formatter using MarkerLocationFormatter's default digits
        /// mode and digit count.
        /// </summary>
        protected BaseMarkerLocationAttribute(AttributeAccess controllerModeAccess, UpdateBehavior updateBehavior, int identifier, ISelectorStringBuilder selectorStringBuilder, bool configureToRFmx, string label, string tag, string grouping, double value, IRangeChecker<double> rangeChecker, string markerTypeTag, int markerTypeValueDeterminingInvisibility, string markerTraceTag, IDictionary<long, string> markerTraceToTraceTagDictionary)
            : base(AttributeUtility.GetAttributeAccessBehavior(AttributeAccess.None, controllerModeAccess), updateBehavior, new HelpSource($"RFSigAn.{tag}"), double.NegativeInfinity, double.PositiveInfinity, value, 1e-6, NumericValueFormatterFactory.CreateDoubleValueFormatter(UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.Null), MarkerLocationFormatter.DefaultDigitsMode, MarkerLocationFormatter.DefaultNumberOfDigits))
        {
            Identifier = identifier;
            SelectorStringBuilder = selectorStringBuilder;
            ConfigureToRFmx = configureToRFmx;
            Label = label;
            Tag = tag;
            Grouping = grouping;
            RangeChecker = rangeChecker;
            _markerTypeTag = markerTypeTag;
            _markerTypeValueDeterminingInvisibility = markerTypeValueDeterminingInvisibility;
            _markerTraceTag = markerTraceTag;
            _markerTraceToTraceTagDictionary = markerTraceToTraceTagDictionary;
            // The order matters. The state checker reads SelectorStringDictionary, which needs
            // SelectorStringBuilder assigned above. The data capture utility needs the formatter
            // created on the next line.
            CreateMarkerLocationStateChecker();
            CreateMarkerLocationFormatter();
            _dataCaptureUtility = new DoubleAttributeDataCaptureUtility(this, _markerLocationFormatter);
            // Called last so the new attribute starts clean, whatever the setup steps marked.
            MarkClean();
        }

        public int Identifier { get; private set; }

        public string Tag { get; private set; }

        public string Grouping { get; private set; }

        /// <summary>
        /// Comes straight from the selector builder's base dictionary, so it depends on
        /// SelectorStringBuilder being set.
        /// </summary>
        public IDictionary<string, int> SelectorStringDictionary
        {
            get { return SelectorStringBuilder.BaseSelectorStringDictionary; }
        }

        public bool ConfigureToRFmx { get; private set; }

        public string SerializationKey
        {
            get { throw new NotImplementedException(); }
        }

        public MarkerLocationStateChecker MarkerLocationStateChecker { get; private set; }

        /// <summary>
        /// Writing the value it already holds is a no-op. Only a real change marks the attribute
        /// dirty, so repeated identical writes leave the dirty state untouched.
        /// </summary>
        public bool PendingReset
        {
            get
            {
                return _pendingReset;
            }

            set
            {
                if (!_pendingReset.Equals(value))
                {
                    _pendingReset = value;
                    MarkDirty();
                }
            }
        }

        public IRangeChecker<double> RangeChecker { get; private set; }

        /// <summary>
        /// Uses the same change-only dirty marking as PendingReset. Outside subclasses,
        /// QueryAuthorship is the public way to refresh it.
        /// </summary>
        public bool IsAuthored
        {
            get
            {
                return _isAuthored;
            }

            protected set
            {
                if (!_isAuthored.Equals(value))
                {
                    _isAuthored = value;
                    MarkDirty();
                }
            }
        }

        protected ISelectorStringBuilder SelectorStringBuilder { get; private set; }

        public void QueryUnvalidated(InstrumentFramework.IDriverOperations driverOperations)
        {
        }

        public void QueryAuthorship(InstrumentFramework.RFSigAn.IDriverOperations driverOperations)
        {
            // Authorship is resolved through the selector builder, and the setter marks dirty only
            // if the result differs.
            IsAuthored = this.IsUserAuthored(driverOperations, SelectorStringBuilder);
        }

        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            return this.MarkerLocationStateChecker.GetAttributesCausingVisibilityChange(attributes);
        }

        public IScalarDataItem CollectData()
        {
            return _dataCaptureUtility.CollectData();
        }

        public override IDoubleAttribute Duplicate()
        {
            throw new NotImplementedException();
        }

        IDriverAttribute IDriverAttribute.Duplicate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies the backing fields directly, bypassing the setters' dirty marking for these two
        /// flags. The cast requires other to be a BaseMarkerLocationAttribute.
        /// </summary>
        protected override void DeepCopyAttribute(Attribute<double> other)
        {
            var castedOther = (BaseMarkerLocationAttribute)other;
            _pendingReset = castedOther._pendingReset;
            _isAuthored = castedOther._isAuthored;
            base.DeepCopyAttribute(other);
        }

        /// <summary>
        /// Does nothing while hidden. Otherwise the marker formatter recomputes digits from the
        /// current value and units, and the result is applied to the attribute's own formatting.
        /// </summary>
        protected void UpdateValueFormatter()
        {
            if (!Viewable)
            {
                return;
            }

            _markerLocationFormatter.UpdateFormatting(CurrentValue, Units);
            UpdateFormatting(_markerLocationFormatter.DigitsMode, _markerLocationFormatter.NumberOfDigits);
        }

        private void CreateMarkerLocationStateChecker()
        {
            this.MarkerLocationStateChecker = new MarkerLocationStateChecker(_markerTypeTag, this.SelectorStringDictionary, _markerTypeValueDeterminingInvisibility, _markerTraceTag, _markerTraceToTraceTagDictionary);
        }

        private void CreateMarkerLocationFormatter()
        {
            _markerLocationFormatter = new MarkerLocationFormatter();
        }
    }
}
