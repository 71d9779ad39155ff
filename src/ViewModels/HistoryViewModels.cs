using System.Collections.Generic;

namespace TouchstonePro.ViewModels;

/// <summary>
/// History of the smart frequencies, in MHz.
/// </summary>
public class SmartFrequenciesViewModel
{
    public static readonly List<double> History = new();

    public static void ResetHistory() => History.Clear();
}

/// <summary>
/// History of the monitored frequencies, in MHz.
/// </summary>
public class MonitoredFrequenciesViewModel
{
    public static readonly List<double> History = new();

    public static void ResetHistory() => History.Clear();
}

/// <summary>
/// History of the monitored bands, start and stop in MHz.
/// </summary>
public class MonitoredBandsViewModel
{
    public static readonly List<(double dStartMHz, double dStopMHz)> History = new();

    public static void ResetHistory() => History.Clear();
}
