/*
 * Chart3DControl is a WPF control that owns a series source, a collection of legends and a
 * palette. Setting SeriesSource makes the chart the new source's owner and sends an
 * UpdateSeriesBinding update to ProcessChanging. That method clears the drawn series list, asks
 * the source to reload, and then rebuilds the legends and the 3D scene. The drawn series reach the
 * chart through NotifySeriesInsert. The scene goes into a ModelVisual3D created in
 * OnApplyTemplate, so no drawing happens before a template is applied. Palette and
 * CrosshairOptions fall back to static defaults when they are null. The file also defines Palette
 * and CrosshairOptions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using DevExpress.Charts.Native;
using DevExpress.Xpf.Charts.Native;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace DevExpress.Xpf.Charts {
    /// <summary>
    /// The 3D chart: the top of the owner chain. Every update that reaches it reloads the series if
    /// their binding changed, then rebuilds the legends' items and the scene.
    /// </summary>
    public class Chart3DControl : ChartNotificationElement {
        /// <summary>
        /// Changes go through ChangeOwnerAndUpdate, so the old source loses the chart as its owner
        /// and the new one gains it before the update runs.
        /// </summary>
        public static readonly DependencyProperty SeriesSourceProperty =
            DependencyProperty.Register("SeriesSource", typeof(Series3DSourceBase), typeof(Chart3DControl),
            new PropertyMetadata(null, SeriesSourcePropertyChanged));
        /// <summary>
        /// A palette change sends a None update; ProcessChanging still rebuilds the legends and the
        /// scene but does not reload the series.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyProperty.Register("Palette", typeof(Palette), typeof(Chart3DControl),
            new PropertyMetadata(null, ChartElementHelper.Update));
        /// <summary>
        /// Neither crosshair property has a change callback, so setting them starts no update.
        /// </summary>
        public static readonly DependencyProperty CrosshairEnabledProperty =
            DependencyProperty.Register("CrosshairEnabled", typeof(bool?), typeof(Chart3DControl),
            new PropertyMetadata());
        public static readonly DependencyProperty CrosshairOptionsProperty =
            DependencyProperty.Register("CrosshairOptions", typeof(CrosshairOptions), typeof(Chart3DControl),
            new PropertyMetadata());

        /// <summary>
        /// GetSeriesBrush cycles through these five colors, so a series at index 5 gets RoyalBlue
        /// again.
        /// </summary>
        static readonly Palette DefaultPalette = new Palette { Colors.RoyalBlue, Colors.OrangeRed, Colors.SeaGreen, Colors.Goldenrod, Colors.MediumPurple };
        static readonly CrosshairOptions DefaultCrosshairOptions = new CrosshairOptions();

        static void SeriesSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ChartElementHelper.ChangeOwnerAndUpdate(d, e, ChartElementChange.UpdateSeriesBinding);
        }

        readonly ChartElementCollection<Legend> legends = new ChartElementCollection<Legend>();
        readonly ViewController controller = new ViewController();
        /// <summary>
        /// Replaced wholesale by NotifySeriesInsert and reset to an empty list at the start of
        /// every binding update.
        /// </summary>
        IList<ISeries> series = new List<ISeries>();
        /// <summary>
        /// Stays null until OnApplyTemplate runs; UpdateScene returns early while it is null.
        /// </summary>
        ModelVisual3D seriesModels;
        /// <summary>
        /// Guards ProcessChanging against updates raised while one is already being applied.
        /// </summary>
        bool updating;

        [Category("Elements")]
        [Description("Gets or sets the source that provides the chart's series.")]
        public Series3DSourceBase SeriesSource {
            get { return (Series3DSourceBase)GetValue(SeriesSourceProperty); }
            set { SetValue(SeriesSourceProperty, value); }
        }
        [Category("Elements")]
        [Description("Returns the chart's legends.")]
        public ChartElementCollection<Legend> Legends {
            get { return legends; }
        }
        [Category("Appearance")]
        [Description("Gets or sets the colors used to paint the series.")]
        public Palette Palette {
            get { return (Palette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }
        [Category("Crosshair")]
        [Description("Gets or sets the value specifying whether the crosshair cursor is enabled.")]
        public bool? CrosshairEnabled {
            get { return (bool?)GetValue(CrosshairEnabledProperty); }
            set { SetValue(CrosshairEnabledProperty, value); }
        }
        [Category("Crosshair")]
        [Description("Gets or sets the crosshair cursor settings.")]
        public CrosshairOptions CrosshairOptions {
            get { return (CrosshairOptions)GetValue(CrosshairOptionsProperty); }
            set { SetValue(CrosshairOptionsProperty, value); }
        }
        internal Palette ActualPalette {
            get { return Palette == null ? DefaultPalette : Palette; }
        }
        internal CrosshairOptions ActualCrosshairOptions {
            get { return CrosshairOptions == null ? DefaultCrosshairOptions : CrosshairOptions; }
        }
        internal bool CrosshairSupported {
            get { return true; }
        }
        internal bool CrosshairForced {
            get { return false; }
        }
        internal ViewController Controller {
            get { return controller; }
        }

        public Chart3DControl() {
            // The legends collection is owned by the chart, so adding or removing a legend sends
            // an update up to ProcessChanging.
            DefaultStyleKey = typeof(Chart3DControl);
            ((IOwnedElement)legends).Owner = this;
        }

        /// <summary>
        /// The announced series are the ones the chart draws.
        /// </summary>
        internal void NotifySeriesInsert(IList<ISeries> series) {
            // The list is kept as given. UpdateScene casts each entry to Series3D, so every entry
            // must be a Series3D.
            this.series = series;
        }
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            Viewport3D viewport = GetTemplateChild("PART_Viewport") as Viewport3D;
            // A new container is created each time a template is applied and attached to the
            // template's PART_Viewport if the template has one.
            seriesModels = new ModelVisual3D();
            if (viewport != null)
                viewport.Children.Add(seriesModels);
            // A full update with a series reload follows, so the scene is rebuilt into the new
            // container.
            ChartElementHelper.Update(this, new PropertyUpdateInfo(this, "Template"), ChartElementChange.UpdateSeriesBinding);
        }
        /// <summary>
        /// An update that arrives while another is applied is dropped: the running one rebuilds
        /// everything anyway.
        /// </summary>
        protected override bool ProcessChanging(ChartUpdate updateInfo) {
            if (!updating) {
                updating = true;
                try {
                    // Only updates that carry the UpdateSeriesBinding bit clear and reload the
                    // series; other updates redraw the current list.
                    if ((updateInfo.Change & ChartElementChange.UpdateSeriesBinding) != 0) {
                        // The list is cleared first, so a null SeriesSource leaves nothing drawn.
                        series = new List<ISeries>();
                        if (SeriesSource != null)
                            SeriesSource.UpdateData();
                    }
                    UpdateLegends();
                    UpdateScene();
                } finally {
                    updating = false;
                }
            }
            // Returns true even when the update was dropped, so no update travels past the chart.
            return true;
        }
        Brush GetSeriesBrush(int index) {
            // The series index wraps around the palette: with the five default colors, index 7
            // gives 7 % 5 = 2, which is SeaGreen.
            return new SolidColorBrush(ActualPalette[index % ActualPalette.Count]);
        }
        void UpdateLegends() {
            // Legend items come from the source's GetSeries list, and each item's color is chosen
            // by its position in that list.
            IList<Series3D> sourceSeries = SeriesSource == null ? new List<Series3D>() : SeriesSource.GetSeries();
            foreach (Legend legend in legends) {
                legend.Items.Clear();
                for (int i = 0; i < sourceSeries.Count; i++) {
                    Series3D currSeries = sourceSeries[i];
                    // A series is left out only when it names a different legend or its
                    // ShowInLegend is false.
                    if (currSeries.ActualLegend == legend && currSeries.ShowInLegend != false)
                        legend.Items.Add(new DefaultLegendItem(legend, currSeries, currSeries, currSeries.LegendTextPattern, GetSeriesBrush(i)));
                }
                // Custom items are always placed after the series items in every legend.
                foreach (CustomLegendItem item in legend.CustomItems)
                    legend.Items.Add(item.CreateLegendItem(legend));
            }
        }
        /// <summary>
        /// One box spans the points of all drawn series; each visible, checked series adds the model
        /// its view makes, painted with its palette color.
        /// </summary>
        void UpdateScene() {
            if (seriesModels == null)
                return;
            List<RefinedPoint> points = new List<RefinedPoint>();
            foreach (Series3D currSeries in series)
                points.AddRange(currSeries.RefinedPoints);
            // The box covers the points of every series, including hidden and unchecked ones, so
            // hiding a series does not change the box.
            XYZChartBox diagramBox = new XYZChartBox(points);
            Model3DGroup models = new Model3DGroup();
            for (int i = 0; i < series.Count; i++) {
                Series3D currSeries = (Series3D)series[i];
                // A creator is built for every series before the visibility checks are made; a
                // null creator means that series is not drawn.
                IDrawingModelCreator creator = currSeries.ActualView.CreateModelCreator(currSeries.RefinedPoints, diagramBox);
                if (creator != null && currSeries.Visible && currSeries.CheckedInLegend) {
                    Model3D model = creator.CreateSeriesModel();
                    GeometryModel3D geometry = model as GeometryModel3D;
                    // Only GeometryModel3D models receive the palette material; other kinds of
                    // Model3D are added unchanged.
                    if (geometry != null)
                        geometry.Material = new DiffuseMaterial(GetSeriesBrush(i));
                    models.Children.Add(model);
                }
            }
            // The whole content is replaced on every update, not patched.
            seriesModels.Content = models;
        }
    }

    public class Palette : List<Color> {
    }

    public class CrosshairOptions {
        /// <summary>
        /// Labels are shown unless someone turns them off.
        /// </summary>
        bool showCrosshairLabels = true;

        public bool ShowCrosshairLabels {
            get { return showCrosshairLabels; }
            set { showCrosshairLabels = value; }
        }
    }
}
