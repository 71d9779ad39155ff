/*
 * Keeps static handles to the latest spectrum view and its charts, so static chart code can reach
 * them without a reference to the view.
 */
using Avalonia.Controls;
using LiveChartsCore.SkiaSharpView.Avalonia;

namespace TouchstonePro.Views;

/// <summary>
/// The eight spectrum charts; PrepCharts.ResetAll looks them up and fills the static fields.
/// </summary>
public partial class SpectrumAnalysisView : UserControl
{
    public static SpectrumAnalysisView? _ourSpectrumAnalysisView;

    public static CartesianChart? OurSpectrumChart;
    public static CartesianChart? OurWaterfallChart;
    public static CartesianChart? OurAveragedTrace;
    public static CartesianChart? OurDensityChart;
    public static CartesianChart? OurSpectrumChart2;
    public static CartesianChart? OurThresholdHeatmap;
    public static CartesianChart? OurThresholdChart;
    public static CartesianChart? OurDeltaChart;

    public SpectrumAnalysisView()
    {
        InitializeComponent();
        // A later instance replaces this one; the chart fields are not set here.
        _ourSpectrumAnalysisView = this;
    }
}
