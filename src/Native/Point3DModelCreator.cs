/*
 * Bundles a point model with the refined points and the diagram box that it needs.
 * IDrawingModelCreator callers can then build the series model later without passing those
 * arguments again.
 */
namespace DevExpress.Xpf.Charts.Native {
    using System.Collections.Generic;
    using System.Windows.Media.Media3D;
    using DevExpress.Charts.Native;
    using DevExpress.Xpf.Charts.Native;

    public class Point3DModelCreator : IDrawingModelCreator {
        readonly Point3DModelBase model;
        readonly XYZChartBox diagramBox;
        readonly IList<RefinedPoint> refinedPoints;

        public Point3DModelCreator(Point3DModelBase model, IList<RefinedPoint> refinedPoints, XYZChartBox diagramBox) {
            this.model = model;
            this.diagramBox = diagramBox;
            this.refinedPoints = refinedPoints;
        }

        /// <summary>
        /// Delegates entirely to the stored model. Nothing is cached here, so every call reaches
        /// the model again.
        /// </summary>
        Model3D IDrawingModelCreator.CreateSeriesModel() {
            return model.CreateSeriesModel(refinedPoints, diagramBox);
        }
    }
}
