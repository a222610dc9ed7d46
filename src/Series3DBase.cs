/*
 * Defines the abstract base for 3D chart series as a set of WPF dependency properties. Their
 * change callbacks route updates through ChartElementHelper. Resolution properties turn unset or
 * Auto settings into effective values taken from the series, its data adapter, its subclass or the
 * owning chart. Series3DTemplate copies its settings onto new Series3D instances and sends its
 * changes to an owning data adapter. Two point sources complete the file: SeriesPoint3DStorage
 * holds points declared as XAML content, and SeriesTemplatePointStorage collects points in a plain
 * list. Cached scale types and the actual view are shared state kept in step by the change
 * handlers and the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Media3D;
using DevExpress.Charts.Native;
using DevExpress.Xpf.Charts.Native;
using System.ComponentModel.Design;

namespace DevExpress.Xpf.Charts {
    /// <summary>
    /// ActualView and ActualLabel always return an object, because the constructor fills both with
    /// defaults before any property is set.
    /// </summary>
    public abstract class Series3DBase : Chart3DNonVisualElement, ISeriesBase, ILegendVisible {
        #region Dependency properties
        /// <summary>
        /// Null is allowed. UpdateActualView then substitutes a surface view, so ActualView still
        /// never returns null.
        /// </summary>
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(Series3DViewBase), typeof(Series3DBase),
            new PropertyMetadata(null, ViewPropertyChanged));
        public static readonly DependencyProperty XArgumentScaleTypeProperty =
            DependencyProperty.Register("XArgumentScaleType", typeof(ScaleType), typeof(Series3DBase),
            new PropertyMetadata(ScaleType.Auto, XArgumentScaleTypePropertyChanged));
        public static readonly DependencyProperty YArgumentScaleTypeProperty =
            DependencyProperty.Register("YArgumentScaleType", typeof(ScaleType), typeof(Series3DBase),
            new PropertyMetadata(ScaleType.Auto, YArgumentScaleTypePropertyChanged));
        /// <summary>
        /// Changing the assigned legend only rebuilds legend items and does not clear the diagram
        /// cache.
        /// </summary>
        public static readonly DependencyProperty LegendProperty =
            DependencyProperty.Register("Legend", typeof(Legend), typeof(Series3DBase),
            new PropertyMetadata(ChartElementHelper.UpdateLegendItems));
        public static readonly DependencyProperty LegendTextPatternProperty =
            DependencyProperty.Register("LegendTextPattern", typeof(string), typeof(Series3DBase),
            new PropertyMetadata(string.Empty, ChartElementHelper.UpdateLegendItems));
        /// <summary>
        /// Changes clear the diagram cache and rebuild legend items, so the plot and the legend are
        /// both refreshed.
        /// </summary>
        public static readonly DependencyProperty CheckedInLegendProperty =
            DependencyProperty.Register("CheckedInLegend", typeof(bool), typeof(Series3DBase),
            new PropertyMetadata(true, CheckedInLegendPropertyChanged));
        public static readonly DependencyProperty CheckableInLegendProperty =
            DependencyProperty.Register("CheckableInLegend", typeof(bool), typeof(Series3DBase),
            new PropertyMetadata(true, ChartElementHelper.Update));
        /// <summary>
        /// Nullable, so null is a third state distinct from explicitly shown or hidden.
        /// </summary>
        public static readonly DependencyProperty ShowInLegendProperty =
            DependencyProperty.Register("ShowInLegend", typeof(bool?), typeof(Series3DBase),
            new PropertyMetadata(null, ChartElementHelper.Update));
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(Series3DBase),
            new PropertyMetadata(true, VisiblePropertyChanged));
        /// <summary>
        /// Nullable and has no change callback, so setting it triggers no update by itself. Null
        /// defers to the chart through ActualCrosshairEnabled.
        /// </summary>
        public static readonly DependencyProperty CrosshairEnabledProperty =
            DependencyProperty.Register("CrosshairEnabled", typeof(bool?), typeof(Series3DBase),
            new PropertyMetadata());
        /// <summary>
        /// Null defers to the chart's crosshair options through ActualCrosshairLabelVisible.
        /// </summary>
        public static readonly DependencyProperty CrosshairLabelVisibilityProperty =
            DependencyProperty.Register("CrosshairLabelVisibility", typeof(bool?), typeof(Series3DBase),
            new PropertyMetadata());
        public static readonly DependencyProperty CrosshairLabelPatternProperty =
            DependencyProperty.Register("CrosshairLabelPattern", typeof(string), typeof(Series3DBase),
            new PropertyMetadata(""));
        public static readonly DependencyProperty CrosshairLabelTemplateProperty =
            DependencyProperty.Register("CrosshairLabelTemplate", typeof(DataTemplate), typeof(Series3DBase),
            new PropertyMetadata());
        /// <summary>
        /// The callback mirrors every assignment into ActualLabel and replaces null with a fresh
        /// SeriesLabel.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(SeriesLabel), typeof(Series3DBase),
            new PropertyMetadata(LabelChanged));
        /// <summary>
        /// Defaults to false. Changes clear the diagram cache.
        /// </summary>
        public static readonly DependencyProperty LabelsVisibilityProperty =
            DependencyProperty.Register("LabelsVisibility", typeof(bool), typeof(Series3DBase),
            new PropertyMetadata(false, ChartElementHelper.UpdateWithClearDiagramCache));
        #endregion

        #region ActualLabel  
        /// <summary>
        /// Runs whenever ActualLabel is replaced. It passes the old and new labels to the helper
        /// together with a request to clear the diagram cache.
        /// </summary>
        private static void ActualLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ChartElementHelper.ChangeOwnerAndUpdate(d, e, ChartElementChange.ClearDiagramCache);
        }
        /// <summary>
        /// Only this class and its subclasses hold the key, so ActualLabel is set by the
        /// constructor and LabelChanged but not by outside callers.
        /// </summary>
        protected static readonly DependencyPropertyKey ActualLabelPropertyKey =
        DependencyProperty.RegisterReadOnly("ActualLabel", typeof(SeriesLabel), typeof(Series3DBase), new PropertyMetadata(null, ActualLabelChanged));

        public static readonly DependencyProperty ActualLabelProperty = ActualLabelPropertyKey.DependencyProperty;
        #endregion

        #region Static propertychanged handlers
        /// <summary>
        /// Example: setting Label to null makes ActualLabel a new default SeriesLabel, not null.
        /// Each null assignment creates another instance, and readers such as CopyLabel can use
        /// ActualLabel without a null check.
        /// </summary>
        static void LabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Series3DBase series = d as Series3DBase;
            if (series != null) {
                SeriesLabel newLabel = e.NewValue as SeriesLabel;
                if (newLabel == null)
                    series.SetValue(ActualLabelPropertyKey, new SeriesLabel());
                else
                    series.SetValue(ActualLabelPropertyKey, newLabel);
            }
        }
        /// <summary>
        /// The comparison is by reference. When a different view arrives, actualView is updated
        /// first, so ActualView already matches the new value before the helper's update runs.
        /// </summary>
        static void ViewPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Series3DBase series = d as Series3DBase;
            if (series != null && e.NewValue != e.OldValue) {
                series.UpdateActualView(e.NewValue as Series3DViewBase);
                ChartElementHelper.ChangeOwnerAndUpdate(d, e, ChartElementChange.ClearDiagramCache);
            }
        }
        /// <summary>
        /// Caches the new value in argumentXScaleType, which the resolution properties read. The
        /// update then clears the diagram cache and requests series rebinding, even when d is not a
        /// Series3DBase.
        /// </summary>
        static void XArgumentScaleTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Series3DBase series3D = d as Series3DBase;
            if (series3D != null)
                series3D.argumentXScaleType = (ScaleType)e.NewValue;
            ChartElementHelper.Update(d, e, ChartElementChange.ClearDiagramCache | ChartElementChange.UpdateSeriesBinding);
        }
        static void YArgumentScaleTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Series3DBase series3D = d as Series3DBase;
            if (series3D != null)
                series3D.argumentYScaleType = (ScaleType)e.NewValue;
            ChartElementHelper.Update(d, e, ChartElementChange.ClearDiagramCache | ChartElementChange.UpdateSeriesBinding);
        }
        /// <summary>
        /// Passes a PropertyUpdateInfo naming the property instead of the event args. It asks for
        /// both a diagram cache clear and a legend refresh.
        /// </summary>
        static void VisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ChartElementHelper.Update(d, new PropertyUpdateInfo(d, "Visible"), ChartElementChange.ClearDiagramCache | ChartElementChange.UpdateLegendItems);
        }
        static void CheckedInLegendPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ChartElementHelper.Update(d, new PropertyUpdateInfo(d, "CheckedInLegend"), ChartElementChange.ClearDiagramCache | ChartElementChange.UpdateLegendItems);
        }
        #endregion

        /// <summary>
        /// Cached copies of the two scale type properties, kept in step by their change handlers.
        /// They stay Auto until the properties are set.
        /// </summary>
        ScaleType argumentXScaleType = ScaleType.Auto;
        ScaleType argumentYScaleType = ScaleType.Auto;
        /// <summary>
        /// Never null after construction, because UpdateActualView assigns either the given view or
        /// a fallback.
        /// </summary>
        Series3DViewBase actualView;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeriesLabel ActualLabel {
            get { return (SeriesLabel)GetValue(ActualLabelProperty); }
        }
        [Category("Presentation")]
        [Description("Gets or sets the value specifying whether the series labels should be visible;")]
        public bool LabelsVisibility {
            get { return (bool)GetValue(LabelsVisibilityProperty); }
            set { SetValue(LabelsVisibilityProperty, value); }
        }
        [Description("Gets or sets the view of the series.")]
        [Category("Presentation")]
        public Series3DViewBase View {
            get { return (Series3DViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }
        [Description("Gets or sets a legend displaying the legend item of the series.")]
        [Category("Legend")]
        public Legend Legend {
            get { return (Legend)GetValue(LegendProperty); }
            set { SetValue(LegendProperty, value); }
        }
        [Category("Legend")]
        [Description("Gets or sets a value that determines whether a legend check box is checked for a chart series.")]
        public bool CheckedInLegend {
            get { return (bool)GetValue(CheckedInLegendProperty); }
            set { SetValue(CheckedInLegendProperty, value); }
        }
        [Category("Legend")]
        [Description("Gets or sets the pattern specifying the text to be displayed within legend items.")]
        public string LegendTextPattern {
            get { return (string)GetValue(LegendTextPatternProperty); }
            set { SetValue(LegendTextPatternProperty, value); }
        }
        [Description("Gets or sets the value specifying whether the series legend item is shown in a legend.")]
        [Category("Legend")]
        public bool? ShowInLegend {
            get { return (bool?)GetValue(ShowInLegendProperty); }
            set { SetValue(ShowInLegendProperty, value); }
        }
        [Category("Legend")]
        [Description("Gets or sets the value specifying whether the series check box should be shown instead of the series marker on the attached legend.")]
        public bool CheckableInLegend {
            get { return (bool)GetValue(CheckableInLegendProperty); }
            set { SetValue(CheckableInLegendProperty, value); }
        }
        [Category("Behavior")]
        [Description("Gets or sets the value specifying whether the series is visible.")]
        public bool Visible {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }
        [Category("Crosshair")]
        [Description("Gets or sets the value specifying whether the crosshair cursor is enabled for the series.")]
        public bool? CrosshairEnabled {
            get { return (bool?)GetValue(CrosshairEnabledProperty); }
            set { SetValue(CrosshairEnabledProperty, value); }
        }
        [Category("Behavior")]
        [Description("Gets or sets a value that specifies the scale type of series point X-arguments.")]
        public ScaleType XArgumentScaleType {
            get { return (ScaleType)GetValue(XArgumentScaleTypeProperty); }
            set { SetValue(XArgumentScaleTypeProperty, value); }
        }
        [Category("Behavior")]
        [Description("Gets or sets a value that specifies the scale type of series point Y-arguments.")]
        public ScaleType YArgumentScaleType {
            get { return (ScaleType)GetValue(YArgumentScaleTypeProperty); }
            set { SetValue(YArgumentScaleTypeProperty, value); }
        }
        [Description("Gets or sets the Crosshair series label template.")]
        [Category("Crosshair")]
        public DataTemplate CrosshairLabelTemplate {
            get { return (DataTemplate)GetValue(CrosshairLabelTemplateProperty); }
            set { SetValue(CrosshairLabelTemplateProperty, value); }
        }
        [Description("Gets or sets the Crosshair series label visibility.")]
        [Category("Crosshair")]
        public bool? CrosshairLabelVisibility {
            get { return (bool?)GetValue(CrosshairLabelVisibilityProperty); }
            set { SetValue(CrosshairLabelVisibilityProperty, value); }
        }
        [Category("Crosshair")]
        [Description("Gets or sets the text pattern specifying the text of the series crosshair label.")]
        public string CrosshairLabelPattern {
            get { return (string)GetValue(CrosshairLabelPatternProperty); }
            set { SetValue(CrosshairLabelPatternProperty, value); }
        }
        [Category("Presentation")]
        [Description("Gets or sets settings of series labels.")]
        public SeriesLabel Label {
            get { return (SeriesLabel)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        /// <summary>
        /// Looked up from the ownership chain on every access. It may be null, which the members
        /// below check for.
        /// </summary>
        internal Chart3DControl Chart {
            get {
                return ChartElementHelper.GetOwner<Chart3DControl>(this);
            }
        }
        internal ViewController ViewController {
            get { return Controller; }
        }
        internal Series3DViewBase ActualView {
            get { return actualView; }
        }
        internal Palette Palette {
            get {
                Chart3DControl chart = ChartElementHelper.GetOwner<Chart3DControl>(this);
                if (chart == null)
                    return null;
                return chart.ActualPalette;
            }
        }
        /// <summary>
        /// Resolution order is the series' own Legend, then the first legend of the owning chart,
        /// then null. For example, an unset Legend in a chart with two legends yields Legends[0].
        /// </summary>
        internal Legend ActualLegend {
            get {
                if (Legend != null)
                    return Legend;
                if (Chart != null && Chart.Legends.Count > 0)
                    return Chart.Legends[0];
                return null;
            }
        }
        /// <summary>
        /// Without a chart that supports the crosshair, the result is false. Otherwise the series'
        /// own value wins if set, then true if the chart forces the crosshair, then the chart's
        /// value, with an unset chart value counting as true. Example: series null, chart not
        /// forced and chart CrosshairEnabled false gives false.
        /// </summary>
        internal bool ActualCrosshairEnabled {
            get {
                if (Chart != null && Chart.CrosshairSupported) {
                    if (CrosshairEnabled.HasValue)
                        return CrosshairEnabled.Value;
                    if (Chart.CrosshairForced)
                        return true;
                    if (!Chart.CrosshairEnabled.HasValue)
                        return true;
                    else
                        return Chart.CrosshairEnabled.Value;
                }
                return false;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Description("Returns the actual scale type of the X argument.")]
        public ScaleType ActualXArgumentScaleType {
            get {
                // Auto falls through to GetActualXArgumentScaleType, which asks the data adapter
                // first and the subclass last. Any explicit value is returned unchanged.
                if (argumentXScaleType == ScaleType.Auto) return GetActualXArgumentScaleType();
                return argumentXScaleType;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Description("Returns the actual scale type of the Y argument.")]
        public ScaleType ActualYArgumentScaleType {
            get {
                // Same resolution as the X argument, using the Y field and the Y adapter method.
                if (argumentYScaleType == ScaleType.Auto) return GetActualYArgumentScaleType();
                return argumentYScaleType;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataTemplate LegendMarkerTemplate { get { return ActualView.LegendMarkerTemplate; } }

        /// <summary>
        /// The series setting comes first. With no setting and no owning chart the result is false;
        /// otherwise the chart's crosshair options decide.
        /// </summary>
        internal bool ActualCrosshairLabelVisible {
            get {
                if (CrosshairLabelVisibility != null)
                    return CrosshairLabelVisibility.Value;
                if (Chart == null)
                    return false;
                return Chart.ActualCrosshairOptions.ShowCrosshairLabels;
            }
        }

        /// <summary>
        /// ActualLabel and actualView get their defaults here, so every property that reads them
        /// works before Label or View is assigned.
        /// </summary>
        public Series3DBase() {
            DefaultStyleKey = typeof(Series3DBase);
            SetValue(ActualLabelPropertyKey, new SeriesLabel());
            UpdateActualView(null);
        }

        /// <summary>
        /// An explicit view is stored as given. Only the surface view fallback gets its Owner set
        /// to this series here.
        /// </summary>
        void UpdateActualView(Series3DViewBase view) {
            if (view == null) {
                actualView = new SurfaceSeriesView();
                ((IOwnedElement)actualView).Owner = this;
                return;
            }
            actualView = view;
        }

        /// <summary>
        /// Without a data adapter the result is Auto, which sends GetActualXArgumentScaleType on to
        /// the subclass default.
        /// </summary>
        ScaleType GetDataSourceXArgumentScale() {
            Chart3DSourceBase dataAdapter = GetActualDataAdapter();
            if (dataAdapter == null)
                return ScaleType.Auto;
            return dataAdapter.GetDataSourceXArgumentScaleType();
        }
        ScaleType GetDataSourceYArgumentScale() {
            Chart3DSourceBase dataAdapter = GetActualDataAdapter();
            if (dataAdapter == null)
                return ScaleType.Auto;
            return dataAdapter.GetDataSourceYArgumentScaleType();
        }
        /// <summary>
        /// Example for Series3DTemplate: Auto from the adapter falls back to
        /// GetCoreXArgumentScaleType, which returns Numerical. Any non-Auto adapter value wins
        /// instead.
        /// </summary>
        ScaleType GetActualXArgumentScaleType() {
            ScaleType dataSourceXArgumentScale = GetDataSourceXArgumentScale();
            if (dataSourceXArgumentScale != ScaleType.Auto)
                return dataSourceXArgumentScale;
            return GetCoreXArgumentScaleType();
        }
        ScaleType GetActualYArgumentScaleType() {
            ScaleType dataSourceYArgumentScale = GetDataSourceYArgumentScale();
            if (dataSourceYArgumentScale != ScaleType.Auto)
                return dataSourceYArgumentScale;
            return GetCoreYArgumentScaleType();
        }

        /// <summary>
        /// Subclass default, used only when both the property and the data adapter report Auto.
        /// </summary>
        protected abstract ScaleType GetCoreXArgumentScaleType();
        protected abstract ScaleType GetCoreYArgumentScaleType();
        /// <summary>
        /// By default the adapter is the Series3DSourceBase found through the ownership chain.
        /// Subclasses may override this lookup.
        /// </summary>
        protected virtual Chart3DSourceBase GetActualDataAdapter() {
            return ChartElementHelper.GetOwner<Series3DSourceBase>(this);
        }

        #region ISeriesBase Members
        /// <summary>
        /// Exposes actualView rather than View, so consumers always get a view even when none was
        /// assigned.
        /// </summary>
        ISeriesView ISeriesBase.SeriesView {
            get { return actualView; }
        }
        /// <summary>
        /// The casts convert by numeric value, so ScaleType and Scale must keep matching member
        /// values.
        /// </summary>
        DevExpress.Charts.Native.Scale ISeriesBase.ArgumentScaleType {
            get { return (DevExpress.Charts.Native.Scale)ActualXArgumentScaleType; }
        }
        /// <summary>
        /// Unlike ArgumentScaleType, this skips the subclass fallback. It can still report Auto
        /// when neither the property nor the data adapter sets a scale.
        /// </summary>
        DevExpress.Charts.Native.Scale ISeriesBase.UserArgumentScaleType {
            get {
                if (argumentXScaleType == ScaleType.Auto)
                    return (DevExpress.Charts.Native.Scale)GetDataSourceXArgumentScale();
                return (DevExpress.Charts.Native.Scale)argumentXScaleType;
            }
        }
        DevExpress.Charts.Native.Scale ISeriesBase.ArgumentScaleType2 {
            get { return (DevExpress.Charts.Native.Scale)ActualYArgumentScaleType; }
        }
        DevExpress.Charts.Native.Scale ISeriesBase.UserArgumentScaleType2 {
            get {
                if (argumentYScaleType == ScaleType.Auto)
                    return (DevExpress.Charts.Native.Scale)GetDataSourceYArgumentScale();
                return (DevExpress.Charts.Native.Scale)argumentYScaleType;
            }
        }
        /// <summary>
        /// Values of 3D series are always reported as numerical.
        /// </summary>
        DevExpress.Charts.Native.Scale ISeriesBase.ValueScaleType {
            get { return DevExpress.Charts.Native.Scale.Numerical; }
        }
        #endregion
    }

    /// <summary>
    /// Holds series settings that are copied onto generated Series3D instances. When a
    /// Series3DDataSourceAdapter owns it, changes regenerate those series.
    /// </summary>
    public class Series3DTemplate : Series3DBase {
        Series3DDataSourceAdapter ChartDataAdapter {
            get { return ChartElementHelper.GetOwner<Series3DDataSourceAdapter>(this); }
        }

        /// <summary>
        /// With an owning adapter, any change regenerates the autocreated series and returns true,
        /// skipping base processing. Without one, the base handles the change.
        /// </summary>
        protected override bool ProcessChanging(ChartUpdate updateInfo) {
            if (ChartDataAdapter != null) {
                ChartDataAdapter.UpdateAutocreatedSeries();
                return true;
            }
            return base.ProcessChanging(updateInfo);
        }

        protected override ScaleType GetCoreXArgumentScaleType() {
            return ScaleType.Numerical;
        }
        protected override ScaleType GetCoreYArgumentScaleType() {
            return ScaleType.Numerical;
        }

        /// <summary>
        /// An explicit Label is given to the recipient as a clone, and that assignment fires the
        /// recipient's LabelChanged, which makes the clone its ActualLabel. Without an explicit
        /// Label, this template's default label settings are applied onto the recipient's existing
        /// ActualLabel.
        /// </summary>
        void CopyLabel(Series3D recipient) {
            if (Label != null) {
                recipient.SetValue(LabelProperty, Label.Clone());
            } else {
                BindingPropertiesContainer<SeriesLabel>.Apply(ActualLabel, recipient.ActualLabel);
            }
            // Runs after the label is set, so the position lands on the recipient's current
            // ActualLabel and not on one about to be replaced.
            Marker3DSeriesView.SetLabelPosition(recipient.ActualLabel, Marker3DSeriesView.GetLabelPosition(ActualLabel));
        }
        /// <summary>
        /// The view is recreated only when the recipient has none or has one of a different type. A
        /// view of matching type is updated in place.
        /// </summary>
        internal void CopyPropertiesForBinding(Series3D recipient) {
            if (View != null) {
                if (recipient.View == null || recipient.View.GetType() != View.GetType())
                    recipient.View = View.CreateCopyForBinding();
                else
                    recipient.View.CopyPropertiesForBinding(View);
            }
            // Legend is assigned by reference, so every recipient points to the same legend object
            // as the template.
            recipient.Legend = Legend;
            recipient.LegendTextPattern = LegendTextPattern;
            recipient.CheckedInLegend = CheckedInLegend;
            recipient.CheckableInLegend = CheckableInLegend;
            recipient.ShowInLegend = ShowInLegend;
            recipient.Visible = Visible;
            recipient.CrosshairEnabled = CrosshairEnabled;
            recipient.XArgumentScaleType = XArgumentScaleType;
            recipient.YArgumentScaleType = YArgumentScaleType;
            recipient.CrosshairLabelVisibility = CrosshairLabelVisibility;
            recipient.CrosshairLabelPattern = CrosshairLabelPattern;
            recipient.CrosshairLabelTemplate = CrosshairLabelTemplate;
            recipient.LabelsVisibility = LabelsVisibility;
            CopyLabel(recipient);
        }
        /// <summary>
        /// Each call creates a separate Series3D that carries the template's settings at that
        /// moment.
        /// </summary>
        internal Series3D CreateSeriesForBinding() {
            Series3D series = new Series3D();
            CopyPropertiesForBinding(series);
            return series;
        }
        /// <summary>
        /// The adapter reloads its data before base initialization completes.
        /// </summary>
        public override void EndInit() {
            if (ChartDataAdapter != null)
                ChartDataAdapter.UpdateData();
            base.EndInit();
        }
    }

    /// <summary>
    /// Points is the XAML content property, so point elements declared inside the storage go into
    /// that collection.
    /// </summary>
    [ContentProperty("Points")]
    public class SeriesPoint3DStorage : SeriesPoint3DSourceBase {
        internal static readonly DependencyPropertyKey PointsPropertyKey =
            DependencyProperty.RegisterReadOnly("Points", typeof(SeriesPoint3DCollection), typeof(SeriesPoint3DStorage),
            new PropertyMetadata());
        public static readonly DependencyProperty PointsProperty = PointsPropertyKey.DependencyProperty;

        /// <summary>
        /// Wraps Points as an IList of ISeriesPoint, so GetPoints and UpdateData work on the same
        /// collection that XAML fills.
        /// </summary>
        readonly ChartElementCollectionDecorator<SeriesPoint3D, ISeriesPoint> points;

        [Category("Elements")]
        [Description("Returns the collection of provided series points.")]
        public SeriesPoint3DCollection Points {
            get { return (SeriesPoint3DCollection)GetValue(PointsProperty); }
        }

        /// <summary>
        /// The collection is created, owned and wrapped in one place. Because the property is
        /// read-only, the wrapper keeps referring to the current Points.
        /// </summary>
        public SeriesPoint3DStorage() {
            SetValue(PointsPropertyKey, new SeriesPoint3DCollection());
            ((IOwnedElement)Points).Owner = this;
            points = new ChartElementCollectionDecorator<SeriesPoint3D, ISeriesPoint>(Points);
        }

        internal override IList<ISeriesPoint> GetPoints() {
            return points;
        }
        /// <summary>
        /// Hands every stored point to Series in a single insert notification.
        /// </summary>
        internal override void UpdateData() {
            Series.NotifyPointsInsert(points);
        }
    }
}

namespace DevExpress.Xpf.Charts.Native {
    /// <summary>
    /// AddPoint appends points to a plain list and UpdateData empties it, so the list holds only
    /// points added since the last update.
    /// </summary>
    class SeriesTemplatePointStorage : SeriesPoint3DSourceBase {
        readonly IList<ISeriesPoint> points = new List<ISeriesPoint>();

        internal override void UpdateData() {
            points.Clear();
        }
        internal override IList<ISeriesPoint> GetPoints() {
            return points;
        }

        internal override void AddPoint(ISeriesPoint seriesPoint) {
            points.Add(seriesPoint);
        }
    }
}
