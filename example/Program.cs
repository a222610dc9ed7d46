/*
 * Four panes are built and shown in one window. The two 3D charts get their data only through
 * their SeriesSource: a storage filled in code, or an adapter that reads anonymous-type rows by
 * member name. The two indicators share a single RefinedSeries object assigned directly to each.
 * The Application is created and run last, after every pane exists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using DevExpress.Charts.Native;
using DevExpress.Xpf.Charts;

namespace Charts.Example {
    /// <summary>
    /// One window: a 3D chart fed by a series storage, with a legend and a custom item; a 3D chart
    /// fed by a data source adapter; and the two indicators over a dozen closes.
    /// </summary>
    static class Program {
        /// <summary>
        /// WPF needs the thread that creates windows and controls to be single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main() {
            UniformGrid panes = new UniformGrid { Rows = 2, Columns = 2 };
            panes.Children.Add(CreateStorageChart());
            panes.Children.Add(CreateAdapterChart());
            RefinedSeries closes = CreateCloses();
            // Both indicators read the same RefinedSeries instance, so they work on identical
            // closes with the same PointsCount of 5.
            panes.Children.Add(new RelativeStrengthIndex { RefinedSeries = closes, PointsCount = 5, Foreground = Brushes.Purple });
            panes.Children.Add(new StandardDeviation { RefinedSeries = closes, PointsCount = 5, Foreground = Brushes.Teal });
            new Application().Run(new Window { Title = "Charts example", Width = 900, Height = 700, Content = panes });
        }

        static Chart3DControl CreateStorageChart() {
            Series3DStorage storage = new Series3DStorage();
            // The shift of 1 lifts every Markers value one unit above the Surface value at the
            // same (x, y).
            storage.Series.Add(CreateSeries("Surface", new SurfaceSeriesView(), 0));
            storage.Series.Add(CreateSeries("Markers", new Marker3DSeriesView(), 1));
            Legend legend = new Legend();
            legend.CustomItems.Add(new CustomLegendItem { Text = "Target", MarkerBrush = Brushes.Gray });
            Chart3DControl chart = new Chart3DControl { SeriesSource = storage };
            chart.Legends.Add(legend);
            return chart;
        }

        static Series3D CreateSeries(string legendText, Series3DViewBase view, double shift) {
            SeriesPoint3DStorage points = new SeriesPoint3DStorage();
            // The loops give a 4 by 3 grid, 12 points per series; for example x = 1, y = 2 gives
            // Math.Sin(3) ≈ 0.141 plus the shift.
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 3; y++)
                    points.Points.Add(new SeriesPoint3D(x, y, Math.Sin(x + y) + shift));
            return new Series3D { LegendTextPattern = legendText, View = view, PointSource = points };
        }

        static Chart3DControl CreateAdapterChart() {
            // The rows name two series, North and South, with two points each; the member names
            // passed to the adapter below must match these property names.
            object[] rows = {
                new { Series = "North", X = "Jan", Y = 1, Value = 3.0 },
                new { Series = "North", X = "Feb", Y = 1, Value = 4.5 },
                new { Series = "South", X = "Jan", Y = 2, Value = 2.0 },
                new { Series = "South", X = "Feb", Y = 2, Value = 5.0 }
            };
            Series3DTemplate template = new Series3DTemplate { View = new Marker3DSeriesView(), LegendTextPattern = "Region", ShowInLegend = true };
            Chart3DControl chart = new Chart3DControl {
                SeriesSource = new Series3DDataSourceAdapter {
                    DataSource = rows, SeriesDataMember = "Series", XArgumentDataMember = "X",
                    YArgumentDataMember = "Y", ValueDataMember = "Value", SeriesTemplate = template
                }
            };
            // This legend starts with no items; Chart3DControl.UpdateLegends fills its Items on
            // each update.
            chart.Legends.Add(new Legend());
            return chart;
        }

        static RefinedSeries CreateCloses() {
            // Each close becomes a RefinedPoint whose argument is its index, 0 through 11.
            double[] closes = { 44.3, 44.1, 44.2, 43.6, 44.3, 44.8, 45.1, 45.4, 45.8, 46.1, 45.9, 46.0 };
            List<RefinedPoint> points = new List<RefinedPoint>();
            for (int i = 0; i < closes.Length; i++)
                points.Add(new RefinedPoint(i, closes[i]));
            return new RefinedSeries(points);
        }
    }
}
