/*
 * Runs startup once Avalonia has initialized, and only for a classic desktop lifetime. The splash
 * screen shows while the licence registration is awaited. If registration fails, every window
 * closes and the app shuts down; otherwise the main window opens and the charts are reset over the
 * control panel's range. StartUp is async void, so OnFrameworkInitializationCompleted returns
 * before registration finishes.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using TouchstonePro.Models;
using TouchstonePro.Utilities;
using TouchstonePro.ViewModels;
using TouchstonePro.Views;

namespace TouchstonePro;

/// <summary>
/// Starts the program: splash screen, licence check, then the main window with prepped charts.
/// </summary>
public partial class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            StartUp(desktop);
        }
        base.OnFrameworkInitializationCompleted();
    }

    //======================================================================================
    // Nothing opens the main window without a passed licence check
    //======================================================================================
    private static async void StartUp(IClassicDesktopStyleApplicationLifetime desktop)
    {
        // Composes the licence folder and file paths for this app name before registration uses
        // them.
        MyLicensing.ComposePersistedLicenseKeyFolderAndFiles_I("ClearWaves");

        SplashScreen splashScreen = new();
        splashScreen.Show();

        using MyLicensing.Foo rc = await MyLicensing.HandleRegistration(splashScreen);
        // A failed registration closes the splash screen along with every other window before
        // shutdown, so no main window is ever built.
        if (false == rc.Result)
        {
            Support.CloseAllWindows();
            desktop.Shutdown();
            return;
        }

        MainWindow mainWindow = new();
        AppData.m_MainWindow = mainWindow;
        desktop.MainWindow = mainWindow;
        mainWindow.Show();
        // The splash closes only after the main window is shown and set as the lifetime's main
        // window.
        splashScreen.Close();

        ControlPanel controlPanel = (ControlPanel)MainViewModel._ourControlPanel;
        // The cast relies on a ControlPanel having registered itself in its constructor by now;
        // true makes ResetAll rebuild the frequency set from the panel's values.
        PrepCharts.ResetAll(controlPanel.StartFreqMHz, controlPanel.StopFreqMHz, true);
    }
}
