/*
 * Runs the startup licence calls with DEVICE_SERIAL either missing or set. It checks which message
 * box each call raises and whether the call fails, and also covers the stored licence files' life
 * cycle and folder layout. Each call that shows boxes runs as an unawaited task while
 * TestApp.CloseBox dismisses the expected box; then the task's result is awaited.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using TouchstonePro.Models;
using TouchstonePro.Utilities;
using TouchstonePro.Views;
using Xunit;

namespace TouchstonePro.Tests;

/// <summary>
/// The licence check at start, as the program calls it; the licence server stand-in refuses.
/// </summary>
public class LicensingTests
{
    private const string strWhichApp = "ClearWaves";

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with the file paths composed
    /// and no stored licence.
    /// </summary>
    public LicensingTests()
    {
        MyLicensing.ComposePersistedLicenseKeyFolderAndFiles_I(strWhichApp);
        MyLicensing.Delete(strWhichApp);
    }

    [AvaloniaFact]
    public async Task Start_WithoutDevice_ShowsCouldNotConnectAndFails()
    {
        // With no serial set, registration ends with a COULD NOT CONNECT box and fails.
        Environment.SetEnvironmentVariable("DEVICE_SERIAL", null);
        SplashScreen splashScreen = new();
        splashScreen.Show();
        Task<MyLicensing.Foo> task = MyLicensing.HandleRegistration(splashScreen);

        Assert.Equal("COULD NOT CONNECT", await TestApp.CloseBox("COULD NOT CONNECT"));
        Assert.False((await task).Result);
        splashScreen.Close();
    }

    [AvaloniaFact]
    public async Task Start_WithDeviceAndNoLicenceFiles_ShowsNoInternetOrNoServerAndFails()
    {
        Environment.SetEnvironmentVariable("DEVICE_SERIAL", "AB12-3456-7890");
        // A null splash screen is accepted.
        Task<MyLicensing.Foo> task = MyLicensing.HandleRegistration(null);

        string strTitle = await TestApp.CloseBox("NO INTERNET", "NO SERVER");
        // Which box appears depends on whether the machine can reach the internet.
        Assert.Equal(Avalonia.Common.Licensor.CanConnectToInternet() ? "NO SERVER" : "NO INTERNET", strTitle);
        Assert.False((await task).Result);
    }

    [AvaloniaFact]
    public async Task OnTestLicense_ShowsFail()
    {
        Environment.SetEnvironmentVariable("DEVICE_SERIAL", null);
        Task task = MyLicensing.OnTestLicense();

        // OnTestLicense first reports COULD NOT CONNECT, then shows FAIL rather than SUCCESS.
        await TestApp.CloseBox("COULD NOT CONNECT");
        Assert.Equal("FAIL", await TestApp.CloseBox("FAIL", "SUCCESS"));
        await task;
    }

    [AvaloniaFact]
    public async Task TrialWithoutDevice_Fails_AndVersionIsValidWithoutServer()
    {
        Environment.SetEnvironmentVariable("DEVICE_SERIAL", null);
        Task<MyLicensing.Foo> task = MyLicensing.HandleTrialPeriod(null);

        Assert.Equal("COULD NOT CONNECT", await TestApp.CloseBox("COULD NOT CONNECT"));
        Assert.False((await task).Result);
        // The version check passes with a null splash screen.
        Assert.True((await MyLicensing.IsValidAppVersion(null)).Result);
    }

    [AvaloniaFact]
    public void StoredLicence_IsValidForItsSerialOnly_UntilDeleted()
    {
        Assert.True(MyLicensing.CreateAndStore(strWhichApp, "KEY-1234567", "AB1234567890"));

        Assert.True(MyLicensing.IsValid(strWhichApp, "AB1234567890"));
        // Spaces and hyphens in the serial don't count; one changed digit does.
        Assert.True(MyLicensing.IsValid(strWhichApp, "AB 1234-567890"));
        Assert.False(MyLicensing.IsValid(strWhichApp, "AB1234567891"));

        // A SERIALS file is written so that Delete must remove it along with LIC and INFO.
        File.WriteAllText(AppData.Filename_SERIALS, "x");
        Assert.True(MyLicensing.Delete(strWhichApp));
        Assert.False(File.Exists(AppData.Filename_LIC) || File.Exists(AppData.Filename_INFO) || File.Exists(AppData.Filename_SERIALS));
        Assert.False(MyLicensing.IsValid(strWhichApp, "AB1234567890"));

        // Scan data, settings and stats files all go in the licence key folder, which lies under
        // HOME.
        MyLicensing.ComposeScanDataFolderAndFiles_I(strWhichApp);
        Assert.Equal(MyLicensing.LicenseKeyFolder, Path.GetDirectoryName(MyLicensing.Filename_Data));
        Assert.Equal(MyLicensing.LicenseKeyFolder, Path.GetDirectoryName(MyLicensing.Filename_Settings));
        Assert.Equal(MyLicensing.LicenseKeyFolder, Path.GetDirectoryName(MyLicensing.Filename_Stats));
        Assert.StartsWith(Environment.GetEnvironmentVariable("HOME")!, MyLicensing.LicenseKeyFolder);
    }
}
