/*
 * Reads the start and stop frequencies, rebuilds the shared frequency set in 0.025 MHz steps, and
 * can reset the charts to the new range. The constructor registers the panel where StartUp and
 * PrepCharts.ResetAll look it up.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using TouchstonePro.Utilities;
using TouchstonePro.ViewModels;

namespace TouchstonePro.Views;

/// <summary>
/// Start and stop frequency and the Generate Frequency Set button.
/// </summary>
public partial class ControlPanel : UserControl
{
    private const double dStepMHz = 0.025;

    public ControlPanel()
    {
        InitializeComponent();
        // The last panel constructed replaces any earlier one in this static slot.
        MainViewModel._ourControlPanel = this;
    }

    /// <summary>
    /// An empty box reads as 0 MHz.
    /// </summary>
    public double StartFreqMHz => (double)(StartFreq.Value ?? 0);

    public double StopFreqMHz => (double)(StopFreq.Value ?? 0);

    private void OnGenerateClick(object? sender, RoutedEventArgs e)
    {
        OnGenerateFrequencySet(true);
    }

    //======================================================================================
    // Fills the frequency set from start to stop, both ends included
    //======================================================================================
    public void OnGenerateFrequencySet(bool bResetCharts)
    {
        double dStartFreqMHz = StartFreqMHz;
        double dStopFreqMHz = StopFreqMHz;
        // A refused range leaves the frequency set and the charts as they were.
        if (dStopFreqMHz <= dStartFreqMHz)
        {
            _ = MyMessageBox.ShowSimple("FREQUENCY RANGE", "The stop frequency must be above the start frequency.", 300, 600);
            return;
        }

        MainViewModel.FrequencySet.Clear();
        // Rounding before Ceiling drops floating-point noise. From 100 to 101 gives exactly 40
        // steps (100 to 100.975); from 433 to 434.01 gives 40.4, so 41 steps ending at 434.
        int iSteps = (int)Math.Ceiling(Math.Round((dStopFreqMHz - dStartFreqMHz) / dStepMHz, 6));
        for (int i = 0; i < iSteps; i++)
        {
            MainViewModel.FrequencySet.Add(Math.Round(dStartFreqMHz + i * dStepMHz, 6));
        }
        // The stop is appended exactly, so 100 to 101 yields 41 points, and the last gap may be
        // shorter than a step.
        MainViewModel.FrequencySet.Add(dStopFreqMHz);

        if (true == bResetCharts)
        {
            // False, since the set has just been rebuilt here.
            PrepCharts.ResetAll(dStartFreqMHz, dStopFreqMHz, false);
        }
    }
}
