/*
 * Exercises chart resets through a real main window under Avalonia's headless test runner.
 * OpenMainWindow sets the panel range and dirties every chart and history, then an action runs.
 * AssertReset then checks the frequency set, each chart's single empty series and X axis, and all
 * three histories. The registered panel and view are static, so each test opens its own window to
 * register fresh ones.
 */
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Avalonia;
using TouchstonePro.Models;
using TouchstonePro.ViewModels;
using TouchstonePro.Views;
using Xunit;

namespace TouchstonePro.Tests;

/// <summary>
/// PrepCharts.ResetAll, the control panel and the windows, as the main window joins them.
/// </summary>
public class ChartsTests
{
    /// <summary>
    /// Names of the eight charts in the spectrum view; every one must come back reset.
    /// </summary>
    private static readonly string[] ChartNames = { "LvChart1", "LvChart2", "LvChart3", "LvChart4", "LvChart5", "LvChart6", "LvChart7", "LvChart8" };

    private static MainWindow OpenMainWindow(decimal dStartMHz, decimal dStopMHz)
    {
        MainWindow mainWindow = new();
        AppData.m_MainWindow = mainWindow;
        mainWindow.Show();
        Panel().FindControl<NumericUpDown>("StartFreq")!.Value = dStartMHz;
        Panel().FindControl<NumericUpDown>("StopFreq")!.Value = dStopMHz;
        foreach (string strName in ChartNames)
        {
            // Two series with points, so a reset shows both in the series count and in the emptied
            // values.
            Chart(strName).Series = new ISeries[] { new LineSeries<double>(new double[] { 1, 2, 3 }), new LineSeries<double>(new double[] { 4 }) };
        }
        // One entry in each static history, which a reset has to clear.
        SmartFrequenciesViewModel.History.Add(100);
        MonitoredFrequenciesViewModel.History.Add(100);
        MonitoredBandsViewModel.History.Add((100, 200));
        return mainWindow;
    }

    private static ControlPanel Panel() => (ControlPanel)MainViewModel._ourControlPanel!;

    private static CartesianChart Chart(string strName) => SpectrumAnalysisView._ourSpectrumAnalysisView!.FindControl<CartesianChart>(strName)!;

    private static void AssertReset(double dStartMHz, double dStopMHz)
    {
        Assert.Equal(dStartMHz, MainViewModel.FrequencySet.First());
        Assert.Equal(dStopMHz, MainViewModel.FrequencySet.Last());
        foreach (string strName in ChartNames)
        {
            ISeries series = Assert.Single(Chart(strName).Series);
            Assert.Empty((IEnumerable)series.Values!);
            Axis axis = (Axis)Assert.Single(Chart(strName).XAxes);
            // The axis must span exactly the expected start and stop.
            Assert.Equal((dStartMHz, dStopMHz), (axis.MinLimit, axis.MaxLimit));
        }
        Assert.Empty(SmartFrequenciesViewModel.History);
        Assert.Empty(MonitoredFrequenciesViewModel.History);
        Assert.Empty(MonitoredBandsViewModel.History);
    }

    [AvaloniaFact]
    public void ResetAll_RegeneratesFrequencySet_AndEmptiesChartsAndHistories()
    {
        MainWindow mainWindow = OpenMainWindow(100m, 101m);

        // With true, the 0 and 0 given here don't set the range: the set is rebuilt from the
        // panel's 100 and 101.
        PrepCharts.ResetAll(0, 0, true);

        AssertReset(100, 101);
        // 40 steps of 0.025 MHz plus the stop give 41 points.
        Assert.Equal(41, MainViewModel.FrequencySet.Count);
        Assert.Equal(100.025, MainViewModel.FrequencySet[1]);
        mainWindow.Close();
    }

    [AvaloniaFact]
    public async Task GenerateButton_ResetsOnNewRange_AndRefusesStopNotAboveStart()
    {
        MainWindow mainWindow = OpenMainWindow(433m, 434.01m);
        Button generateButton = Panel().FindControl<Button>("GenerateButton")!;

        generateButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        AssertReset(433, 434.01);
        // 1.01 / 0.025 = 40.4 rounds up to 41 steps, so the point before the stop of 434.01 is
        // 434.
        Assert.Equal(434, MainViewModel.FrequencySet[^2]);

        // One point put back, so a reset that wrongly runs would show.
        Chart("LvChart1").Series = new ISeries[] { new LineSeries<double>(new double[] { 1 }) };
        Panel().FindControl<NumericUpDown>("StopFreq")!.Value = 433m;
        generateButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        // CloseBox awaits a box with the given title and returns that title; a stop equal to the
        // start is refused.
        Assert.Equal("FREQUENCY RANGE", await TestApp.CloseBox("FREQUENCY RANGE"));
        // The refused range leaves the old set and LvChart1's point in place.
        Assert.Equal(434.01, MainViewModel.FrequencySet.Last());
        Assert.NotEmpty((IEnumerable)Chart("LvChart1").Series.Single().Values!);
        mainWindow.Close();
    }

    [AvaloniaFact]
    public async Task ResetAll_WithoutControlPanelOrSpectrumView_ReportsError()
    {
        MainWindow mainWindow = OpenMainWindow(100m, 101m);
        mainWindow.Close();
        AppData.m_MainWindow = null;

        // Without a registered panel, ResetAll shows an ERROR box instead of resetting.
        MainViewModel._ourControlPanel = null;
        PrepCharts.ResetAll(100, 101, true);
        Assert.Equal("ERROR", await TestApp.CloseBox("ERROR"));

        // Without a registered spectrum view, it reports ERROR even when the set is not rebuilt.
        SpectrumAnalysisView._ourSpectrumAnalysisView = null;
        PrepCharts.ResetAll(100, 101, false);
        Assert.Equal("ERROR", await TestApp.CloseBox("ERROR"));
    }

    [AvaloniaFact]
    public void TestWindows_OpenWithTheirChartAndOwnViewModel()
    {
        TestWindow4 window4 = new();
        TestWindow5 window5 = new();
        window4.Show();
        window5.Show();

        Assert.NotNull(window4.FindControl<CartesianChart>("LvChart1"));
        Assert.NotNull(window5.FindControl<CartesianChart>("LvChart1"));
        Assert.IsType<MainViewModel>(window4.DataContext);
        Assert.IsType<MainViewModel>(window5.DataContext);
        // Each test window builds its own MainViewModel.
        Assert.NotSame(window4.DataContext, window5.DataContext);
        window4.Close();
        window5.Close();
    }
}
