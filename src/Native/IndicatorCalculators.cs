using System;
using System.Collections.Generic;
using DevExpress.Charts.Native;
namespace DevExpress.Xpf.Charts.Native {
	/// <summary>
	/// Reads the ValueLevel value of every point, lets the indicator turn them into points and keeps
	/// the Y range of the result. No points come of a pointsCount below 1.
	/// </summary>
	public abstract class IndicatorCalculatorBase {
		MinMaxValues yRange;
		public MinMaxValues YRange { get { return yRange; } }
		/// <summary>
		/// A plain point has one value for every level; Value on a financial point means its close.
		/// </summary>
		static double GetValue(RefinedPoint point, ValueLevel valueLevel) {
			double[] values = point.Values;
			if (values.Length == 1)
				return values[0];
			switch (valueLevel) {
				case ValueLevel.Low:
					return values[0];
				case ValueLevel.High:
					return values[1];
				case ValueLevel.Open:
					return values[2];
				default:
					return values[3];
			}
		}
		public List<GRealPoint2D> Calculate(RefinedSeries refinedSeries, int pointsCount, ValueLevel valueLevel) {
			IList<RefinedPoint> points = refinedSeries.Points;
			double[] values = new double[points.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = GetValue(points[i], valueLevel);
			List<GRealPoint2D> result = new List<GRealPoint2D>();
			if (pointsCount >= 1)
				Calculate(points, values, pointsCount, result);
			double min = double.MaxValue, max = double.MinValue;
			foreach (GRealPoint2D point in result) {
				min = Math.Min(min, point.Y);
				max = Math.Max(max, point.Y);
			}
			yRange = new MinMaxValues(min, max);
			return result;
		}
		protected abstract void Calculate(IList<RefinedPoint> points, double[] values, int pointsCount, List<GRealPoint2D> result);
	}
	/// <summary>
	/// Wilder's relative strength index: the first value, at index pointsCount, averages the gains and
	/// losses of the first pointsCount changes; later ones smooth them. No loss gives 100.
	/// </summary>
	public class RelativeStrengthIndexCalculator : IndicatorCalculatorBase {
		protected override void Calculate(IList<RefinedPoint> points, double[] values, int pointsCount, List<GRealPoint2D> result) {
			double averageGain = 0, averageLoss = 0;
			for (int i = 1; i < values.Length; i++) {
				double change = values[i] - values[i - 1];
				double gain = Math.Max(change, 0);
				double loss = Math.Max(-change, 0);
				if (i <= pointsCount) {
					averageGain += gain / pointsCount;
					averageLoss += loss / pointsCount;
				} else {
					averageGain = (averageGain * (pointsCount - 1) + gain) / pointsCount;
					averageLoss = (averageLoss * (pointsCount - 1) + loss) / pointsCount;
				}
				if (i >= pointsCount)
					result.Add(new GRealPoint2D(points[i].Argument, averageLoss == 0 ? 100 : 100 - 100 / (1 + averageGain / averageLoss)));
			}
		}
	}
	/// <summary>
	/// The population standard deviation of each window of pointsCount values, the first ending at
	/// index pointsCount - 1.
	/// </summary>
	public class StandardDeviationCalculator : IndicatorCalculatorBase {
		protected override void Calculate(IList<RefinedPoint> points, double[] values, int pointsCount, List<GRealPoint2D> result) {
			for (int end = pointsCount - 1; end < values.Length; end++) {
				double sum = 0;
				for (int i = end - pointsCount + 1; i <= end; i++)
					sum += values[i];
				double mean = sum / pointsCount;
				double squares = 0;
				for (int i = end - pointsCount + 1; i <= end; i++)
					squares += (values[i] - mean) * (values[i] - mean);
				result.Add(new GRealPoint2D(points[end].Argument, Math.Sqrt(squares / pointsCount)));
			}
		}
	}
}
