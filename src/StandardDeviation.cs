/*
 * Computes a standard deviation over the indicator's refined series and draws it as a polyline in
 * a separate pane. PointsCount (default 14) and ValueLevel (default Close) feed one
 * StandardDeviationCalculator, and changing either invokes ChartElementHelper.Update.
 * CalculateLayoutInternal fills IndicatorPoints, which CreateGeometry then turns into geometry
 * through the pane mapping.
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
	
	public class StandardDeviation : SeparatePaneIndicatorWithPoints {
		const int DefaultPointsCount = 14;
		public static readonly DependencyProperty ValueLevelProperty = DependencyPropertyManager.Register("ValueLevel", typeof(ValueLevel), typeof(StandardDeviation),
			new PropertyMetadata(Charts.ValueLevel.Close, ChartElementHelper.Update));
		public static readonly DependencyProperty PointsCountProperty= DependencyPropertyManager.Register("PointsCount", typeof(int), typeof(StandardDeviation),
			new PropertyMetadata(DefaultPointsCount, ChartElementHelper.Update));
		/// <summary>
		/// This calculator is shared by both point calculations and by GetYRange. GetYRange returns
		/// the calculator's YRange property as-is, without computing a range here.
		/// </summary>
		readonly StandardDeviationCalculator calculator = new StandardDeviationCalculator();
		
		[
		Category("Behavior"),
		Description("Gets or sets the value specifying which series point value should be used to calculate the indicator."),
		XtraSerializableProperty
		]
		public ValueLevel ValueLevel {
			get { return (ValueLevel)GetValue(ValueLevelProperty); }
			set { SetValue(ValueLevelProperty, value); }
		}
		[
		XtraSerializableProperty,
		Description("Gets or sets the number of data points used to calculate the indicator."),
		Category("Behavior")
		]
		public int PointsCount {
			get { return (int)GetValue(PointsCountProperty); }
			set { SetValue(PointsCountProperty, value); }
		}
		public StandardDeviation() {
			DefaultStyleKey = typeof(StandardDeviation);
		}
		protected override List<GRealPoint2D> CalculatePoints() {
			return calculator.Calculate(RefinedSeries, PointsCount, ValueLevel);
		}
		protected override MinMaxValues GetYRange() {
			return calculator.YRange;
		}
		protected override Indicator CreateInstance() {
			// Returns a fresh instance whose ValueLevel and PointsCount are at their defaults.
			return new StandardDeviation();
		}
		/// <summary>
		/// Adds ValueLevel and PointsCount to the list after the properties the base class
		/// collects.
		/// </summary>
		protected override void CollectAssignableProperties(List<DependencyProperty> properties) {
			base.CollectAssignableProperties(properties);
			properties.Add(ValueLevelProperty);
			properties.Add(PointsCountProperty);
		}
		protected override void CalculateLayoutInternal(PaneMappingBase mapping) {
			// Uses the same arguments as CalculatePoints, but stores the list for CreateGeometry
			// instead of returning it. The mapping is ignored at this step.
			IndicatorPoints = calculator.Calculate(RefinedSeries, PointsCount, ValueLevel);
		}
		protected override Geometry CreateGeometry(PaneMappingBase mapping) {
			StreamGeometry geometry = new StreamGeometry();
			// Null or empty IndicatorPoints yields an empty geometry rather than null. The context
			// is opened only when there is something to draw, and disposing it closes the
			// geometry.
			if (IndicatorPoints != null && IndicatorPoints.Count > 0) {
				using (StreamGeometryContext ctx = geometry.Open()) {
					DrawPolylineSegment(ctx, mapping, IndicatorPoints);
				}
			}
			return geometry;
		}
	}
}
