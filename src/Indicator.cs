using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using DevExpress.Charts.Native;
using DevExpress.Xpf.Charts.Native;
namespace DevExpress.Xpf.Charts {
	/// <summary>
	/// An indicator calculated from the RefinedSeries handed in by whatever hosts it.
	/// </summary>
	public abstract class Indicator : ChartNotificationElement, ICloneable {
		RefinedSeries refinedSeries;
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RefinedSeries RefinedSeries {
			get { return refinedSeries; }
			set {
				refinedSeries = value;
				InvalidateVisual();
			}
		}
		protected abstract Indicator CreateInstance();
		protected virtual void CollectAssignableProperties(List<DependencyProperty> properties) {
			properties.Add(ForegroundProperty);
		}
		protected abstract void CalculateLayoutInternal(PaneMappingBase mapping);
		protected abstract Geometry CreateGeometry(PaneMappingBase mapping);
		/// <summary>
		/// The copy is a new instance that takes this one's assignable property values.
		/// </summary>
		public object Clone() {
			Indicator indicator = CreateInstance();
			List<DependencyProperty> properties = new List<DependencyProperty>();
			CollectAssignableProperties(properties);
			foreach (DependencyProperty property in properties)
				indicator.SetValue(property, GetValue(property));
			return indicator;
		}
		protected override bool ProcessChanging(ChartUpdate updateInfo) {
			InvalidateVisual();
			return true;
		}
	}
	/// <summary>
	/// An indicator drawn as a polyline of calculated points in its own pane.
	/// </summary>
	public abstract class SeparatePaneIndicatorWithPoints : Indicator {
		List<GRealPoint2D> indicatorPoints;
		protected List<GRealPoint2D> IndicatorPoints {
			get { return indicatorPoints; }
			set { indicatorPoints = value; }
		}
		protected abstract List<GRealPoint2D> CalculatePoints();
		protected abstract MinMaxValues GetYRange();
		protected void DrawPolylineSegment(StreamGeometryContext ctx, PaneMappingBase mapping, List<GRealPoint2D> points) {
			ctx.BeginFigure(mapping.GetScreenPoint(points[0]), false, false);
			for (int i = 1; i < points.Count; i++)
				ctx.LineTo(mapping.GetScreenPoint(points[i]), true, false);
		}
		/// <summary>
		/// The pane spans the series' arguments across and the indicator's Y range up.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext) {
			if (RefinedSeries == null || CalculatePoints().Count == 0)
				return;
			IList<RefinedPoint> points = RefinedSeries.Points;
			MinMaxValues argumentRange = new MinMaxValues(points[0].Argument, points[points.Count - 1].Argument);
			PaneMappingBase mapping = new PaneMappingBase(argumentRange, GetYRange(), RenderSize);
			CalculateLayoutInternal(mapping);
			drawingContext.DrawGeometry(null, new Pen(Foreground, 1), CreateGeometry(mapping));
		}
	}
	/// <summary>
	/// Maps an (argument, value) point into a pane of the given size; values grow upwards.
	/// </summary>
	public class PaneMappingBase {
		readonly MinMaxValues argumentRange;
		readonly MinMaxValues valueRange;
		readonly Size size;
		public PaneMappingBase(MinMaxValues argumentRange, MinMaxValues valueRange, Size size) {
			this.argumentRange = argumentRange;
			this.valueRange = valueRange;
			this.size = size;
		}
		public Point GetScreenPoint(GRealPoint2D point) {
			return new Point(argumentRange.Normalize(point.X) * size.Width, (1 - valueRange.Normalize(point.Y)) * size.Height);
		}
	}
}
