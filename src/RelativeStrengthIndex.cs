/*
 * Computes a relative strength index over the indicator's refined series and draws it as a
 * polyline in a separate pane. PointsCount (default 14) and ValueLevel (default Close) feed one
 * RelativeStrengthIndexCalculator, and changing either invokes ChartElementHelper.Update. Layout
 * stores the calculator's points in IndicatorPoints, and CreateGeometry later renders them through
 * the pane mapping.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using DevExpress.Charts.Native;
using DevExpress.Xpf.Charts.Native;
using DevExpress.Xpf.Utils;
using DevExpress.Utils.Serializing;
namespace DevExpress.Xpf.Charts {
	
	public class RelativeStrengthIndex : SeparatePaneIndicatorWithPoints {
		const int DefaultPointsCount = 14;
		public static readonly DependencyProperty ValueLevelProperty = DependencyPropertyManager.Register("ValueLevel", typeof(ValueLevel), typeof(RelativeStrengthIndex),
			new PropertyMetadata(Charts.ValueLevel.Close, ChartElementHelper.Update));
		public static readonly DependencyProperty PointsCountProperty= DependencyPropertyManager.Register("PointsCount", typeof(int), typeof(RelativeStrengthIndex),
			new PropertyMetadata(DefaultPointsCount, ChartElementHelper.Update));
		/// <summary>
		/// One calculator instance serves CalculatePoints, CalculateLayoutInternal and GetYRange.
		/// As a result, the Y range comes from the state this object holds and is not computed in
		/// this class.
		/// </summary>
		readonly RelativeStrengthIndexCalculator calculator = new RelativeStrengthIndexCalculator();
		[
		Category("Behavior"),
		XtraSerializableProperty,
		Description("Gets or sets the value specifying which series point value should be used to calculate the indicator.")
		]
		public ValueLevel ValueLevel {
			get { return (ValueLevel)GetValue(ValueLevelProperty); }
			set { SetValue(ValueLevelProperty, value); }
		}
		[Category("Behavior")]
		[XtraSerializableProperty]
		[Description("Gets or sets the number of data points used to calculate the indicator.")]
		public int PointsCount {
			get { return (int)GetValue(PointsCountProperty); }
			set { SetValue(PointsCountProperty, value); }
		}
		public RelativeStrengthIndex() {
			DefaultStyleKey = typeof(RelativeStrengthIndex);
		}
		protected override List<GRealPoint2D> CalculatePoints() {
			return calculator.Calculate(RefinedSeries, PointsCount, ValueLevel);
		}
		protected override MinMaxValues GetYRange() {
			return calculator.YRange;
		}
		protected override Indicator CreateInstance() {
			// The new instance has only default property values.
			return new RelativeStrengthIndex();
		}
		/// <summary>
		/// Appends the two indicator-specific properties after those gathered by the base class.
		/// </summary>
		protected override void CollectAssignableProperties(List<DependencyProperty> properties) {
			base.CollectAssignableProperties(properties);
			properties.Add(ValueLevelProperty);
			properties.Add(PointsCountProperty);
		}
		protected override void CalculateLayoutInternal(PaneMappingBase mapping) {
			// Repeats the CalculatePoints computation with the same three arguments but keeps the
			// result in IndicatorPoints, which CreateGeometry reads. The mapping argument is not
			// used here.
			IndicatorPoints = calculator.Calculate(RefinedSeries, PointsCount, ValueLevel);
		}
		protected override Geometry CreateGeometry(PaneMappingBase mapping) {
			StreamGeometry geometry = new StreamGeometry();
			// When there are no points, an empty StreamGeometry is returned instead of null. The
			// using block disposes the context, which closes the stream geometry.
			if (IndicatorPoints != null && IndicatorPoints.Count > 0) {
				using (StreamGeometryContext ctx = geometry.Open()) {
					DrawPolylineSegment(ctx, mapping, IndicatorPoints);
				}
			}
			return geometry;
		}
	}
}
