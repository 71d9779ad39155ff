using System.Threading.Tasks;
using Avalonia.Common;
using TouchstonePro.Models;
using TouchstonePro.Utilities;

namespace TouchstonePro.ViewModels;

/// <summary>
/// Registers the licence key typed in the licence window.
/// </summary>
public class LicenseViewModel
{
    // As HandleRegistration names them
    private const string strWhichApp = "ClearWaves";
    private const string strLicenseKeyFolder = "clearwaves-keys-v3";

    public string LicenseKey { get; set; } = "";

    //======================================================================================
    // Asks the licence server for the key; stores it and closes the window when it exists
    //======================================================================================
    public async Task Register()
    {
        string strKey = LicenseKey ?? "";
        if (strKey.Length <= 6)
        {
            await MyMessageBox.ShowSimple("LICENSE KEY", "Please enter a license key of more than 6 characters.", 300, 600);
            return;
        }

        if (!await Licensor.GetObject(Licensor.WhichAWSAccount.Account102, strLicenseKeyFolder, strKey))
        {
            await MyMessageBox.ShowSimple("INVALID LICENSE KEY", string.Format("The license key {0} is not valid.", strKey), 300, 600);
            return;
        }

        MyLicensing.CreateAndStore(strWhichApp, strKey, Device.SerialNumber);
        AppData.RegistrationStatus = 1;
        AppData.m_LicenseWindow?.Close();
    }
}
