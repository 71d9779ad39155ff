using Avalonia.Controls;
using System;
using TouchstonePro.Utilities;
using TouchstonePro.ViewModels;
using TouchstonePro.Views;

namespace TouchstonePro;

/// <summary>
/// Static helper that clears every spectrum chart and the smart, monitored frequency and monitored
/// band histories in one pass.
/// </summary>
public class PrepCharts
{
    //======================================================================================
    // 
    // Master call to prep and refresh all chart data and the monitored frequency/band history
    //
    //======================================================================================
    public async static void ResetAll(double dStartFreqMHz, double dStopFreqMHz, bool bGenerateFrequencySet)
    {
        // Any exception stops the remaining steps and is reported instead of reaching the caller.
        // Charts and histories after the failing step keep their old state.
        try
        {
            // Regeneration runs before any chart or history is cleared, so every prep step below
            // works after the new frequency set exists.
            if (bGenerateFrequencySet)
            {
               // Initialize the Frequency Set first
               ControlPanel controlPanel = (ControlPanel)MainViewModel._ourControlPanel;
               // The cast throws if _ourControlPanel is not a ControlPanel. The catch below then
               // reports it, and nothing gets reset.
               controlPanel.OnGenerateFrequencySet(false);
            }

            //------------------------------
            // Locate the Spectrum Charts
            //------------------------------
            SpectrumAnalysisView spectrumView = SpectrumAnalysisView._ourSpectrumAnalysisView;
            // Charts are looked up again on every reset and stored in static fields that the prep
            // calls read. Find returns null for a missing name. XAML names do not follow display
            // order.
            SpectrumAnalysisView.OurSpectrumChart = spectrumView.Find<LiveChartsCore.SkiaSharpView.Avalonia.CartesianChart>("LvChart1");           // Spectrum Chart
            SpectrumAnalysisView.OurWaterfallChart = spectrumView.Find<LiveChartsCore.SkiaSharpView.Avalonia.CartesianChart>("LvChart2");           // Waterfall Chart
            SpectrumAnalysisView.OurAveragedTrace = spectrumView.Find<LiveChartsCore.SkiaSharpView.Avalonia.CartesianChart>("LvChart8");           // Averaged Chart
            SpectrumAnalysisView.OurDensityChart = spectrumView.Find<LiveChartsCore.SkiaSharpView.Avalonia.CartesianChart>("LvChart3");           // Density Chart
            // The threshold heatmap spans two charts, LvChart6 on top and LvChart7 behind.
            SpectrumAnalysisView.OurSpectrumChart2 = spectrumView.Find<LiveChartsCore.SkiaSharpView.Avalonia.CartesianChart>("LvChart6");           // ThresholdHeatmap Part I - Top Half
            SpectrumAnalysisView.OurThresholdHeatmap = spectrumView.Find<LiveChartsCore.SkiaSharpView.Avalonia.CartesianChart>("LvChart7");           // ThresholdHeatmap Part 2 - Background
            SpectrumAnalysisView.OurThresholdChart = spectrumView.Find<LiveChartsCore.SkiaSharpView.Avalonia.CartesianChart>("LvChart4");           // Threshold Heatmap Chart
            SpectrumAnalysisView.OurDeltaChart = spectrumView.Find<LiveChartsCore.SkiaSharpView.Avalonia.CartesianChart>("LvChart5");           // Delta Chart

            //------------------------------
            // Clear the WaterFall Chart
            //------------------------------
            Waterfall.Prep(SpectrumAnalysisView.OurWaterfallChart);

            //--------------------------------
            // Clear the Density Map
            //--------------------------------
            DensityChart.PrepDensityMap(SpectrumAnalysisView.OurDensityChart);

            //--------------------------------
            // Clear the Threshold Heatmap
            //--------------------------------
            ThresholdHeatmap.PrepHeatmap(SpectrumAnalysisView.OurThresholdHeatmap);

            //------------------------------
            // Clear the Smart Frequencies
            //------------------------------
            SmartFrequenciesViewModel.ResetHistory();

            //------------------------------
            // Clear the Monitored Frequencies
            //------------------------------
            MonitoredFrequenciesViewModel.ResetHistory();

            //------------------------------
            // Clear the Monitored Bands
            //------------------------------
            MonitoredBandsViewModel.ResetHistory();

            //------------------------------
            // Clear the Charts
            //------------------------------  
            SpectrumChart.ShowEmptyCharts();

            //------------------------------
            // Setup the Delta Chart
            //------------------------------  
            DeltaTrace.PrepSpectrumTrace(SpectrumAnalysisView.OurDeltaChart);
        }
        catch (Exception ex)
        {
            // Reports the message with this file and line. The exception is not rethrown and the
            // reset is not retried.
            Support.MyException(Support.__FILE__(), Support.__LINE__(), ex.Message);
        }
    }
}//end class
