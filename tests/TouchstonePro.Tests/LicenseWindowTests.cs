/*
 * Drives the licence window through registration with a stored licence and a set device serial. It
 * checks that bad keys keep the window open and that closing the window ends registration as
 * failed.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using TouchstonePro.Models;
using TouchstonePro.Utilities;
using TouchstonePro.Views;
using Xunit;

namespace TouchstonePro.Tests;

/// <summary>
/// The licence window that HandleRegistration opens when a stored licence has no SERIALS record.
/// </summary>
public class LicenseWindowTests
{
    [AvaloniaFact]
    public async Task LicenseWindow_RefusesShortAndUnknownKeys_ClosingItFailsRegistration()
    {
        Environment.SetEnvironmentVariable("DEVICE_SERIAL", "AB12-3456-7890");
        MyLicensing.Delete("ClearWaves");
        MyLicensing.CreateAndStore("ClearWaves", "KEY-1234567", "AB12-3456-7890");
        SplashScreen splashScreen = new();
        splashScreen.Show();
        Task<MyLicensing.Foo> task = MyLicensing.HandleRegistration(splashScreen);
        // HandleRegistration opens the window asynchronously, so this polls up to 200 times at 50
        // ms, about 10 s.
        for (int i = 0; i < 200 && true != AppData.m_LicenseWindow?.IsVisible; i++)
        {
            await Task.Delay(50);
        }
        LicenseWindow window = AppData.m_LicenseWindow;
        // The splash screen is hidden while the licence window is up.
        Assert.False(splashScreen.IsVisible);

        TextBox keyBox = window.FindControl<TextBox>("LicenseKeyBox")!;
        Button registerButton = window.FindControl<Button>("RegisterButton")!;
        // A six-character key is refused with a LICENSE KEY box; status stays -1 while the window
        // is open.
        keyBox.Text = "SHORT6";
        registerButton.Command!.Execute(null);
        await TestApp.CloseBox("LICENSE KEY");
        Assert.True(window.IsVisible);
        Assert.Equal(-1, AppData.RegistrationStatus);

        // A longer key that isn't known gets INVALID LICENSE KEY instead.
        keyBox.Text = "KEY-NOT-KNOWN-1";
        registerButton.Command!.Execute(null);
        await TestApp.CloseBox("INVALID LICENSE KEY");
        Assert.True(window.IsVisible);
        Assert.Equal(-1, AppData.RegistrationStatus);

        window.Close();
        // Closing without a valid key sets status 0, and the awaited registration fails.
        Assert.Equal(0, AppData.RegistrationStatus);
        Assert.False((await task).Result);
        splashScreen.Close();
        // Removes the stored licence so later tests start without one.
        MyLicensing.Delete("ClearWaves");
    }
}
