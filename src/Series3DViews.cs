/*
 * Decides how a 3D series is drawn and builds its geometry. A view offers a legend marker
 * template, copying for binding and a hook that gives a model creator. The base view and the
 * surface view give none, while the marker view builds one from its Model or a shared default.
 * Point3DModelBase adds a small cube per point to one mesh, at a place XYZChartBox finds by
 * scaling each axis to the points' own range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Media3D;
using DevExpress.Charts.Native;
using DevExpress.Xpf.Charts.Native;

namespace DevExpress.Xpf.Charts {
    public abstract class Series3DViewBase : Chart3DNonVisualElement, ISeriesView {
        public static readonly DependencyProperty LegendMarkerTemplateProperty =
            DependencyProperty.Register("LegendMarkerTemplate", typeof(DataTemplate), typeof(Series3DViewBase),
            new PropertyMetadata(null, ChartElementHelper.UpdateLegendItems));

        [Category("Presentation")]
        [Description("Gets or sets the template of the series marker shown in the legend.")]
        public DataTemplate LegendMarkerTemplate {
            get { return (DataTemplate)GetValue(LegendMarkerTemplateProperty); }
            set { SetValue(LegendMarkerTemplateProperty, value); }
        }

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor on the runtime type;
        /// the copy keeps that derived type.
        /// </summary>
        internal Series3DViewBase CreateCopyForBinding() {
            Series3DViewBase view = (Series3DViewBase)Activator.CreateInstance(GetType());
            view.CopyPropertiesForBinding(this);
            return view;
        }
        internal void CopyPropertiesForBinding(Series3DViewBase view) {
            // The argument is the source: CreateCopyForBinding calls this on the new view with the
            // original view passed in.
            BindingPropertiesContainer<Series3DViewBase>.Apply(view, this);
        }
        /// <summary>
        /// A view that draws its series returns the creator of the series model; others return none.
        /// </summary>
        internal virtual IDrawingModelCreator CreateModelCreator(IList<RefinedPoint> points, XYZChartBox diagramBox) {
            // SurfaceSeriesView does not override this, so it also yields no creator.
            return null;
        }
    }

    public class SurfaceSeriesView : Series3DViewBase {
    }

    public enum Marker3DLabelPosition {
        Top,
        Center
    }

    public class Marker3DSeriesView : Series3DViewBase {
        /// <summary>
        /// Attached to labels through the static accessors; a label with nothing set reads Top.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
            DependencyProperty.RegisterAttached("LabelPosition", typeof(Marker3DLabelPosition), typeof(Marker3DSeriesView),
            new PropertyMetadata(Marker3DLabelPosition.Top));
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(Point3DModelBase), typeof(Marker3DSeriesView),
            new PropertyMetadata(null, ChartElementHelper.Update));

        /// <summary>
        /// One shared instance serves every marker view whose Model is null.
        /// </summary>
        static readonly Point3DModelBase DefaultModel = new Point3DModelBase();

        public static Marker3DLabelPosition GetLabelPosition(SeriesLabel label) {
            return (Marker3DLabelPosition)label.GetValue(LabelPositionProperty);
        }
        public static void SetLabelPosition(SeriesLabel label, Marker3DLabelPosition position) {
            label.SetValue(LabelPositionProperty, position);
        }

        [Category("Presentation")]
        [Description("Gets or sets the model drawn for each series point.")]
        public Point3DModelBase Model {
            get { return (Point3DModelBase)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        internal override IDrawingModelCreator CreateModelCreator(IList<RefinedPoint> points, XYZChartBox diagramBox) {
            return new Point3DModelCreator(Model == null ? DefaultModel : Model, points, diagramBox);
        }
    }

    /// <summary>
    /// Draws each point as a small cube at its place in the diagram box.
    /// </summary>
    public class Point3DModelBase {
        /// <summary>
        /// The box runs from -0.5 to 0.5, so each cube is 0.04 of its width.
        /// </summary>
        const double HalfSize = 0.02;
        /// <summary>
        /// 36 entries, three per triangle, each a corner number from 0 to 7 that is shifted by the
        /// point's first vertex.
        /// </summary>
        static readonly int[] CubeTriangles = { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };

        /// <summary>
        /// Bit 1 of the corner picks X, bit 2 Y and bit 4 Z; corner 5, binary 101, sits at +X, -Y,
        /// +Z from the center.
        /// </summary>
        static double Offset(int corner, int axisBit) {
            return (corner & axisBit) == 0 ? -HalfSize : HalfSize;
        }

        internal Model3D CreateSeriesModel(IList<RefinedPoint> points, XYZChartBox diagramBox) {
            MeshGeometry3D mesh = new MeshGeometry3D();
            foreach (RefinedPoint point in points) {
                Point3D center = diagramBox.GetPosition(point);
                // All cubes share one mesh, so a point's indices are offset by the vertices
                // already added: the first cube uses 0 to 7, the second 8 to 15.
                int first = mesh.Positions.Count;
                for (int corner = 0; corner < 8; corner++)
                    mesh.Positions.Add(new Point3D(center.X + Offset(corner, 1), center.Y + Offset(corner, 2), center.Z + Offset(corner, 4)));
                foreach (int index in CubeTriangles)
                    mesh.TriangleIndices.Add(first + index);
            }
            return new GeometryModel3D(mesh, null);
        }
    }
}

namespace DevExpress.Xpf.Charts.Native {
    /// <summary>
    /// The creator is built with the points and box, which is why CreateSeriesModel takes no
    /// arguments.
    /// </summary>
    public interface IDrawingModelCreator {
        Model3D CreateSeriesModel();
    }

    /// <summary>
    /// Maps refined points into a unit cube centered at the origin: X argument across, value up and
    /// Y argument in depth.
    /// </summary>
    public class XYZChartBox {
        readonly MinMaxValues xRange;
        readonly MinMaxValues yRange;
        readonly MinMaxValues valueRange;

        public XYZChartBox(IList<RefinedPoint> points) {
            // Opposite extremes let the first point set both bounds; with no points, min stays
            // above max.
            double minX = double.MaxValue, maxX = double.MinValue;
            double minY = double.MaxValue, maxY = double.MinValue;
            double minValue = double.MaxValue, maxValue = double.MinValue;
            foreach (RefinedPoint point in points) {
                minX = Math.Min(minX, point.Argument);
                maxX = Math.Max(maxX, point.Argument);
                minY = Math.Min(minY, point.Argument2);
                maxY = Math.Max(maxY, point.Argument2);
                // Only Values[0] counts: the single value of a plain point, the low of a financial
                // one.
                minValue = Math.Min(minValue, point.Values[0]);
                maxValue = Math.Max(maxValue, point.Values[0]);
            }
            xRange = new MinMaxValues(minX, maxX);
            yRange = new MinMaxValues(minY, maxY);
            valueRange = new MinMaxValues(minValue, maxValue);
        }

        /// <summary>
        /// Each axis maps its min to -0.5 and its max to 0.5. With X from 0 to 10, an argument of 5
        /// lands at 0, and an axis where all points share one value puts them at 0.
        /// </summary>
        internal Point3D GetPosition(RefinedPoint point) {
            return new Point3D(xRange.Normalize(point.Argument) - 0.5, valueRange.Normalize(point.Values[0]) - 0.5, yRange.Normalize(point.Argument2) - 0.5);
        }
    }
}
