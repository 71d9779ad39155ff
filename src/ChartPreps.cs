/*
 * Resets LiveCharts charts to a blank state. Each Prep method hands ChartPrep.Reset a fresh empty
 * heat or line series, and Reset swaps it in as the chart's only series with a new X axis spanning
 * MainViewModel.FrequencySet. Because the axis comes from that set, the set has to be generated
 * before any chart is reset.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Avalonia;
using TouchstonePro.ViewModels;
using TouchstonePro.Views;

namespace TouchstonePro;

/// <summary>
/// Gives a chart one new, empty series and an X axis over the frequency set.
/// </summary>
public static class ChartPrep
{
    public static void Reset(CartesianChart chart, ISeries series)
    {
        // Assigning a new array drops every earlier series, so the chart always ends up with
        // exactly one.
        chart.Series = new[] { series };
        // First and Last throw on an empty set; a set from 100 to 101 MHz gives limits 100 and
        // 101.
        chart.XAxes = new[] { new Axis { MinLimit = MainViewModel.FrequencySet.First(), MaxLimit = MainViewModel.FrequencySet.Last() } };
    }

    /// <summary>
    /// A new ObservableCollection per call means charts never share point lists, and points added
    /// later are picked up by the chart.
    /// </summary>
    public static ISeries EmptyHeatSeries() => new HeatSeries<WeightedPoint> { Values = new ObservableCollection<WeightedPoint>() };

    public static ISeries EmptyLineSeries() => new LineSeries<ObservablePoint> { Values = new ObservableCollection<ObservablePoint>() };
}

public static class Waterfall
{
    public static void Prep(CartesianChart chart) => ChartPrep.Reset(chart, ChartPrep.EmptyHeatSeries());
}

public static class DensityChart
{
    public static void PrepDensityMap(CartesianChart chart) => ChartPrep.Reset(chart, ChartPrep.EmptyHeatSeries());
}

public static class ThresholdHeatmap
{
    public static void PrepHeatmap(CartesianChart chart) => ChartPrep.Reset(chart, ChartPrep.EmptyHeatSeries());
}

public static class DeltaTrace
{
    public static void PrepSpectrumTrace(CartesianChart chart) => ChartPrep.Reset(chart, ChartPrep.EmptyLineSeries());
}

public static class SpectrumChart
{
    //======================================================================================
    // Spectrum, averaged, threshold heatmap top half and threshold charts
    //======================================================================================
    public static void ShowEmptyCharts()
    {
        // These static chart fields stay null until ResetAll looks the charts up, so this must run
        // after they are filled.
        ChartPrep.Reset(SpectrumAnalysisView.OurSpectrumChart, ChartPrep.EmptyLineSeries());
        ChartPrep.Reset(SpectrumAnalysisView.OurAveragedTrace, ChartPrep.EmptyLineSeries());
        ChartPrep.Reset(SpectrumAnalysisView.OurSpectrumChart2, ChartPrep.EmptyLineSeries());
        ChartPrep.Reset(SpectrumAnalysisView.OurThresholdChart, ChartPrep.EmptyLineSeries());
    }
}
