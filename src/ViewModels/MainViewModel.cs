using System.Collections.Generic;
using Avalonia.Controls;

namespace TouchstonePro.ViewModels;

/// <summary>
/// View model of the main and test windows; holds the registered control panel and the
/// frequency set that the charts span.
/// </summary>
public class MainViewModel
{
    // The ControlPanel registers itself here when it is constructed
    public static UserControl? _ourControlPanel;

    // Frequencies in MHz, made by ControlPanel.OnGenerateFrequencySet
    public static readonly List<double> FrequencySet = new();

    public MainViewModel()
    {
    }
}
