/*
 * Checks the relative strength index and standard deviation calculators: result counts and X,
 * worked values, too-short input, value levels, argument order, and YRange after repeated runs.
 */
using System.Collections.Generic;
using DevExpress.Charts.Native;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Charts.Native;
using Xunit;

public class IndicatorCalculatorTests {
    /// <summary>
    /// Arguments run 0, 1, 2 and so on, so a result's X is the index of the point it ends on.
    /// </summary>
    static RefinedSeries Series(params double[] values) {
        List<RefinedPoint> points = new List<RefinedPoint>();
        for (int i = 0; i < values.Length; i++)
            points.Add(new RefinedPoint(i, values[i]));
        return new RefinedSeries(points);
    }

    [Fact]
    public void RelativeStrengthIndexFollowsWildersSmoothing() {
        RefinedSeries closes = Series(44.34, 44.09, 44.15, 43.61, 44.33, 44.83, 45.10, 45.42, 45.84, 46.08,
            45.89, 46.03, 45.61, 46.28, 46.28, 46.00, 46.03, 46.41, 46.22, 45.64);
        List<GRealPoint2D> rsi = new RelativeStrengthIndexCalculator().Calculate(closes, 14, ValueLevel.Close);
        // 20 closes with period 14 leave 6 results, the first at X 14.
        Assert.Equal(6, rsi.Count);
        Assert.Equal(14, rsi[0].X);
        Assert.Equal(70.46, rsi[0].Y, 2);
        Assert.Equal(19, rsi[5].X);
        Assert.Equal(57.92, rsi[5].Y, 2);
    }

    [Fact]
    public void StandardDeviationIsThePopulationDeviationOfASlidingWindow() {
        // Window 2,4,4,4,5,5,7,9 has mean 5 and squared deviations summing to 32; 32 / 8 = 4, root
        // 2. The next window has mean 6 and sum 40, and the root of 5 is 2.2360679775.
        List<GRealPoint2D> deviation = new StandardDeviationCalculator().Calculate(Series(2, 4, 4, 4, 5, 5, 7, 9, 10), 8, ValueLevel.Close);
        Assert.Equal(2, deviation.Count);
        Assert.Equal(7, deviation[0].X);
        Assert.Equal(2, deviation[0].Y, 10);
        Assert.Equal(8, deviation[1].X);
        Assert.Equal(2.2360679775, deviation[1].Y, 10);
    }

    [Fact]
    public void RelativeStrengthIndexWithoutLossesIs100() {
        // The changes +1, 0, +1, +2, +3 hold no loss, so each of the three results is expected to
        // be 100.
        List<GRealPoint2D> rsi = new RelativeStrengthIndexCalculator().Calculate(Series(1, 2, 2, 3, 5, 8), 3, ValueLevel.Close);
        Assert.Equal(new double[] { 100, 100, 100 }, rsi.ConvertAll(PointValue));
    }

    [Fact]
    public void TooFewPointsOrACountBelowOneGiveNoPoints() {
        RefinedSeries series = Series(1, 3, 2, 5);
        // The index needs one point more than its period; the deviation needs as many points as
        // its window, and a window of 0 gives none.
        Assert.Empty(new RelativeStrengthIndexCalculator().Calculate(series, 4, ValueLevel.Close));
        Assert.Single(new RelativeStrengthIndexCalculator().Calculate(series, 3, ValueLevel.Close));
        Assert.Empty(new StandardDeviationCalculator().Calculate(series, 5, ValueLevel.Close));
        Assert.Single(new StandardDeviationCalculator().Calculate(series, 4, ValueLevel.Close));
        Assert.Empty(new StandardDeviationCalculator().Calculate(series, 0, ValueLevel.Close));
    }

    [Fact]
    public void ValueLevelPicksTheValueOfAFinancialPoint() {
        // The points are low, high, open, close. Two values differing by 2d give deviation d: lows
        // give 1, highs 5, opens 0.5 and closes 2. Value is expected to match Close.
        RefinedSeries series = new RefinedSeries(new RefinedPoint[] { new RefinedPoint(0, 1, 10, 5, 7), new RefinedPoint(1, 3, 20, 6, 11) });
        StandardDeviationCalculator calculator = new StandardDeviationCalculator();
        Assert.Equal(1, calculator.Calculate(series, 2, ValueLevel.Low)[0].Y, 10);
        Assert.Equal(5, calculator.Calculate(series, 2, ValueLevel.High)[0].Y, 10);
        Assert.Equal(0.5, calculator.Calculate(series, 2, ValueLevel.Open)[0].Y, 10);
        Assert.Equal(2, calculator.Calculate(series, 2, ValueLevel.Close)[0].Y, 10);
        Assert.Equal(2, calculator.Calculate(series, 2, ValueLevel.Value)[0].Y, 10);
    }

    [Fact]
    public void PointsAreReadInArgumentOrder() {
        // RefinedSeries sorts these to 1, 3, 5, so both windows give 1, the second ending at X 2.
        RefinedSeries series = new RefinedSeries(new RefinedPoint[] { new RefinedPoint(2, 5), new RefinedPoint(0, 1), new RefinedPoint(1, 3) });
        List<GRealPoint2D> deviation = new StandardDeviationCalculator().Calculate(series, 2, ValueLevel.Close);
        Assert.Equal(new double[] { 1, 1 }, deviation.ConvertAll(PointValue));
        Assert.Equal(2, deviation[1].X);
    }

    [Fact]
    public void YRangeIsTheMinMaxOfTheLastResult() {
        StandardDeviationCalculator calculator = new StandardDeviationCalculator();
        // The first run would give 5s. The second gives 1, 0.5 and 2, and YRange reflects only
        // these.
        calculator.Calculate(Series(0, 10, 0, 10), 2, ValueLevel.Close);
        calculator.Calculate(Series(1, 3, 4, 8), 2, ValueLevel.Close);
        Assert.Equal(0.5, calculator.YRange.Min, 10);
        Assert.Equal(2, calculator.YRange.Max, 10);
    }

    static double PointValue(GRealPoint2D point) {
        return point.Y;
    }
}
