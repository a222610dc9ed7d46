using System.Collections.Generic;

namespace DevExpress.Charts.Native {
    public enum Scale {
        Qualitative,
        Numerical,
        DateTime,
        Auto
    }

    public interface ISeriesView {
    }

    public interface ISeries {
    }

    public interface ISeriesPoint {
    }

    public interface ISeriesBase {
        ISeriesView SeriesView { get; }
        Scale ArgumentScaleType { get; }
        Scale UserArgumentScaleType { get; }
        Scale ArgumentScaleType2 { get; }
        Scale UserArgumentScaleType2 { get; }
        Scale ValueScaleType { get; }
    }

    public struct GRealPoint2D {
        readonly double x;
        readonly double y;

        public GRealPoint2D(double x, double y) {
            this.x = x;
            this.y = y;
        }

        public double X { get { return x; } }
        public double Y { get { return y; } }
    }

    public struct MinMaxValues {
        readonly double min;
        readonly double max;

        public MinMaxValues(double min, double max) {
            this.min = min;
            this.max = max;
        }

        public double Min { get { return min; } }
        public double Max { get { return max; } }

        /// <summary>
        /// The value's place between Min (0) and Max (1); an empty range puts every value in the middle.
        /// </summary>
        internal double Normalize(double value) {
            if (max == min)
                return 0.5;
            return (value - min) / (max - min);
        }
    }

    /// <summary>
    /// One point in numeric form: its argument, the Y argument of a 3D point, and its values: one for
    /// a plain point, or low, high, open and close for a financial one.
    /// </summary>
    public class RefinedPoint {
        readonly double argument;
        readonly double argument2;
        readonly double[] values;

        public RefinedPoint(double argument, double value) : this(argument, 0, new double[] { value }) {
        }
        public RefinedPoint(double argument, double argument2, double value) : this(argument, argument2, new double[] { value }) {
        }
        public RefinedPoint(double argument, double low, double high, double open, double close) : this(argument, 0, new double[] { low, high, open, close }) {
        }
        RefinedPoint(double argument, double argument2, double[] values) {
            this.argument = argument;
            this.argument2 = argument2;
            this.values = values;
        }

        public double Argument { get { return argument; } }
        public double Argument2 { get { return argument2; } }
        public double[] Values { get { return values; } }
    }

    /// <summary>
    /// The refined points of one series, in argument order.
    /// </summary>
    public class RefinedSeries {
        readonly List<RefinedPoint> points;

        public RefinedSeries(IEnumerable<RefinedPoint> points) {
            this.points = new List<RefinedPoint>(points);
            this.points.Sort(CompareArguments);
        }

        public IList<RefinedPoint> Points { get { return points; } }

        static int CompareArguments(RefinedPoint point1, RefinedPoint point2) {
            return point1.Argument.CompareTo(point2.Argument);
        }
    }
}
