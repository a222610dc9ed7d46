/*
 * Holds a collection of 3D series declared as XAML content. On update it pushes all of them to the
 * owning chart and reloads each series' points from that series' own point source.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.Charts.Native;
using DevExpress.Charts.Native;

namespace DevExpress.Xpf.Charts {
    [ContentProperty("Series")]
    public class Series3DStorage : Series3DSourceBase {
        /// <summary>
        /// Read-only, so the collection created in the constructor can't be replaced from outside
        /// and the ownership and wrapper set there stay valid.
        /// </summary>
        static readonly DependencyPropertyKey SeriesPropertyKey =
                   DependencyProperty.RegisterReadOnly("Series", typeof(Series3DCollection), typeof(Series3DStorage), new PropertyMetadata());

        public static readonly DependencyProperty SeriesProperty = SeriesPropertyKey.DependencyProperty;

        readonly ChartElementCollectionDecorator<Series3D, ISeries> series;

        [Category("Elements")]
        [Description("Returns the collection of the provided series.")]
        public Series3DCollection Series {
            get { return (Series3DCollection)GetValue(SeriesProperty); }
        }

        public Series3DStorage() {
            SetValue(SeriesPropertyKey, new Series3DCollection());
            ((IOwnedElement)Series).Owner = this;
            series = new ChartElementCollectionDecorator<Series3D, ISeries>(Series);
        }

        protected internal override IList<Series3D> GetSeries() {
            return Series;
        }
        /// <summary>
        /// Each series' points are cleared before its point source reloads them, so a source that
        /// reinserts every point does not add a second copy. A series without a point source ends
        /// up with no points.
        /// </summary>
        protected internal override void UpdateData() {
            Chart.NotifySeriesInsert(series);
            foreach (Series3D currSeries in Series) {
                currSeries.NotifyPointsClear();
                if (currSeries.PointSource != null)
                    currSeries.PointSource.UpdateData();
            }
        }
    }
}
