using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Threading;
using TouchstonePro;
using TouchstonePro.Tests;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TouchstonePro.Tests;

/// <summary>
/// The program's App, headless, with HOME in a temporary folder so that no real licence file is touched.
/// </summary>
public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp()
    {
        string strHome = Directory.CreateTempSubdirectory("touchstone-home").FullName;
        Directory.CreateDirectory(Path.Combine(strHome, ".local", "share"));
        Environment.SetEnvironmentVariable("HOME", strHome);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        return AppBuilder.Configure<App>().UseSkia().UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false }).AfterSetup(_ =>
        {
            Window.WindowOpenedEvent.AddClassHandler(typeof(Window), (sender, _) => s_openWindows.Add((Window)sender!));
            Window.WindowClosedEvent.AddClassHandler(typeof(Window), (sender, _) => s_openWindows.Remove((Window)sender!));
        });
    }

    // The windows that are open, in the order they opened
    private static readonly List<Window> s_openWindows = new();

    //======================================================================================
    // Waits for an open window with one of the titles, closes it and returns its title
    //======================================================================================
    public static async Task<string> CloseBox(params string[] titles)
    {
        for (int i = 0; i < 200; i++)
        {
            Dispatcher.UIThread.RunJobs();
            Window? window = s_openWindows.FirstOrDefault(w => w.IsVisible && titles.Contains(w.Title));
            if (null != window)
            {
                window.Close();
                return window.Title!;
            }
            await Task.Delay(50);
        }
        throw new TimeoutException("No window titled " + string.Join(" or ", titles));
    }
}
