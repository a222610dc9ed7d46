/*
 * Turns raw 3D point data into numeric points, and generates 3D series from bound rows.
 * Series3DDataSourceAdapter reads each row's members by name and groups rows by their
 * SeriesDataMember value, giving each key one series made from the template and one point storage.
 * It tells the owning chart about the new series, then hands each storage's points to its series.
 * Series3D.NotifyPointsInsert turns each argument into a number using the series' actual scale
 * type. It numbers qualitative arguments in per-series lists that last until NotifyPointsClear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using DevExpress.Charts.Native;
using DevExpress.Xpf.Charts.Native;

namespace DevExpress.Xpf.Charts {
    public class Series3D : Series3DBase, ISeries {
        public static readonly DependencyProperty PointSourceProperty =
            DependencyProperty.Register("PointSource", typeof(SeriesPoint3DSourceBase), typeof(Series3D),
            new PropertyMetadata(null, PointSourcePropertyChanged));

        /// <summary>
        /// The new value goes to ChartElementHelper.ChangeOwnerAndUpdate with UpdateSeriesBinding,
        /// the same path a SeriesTemplate change takes.
        /// </summary>
        static void PointSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ChartElementHelper.ChangeOwnerAndUpdate(d, e, ChartElementChange.UpdateSeriesBinding);
        }
        /// <summary>
        /// A numerical argument is the number itself, a date-time one its OLE date, and a qualitative
        /// one the index of the distinct argument in the order the arguments came.
        /// </summary>
        static double RefineArgument(object argument, ScaleType scaleType, List<object> qualitativeArguments) {
            // Convert.ToDateTime takes a DateTime or an invariant-culture date string; noon on a
            // day refines to that day's OLE number plus 0.5.
            if (scaleType == ScaleType.DateTime)
                return Convert.ToDateTime(argument, CultureInfo.InvariantCulture).ToOADate();
            // Contains and IndexOf match by Equals, so "B", "A", "B" refine to 0, 1, 0. The list
            // belongs to the series, so numbering carries on across NotifyPointsInsert calls until
            // NotifyPointsClear.
            if (scaleType == ScaleType.Qualitative) {
                if (!qualitativeArguments.Contains(argument))
                    qualitativeArguments.Add(argument);
                return qualitativeArguments.IndexOf(argument);
            }
            // Numerical and Auto both land here; a string must parse as an invariant-culture
            // number, and a null argument gives 0.
            return Convert.ToDouble(argument, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Kept in insertion order; nothing here sorts by argument as RefinedSeries does.
        /// </summary>
        readonly List<RefinedPoint> refinedPoints = new List<RefinedPoint>();
        readonly List<object> xArguments = new List<object>();
        readonly List<object> yArguments = new List<object>();

        [Category("Elements")]
        [Description("Gets or sets the source that provides the series points.")]
        public SeriesPoint3DSourceBase PointSource {
            get { return (SeriesPoint3DSourceBase)GetValue(PointSourceProperty); }
            set { SetValue(PointSourceProperty, value); }
        }
        internal IList<RefinedPoint> RefinedPoints {
            get { return refinedPoints; }
        }

        protected override ScaleType GetCoreXArgumentScaleType() {
            return ScaleType.Numerical;
        }
        protected override ScaleType GetCoreYArgumentScaleType() {
            return ScaleType.Numerical;
        }
        /// <summary>
        /// Clearing the qualitative lists as well makes the next insert number qualitative
        /// arguments from 0 again.
        /// </summary>
        internal void NotifyPointsClear() {
            refinedPoints.Clear();
            xArguments.Clear();
            yArguments.Clear();
        }
        /// <summary>
        /// Scale types are read once, so one batch is refined one way. The foreach casts every item
        /// to SeriesPoint3D, so any other ISeriesPoint throws InvalidCastException. Points are
        /// appended, so inserting a batch twice doubles it.
        /// </summary>
        internal void NotifyPointsInsert(IList<ISeriesPoint> points) {
            ScaleType xScaleType = ActualXArgumentScaleType;
            ScaleType yScaleType = ActualYArgumentScaleType;
            foreach (SeriesPoint3D point in points)
                refinedPoints.Add(new RefinedPoint(RefineArgument(point.XArgument, xScaleType, xArguments),
                    RefineArgument(point.YArgument, yScaleType, yArguments), point.Value));
        }
    }

    public class SeriesPoint3D : ISeriesPoint {
        readonly object xArgument;
        readonly object yArgument;
        readonly double value;

        public SeriesPoint3D(object xArgument, object yArgument, double value) {
            this.xArgument = xArgument;
            this.yArgument = yArgument;
            this.value = value;
        }

        public object XArgument { get { return xArgument; } }
        public object YArgument { get { return yArgument; } }
        public double Value { get { return value; } }
    }

    public class SeriesLabel : Chart3DNonVisualElement, ICloneable {
        /// <summary>
        /// This label goes first and the new one second, the source-first order that
        /// CreateCopyForBinding's call shows for views.
        /// </summary>
        public object Clone() {
            SeriesLabel label = new SeriesLabel();
            BindingPropertiesContainer<SeriesLabel>.Apply(this, label);
            return label;
        }
    }

    public class Series3DCollection : ChartElementCollection<Series3D> {
    }

    public class SeriesPoint3DCollection : ChartElementCollection<SeriesPoint3D> {
    }

    public abstract class Chart3DSourceBase : Chart3DNonVisualElement {
        internal virtual ScaleType GetDataSourceXArgumentScaleType() {
            return ScaleType.Auto;
        }
        internal virtual ScaleType GetDataSourceYArgumentScaleType() {
            return ScaleType.Auto;
        }
    }

    public abstract class Series3DSourceBase : Chart3DSourceBase {
        /// <summary>
        /// Null when no Chart3DControl owns the source, a case the adapter's UpdateData checks for.
        /// </summary>
        internal Chart3DControl Chart {
            get { return ChartElementHelper.GetOwner<Chart3DControl>(this); }
        }

        protected internal abstract IList<Series3D> GetSeries();
        protected internal abstract void UpdateData();
    }

    public abstract class SeriesPoint3DSourceBase : Chart3DNonVisualElement {
        internal Series3D Series {
            get { return ChartElementHelper.GetOwner<Series3D>(this); }
        }

        internal abstract IList<ISeriesPoint> GetPoints();
        internal abstract void UpdateData();
        /// <summary>
        /// Works only if GetPoints returns the same mutable list each time; a fresh list loses the
        /// point and a read-only one throws.
        /// </summary>
        internal virtual void AddPoint(ISeriesPoint point) {
            GetPoints().Add(point);
        }
    }

    /// <summary>
    /// Generates series from a data source: one series per distinct SeriesDataMember value, made from
    /// SeriesTemplate, with one point per row.
    /// </summary>
    public class Series3DDataSourceAdapter : Series3DSourceBase {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(Series3DDataSourceAdapter),
            new PropertyMetadata(null, DataPropertyChanged));
        public static readonly DependencyProperty SeriesDataMemberProperty =
            DependencyProperty.Register("SeriesDataMember", typeof(string), typeof(Series3DDataSourceAdapter),
            new PropertyMetadata(null, DataPropertyChanged));
        public static readonly DependencyProperty XArgumentDataMemberProperty =
            DependencyProperty.Register("XArgumentDataMember", typeof(string), typeof(Series3DDataSourceAdapter),
            new PropertyMetadata(null, DataPropertyChanged));
        public static readonly DependencyProperty YArgumentDataMemberProperty =
            DependencyProperty.Register("YArgumentDataMember", typeof(string), typeof(Series3DDataSourceAdapter),
            new PropertyMetadata(null, DataPropertyChanged));
        public static readonly DependencyProperty ValueDataMemberProperty =
            DependencyProperty.Register("ValueDataMember", typeof(string), typeof(Series3DDataSourceAdapter),
            new PropertyMetadata(null, DataPropertyChanged));
        public static readonly DependencyProperty SeriesTemplateProperty =
            DependencyProperty.Register("SeriesTemplate", typeof(Series3DTemplate), typeof(Series3DDataSourceAdapter),
            new PropertyMetadata(null, SeriesTemplatePropertyChanged));

        static void DataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ChartElementHelper.Update(d, e, ChartElementChange.UpdateSeriesBinding);
        }
        /// <summary>
        /// Unlike the data properties, which go through Update, a template change goes through
        /// ChangeOwnerAndUpdate.
        /// </summary>
        static void SeriesTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ChartElementHelper.ChangeOwnerAndUpdate(d, e, ChartElementChange.UpdateSeriesBinding);
        }
        /// <summary>
        /// Properties are looked up by name on whatever type the row has, and a missing property
        /// gives null rather than an exception.
        /// </summary>
        static object GetMemberValue(object row, string dataMember) {
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[dataMember];
            return property == null ? null : property.GetValue(row);
        }

        /// <summary>
        /// UpdateData replaces this list instead of clearing it, so until then GetSeries returns
        /// the previous run's series.
        /// </summary>
        List<Series3D> series = new List<Series3D>();

        [Category("Data")]
        [Description("Gets or sets the rows the series are generated from.")]
        public IEnumerable DataSource {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        [Category("Data")]
        [Description("Gets or sets the name of the data member whose values split the rows into series.")]
        public string SeriesDataMember {
            get { return (string)GetValue(SeriesDataMemberProperty); }
            set { SetValue(SeriesDataMemberProperty, value); }
        }
        [Category("Data")]
        [Description("Gets or sets the name of the data member that contains point X-arguments.")]
        public string XArgumentDataMember {
            get { return (string)GetValue(XArgumentDataMemberProperty); }
            set { SetValue(XArgumentDataMemberProperty, value); }
        }
        [Category("Data")]
        [Description("Gets or sets the name of the data member that contains point Y-arguments.")]
        public string YArgumentDataMember {
            get { return (string)GetValue(YArgumentDataMemberProperty); }
            set { SetValue(YArgumentDataMemberProperty, value); }
        }
        [Category("Data")]
        [Description("Gets or sets the name of the data member that contains point values.")]
        public string ValueDataMember {
            get { return (string)GetValue(ValueDataMemberProperty); }
            set { SetValue(ValueDataMemberProperty, value); }
        }
        [Category("Elements")]
        [Description("Gets or sets the template whose settings every generated series takes.")]
        public Series3DTemplate SeriesTemplate {
            get { return (Series3DTemplate)GetValue(SeriesTemplateProperty); }
            set { SetValue(SeriesTemplateProperty, value); }
        }

        protected internal override IList<Series3D> GetSeries() {
            return series;
        }
        /// <summary>
        /// The first row's value of a member tells its scale type; no value means Auto.
        /// </summary>
        ScaleType GetDataSourceScaleType(string dataMember) {
            // The source is enumerated anew and only the first row is read. DateTime gives
            // DateTime and a string gives Qualitative. Any other non-null value, such as an int or
            // a bool, gives Numerical. An empty source, a missing member or a null value gives
            // Auto.
            IEnumerator rows = DataSource == null ? null : DataSource.GetEnumerator();
            object value = rows != null && rows.MoveNext() ? GetMemberValue(rows.Current, dataMember) : null;
            if (value is DateTime)
                return ScaleType.DateTime;
            if (value is string)
                return ScaleType.Qualitative;
            return value == null ? ScaleType.Auto : ScaleType.Numerical;
        }
        internal override ScaleType GetDataSourceXArgumentScaleType() {
            return GetDataSourceScaleType(XArgumentDataMember);
        }
        internal override ScaleType GetDataSourceYArgumentScaleType() {
            return GetDataSourceScaleType(YArgumentDataMember);
        }
        /// <summary>
        /// The series are made anew; they are announced to the chart before their points are inserted,
        /// and the chart is then updated.
        /// </summary>
        protected internal override void UpdateData() {
            // seriesKeys, series and storages are parallel lists: index i of each belongs to one
            // series, so a key's index finds its storage.
            List<object> seriesKeys = new List<object>();
            List<SeriesTemplatePointStorage> storages = new List<SeriesTemplatePointStorage>();
            series = new List<Series3D>();
            // Without a source or a template the list stays empty, yet the chart is still notified
            // and updated.
            if (DataSource != null && SeriesTemplate != null) {
                foreach (object row in DataSource) {
                    object seriesKey = GetMemberValue(row, SeriesDataMember);
                    // A null key, such as from a missing member, forms one group of its own; keys
                    // A, B, A go to series 0, 1, 0 in order of first appearance.
                    if (!seriesKeys.Contains(seriesKey)) {
                        Series3D newSeries = SeriesTemplate.CreateSeriesForBinding();
                        ((IOwnedElement)newSeries).Owner = this;
                        SeriesTemplatePointStorage storage = new SeriesTemplatePointStorage();
                        storage.UpdateData();
                        seriesKeys.Add(seriesKey);
                        series.Add(newSeries);
                        storages.Add(storage);
                    }
                    storages[seriesKeys.IndexOf(seriesKey)].AddPoint(new SeriesPoint3D(GetMemberValue(row, XArgumentDataMember),
                        GetMemberValue(row, YArgumentDataMember), Convert.ToDouble(GetMemberValue(row, ValueDataMember), CultureInfo.InvariantCulture)));
                }
            }
            if (Chart != null)
                Chart.NotifySeriesInsert(new List<ISeries>(series));
            // Every series here is new and empty, so each receives exactly its storage's points,
            // refined with the scale types it reports now.
            for (int i = 0; i < series.Count; i++)
                series[i].NotifyPointsInsert(storages[i].GetPoints());
            ChartElementHelper.Update(this, new PropertyUpdateInfo(this, "Series"), ChartElementChange.None);
        }
        /// <summary>
        /// Template settings are copied into the existing series without rebuilding them or their
        /// points; SeriesTemplate must be set whenever generated series exist.
        /// </summary>
        internal void UpdateAutocreatedSeries() {
            foreach (Series3D currSeries in series)
                SeriesTemplate.CopyPropertiesForBinding(currSeries);
            ChartElementHelper.Update(this, new PropertyUpdateInfo(this, "SeriesTemplate"), ChartElementChange.None);
        }
    }
}
