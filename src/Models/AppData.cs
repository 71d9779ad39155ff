using System.Reflection;
using System.Runtime.InteropServices;
using Avalonia.Controls;
using TouchstonePro.Utilities;
using TouchstonePro.ViewModels;
using TouchstonePro.Views;

namespace TouchstonePro.Models;

/// <summary>
/// Program-wide state shared by the start, the licence check and the windows.
/// </summary>
public static class AppData
{
    // This build is the registered one. A field, so that the trial branch stays reachable.
    public static bool IsTrialVersion = false;

    public static string VersionNumber => Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "";

    // The licence code composes the Windows layout and the Unix-style one, which Linux shares
    // with macOS: every OS other than Windows takes the OSX branch.
    public static readonly OSPlatform OurOperatingSystemType = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? OSPlatform.Windows : OSPlatform.OSX;

    //------------------------------
    // Composed by MyLicensing
    //------------------------------
    public static string Filename_LIC => MyLicensing.Filename_LIC;

    public static string Filename_INFO => MyLicensing.Filename_INFO;

    public static string Filename_SERIALS => MyLicensing.Filename_SERIALS;

    // -1 while the licence window is open, 1 registered, 0 not
    public static int RegistrationStatus = 0;

    public static LicenseViewModel m_LicenseViewModel = new();

    public static LicenseWindow? m_LicenseWindow;

    public static Window? m_MainWindow;
}
