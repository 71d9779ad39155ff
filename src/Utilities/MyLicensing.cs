/*
 * Gates application startup on licensing. It first checks an S3 folder for a flag marking the
 * running version invalid. It then either counts trial launches per attached device in S3, or
 * validates a persisted license against the attached device's serial number. The persisted license
 * is a pair of local files: one holds the license key as text, and the other holds the serial
 * number encrypted with CRijndael. A third file collects encrypted serials that were accepted
 * before and serves as an offline fallback. The static path fields are shared state filled by the
 * Compose methods, which CreateAndStore, IsValid and Delete call before touching any file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using MessageBox.Avalonia;
using MessageBox.Avalonia.Enums;
using Avalonia.Common;
using TouchstonePro.Models;
using static Avalonia.Common.S3Utils;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using TouchstonePro.Views;
using System.Runtime.InteropServices;
using Avalonia.Controls;



namespace TouchstonePro.Utilities;

/// <summary>
/// Static helpers only; every method reads or writes the shared static path fields below or state
/// on AppData, Licensor, Device and Encryptor.
/// </summary>
public class MyLicensing
{
    /// <summary>
    /// Runs the full registration flow without a splash screen and reports the outcome; if
    /// HandleRegistration ends the process, neither message is shown.
    /// </summary>
    public static async Task OnTestLicense()
    {
        // Foo.Dispose is empty, so the using only scopes the result.
        using var rc = await HandleRegistration(null);
        if (true == rc.Result) 
        {
            await MyMessageBox.ShowSimple("SUCCESS", "Registration succeeded...", 500, 800);
        }
        else if (false == rc.Result)
        {
            await MyMessageBox.ShowSimple("FAIL", "Registration failed...", 500, 800);
        }
    }

    /// <summary>
    /// Returns a Foo whose Result tells whether the app may run. The order is fixed: the version
    /// check, then the trial branch, then the local license files, then the remote key checks,
    /// offline fallbacks and deactivation, and finally the interactive license window. Several
    /// failures call Environment.Exit instead of returning.
    /// </summary>
    public static async Task<Foo> HandleRegistration(SplashScreen? splashScreen)
    {
        Foo rcFalse = new() { Result = false };
        Foo rcTrue = new() { Result = true };

        // A version flagged as invalid closes all windows and ends the process with exit code -1,
        // so no result is returned in that case.
        using (var rc3 = await IsValidAppVersion(splashScreen))
        {
            if (false == rc3.Result)
            {
                Support.CloseAllWindows();
                System.Environment.Exit(-1);
            }
        }

        // Trial builds never reach the license-file logic. A failed trial also ends the process,
        // and a passed trial returns its own result unchanged.
        if (AppData.IsTrialVersion)
        {
            using var rcTrialPeriod = await HandleTrialPeriod(splashScreen);
            if (false == rcTrialPeriod.Result)
            {
                Support.CloseAllWindows();
                System.Environment.Exit(-1);
            }
            return rcTrialPeriod;
        }

        string strWhichApp = "ClearWaves";
        string strLicenseKeyFolder = "clearwaves-keys-v3";
        Licensor.WhichAWSAccount eWhichAccount = Licensor.WhichAWSAccount.Account102;

        // S3 is only probed after an internet connection is found, so canConnectToAmazonS3 true
        // always implies canConnectToInternet true.
        bool canConnectToInternet = false;
        bool canConnectToAmazonS3 = false;

        // This code detects the Internet connection.
        if (Licensor.CanConnectToInternet())
        {
            canConnectToInternet = true;
            canConnectToAmazonS3 = await Licensor.CanAccessAmazonS3(eWhichAccount);
        }

        bool b1 = File.Exists(AppData.Filename_LIC);
        bool b2 = File.Exists(AppData.Filename_INFO);

        string strPersistedSerialNumber = "";
        string strAttachedSerialNumber = Device.SerialNumber;
        string strPersistedLicenseKey = "";

        // The two files count only as a pair, so a lone file is deleted and afterwards b1 == b2.
        // For example, if the serial file exists without the key file, the serial file is removed,
        // both flags become false, and the persisted key and serial stay empty.
        if ((true == b1) && (false == b2))
        {
            File.Delete(AppData.Filename_LIC);
            b1 = false;
        }
        else if ((false == b1) && (true == b2))
        {
            File.Delete(AppData.Filename_INFO);
            b2 = false;
        }

        // Only when both files exist are they read. Otherwise strPersistedLicenseKey stays empty,
        // which turns off every later check guarded by Length > 6.
        if (true == b1)
        {
            if (true == b2)
            {
                strPersistedLicenseKey = "";
                using (var sr = new StreamReader(AppData.Filename_INFO))
                {
                    var strInfo = sr.ReadToEnd();
                    // Trailing CR/LF is stripped so that the key is compared and measured without
                    // its line terminator.
                    strPersistedLicenseKey = strInfo.TrimEnd(new char[] { '\r', '\n' }); ;
                }

                string strLicense = "";
                using (var fileReader = new StreamReader(AppData.Filename_LIC))
                {
                    strLicense = fileReader.ReadToEnd().TrimEnd(new char[] { '\r', '\n' });

                    // ProductCode is set to the same value before each CRijndael is built, so
                    // decryption here uses the same Encryptor pass phrase and salt as encryption
                    // in CreateAndStore and IsValid.
                    Encryptor.ProductCode = strWhichApp;

                    CRijndael cr = new(Encryptor.PassPhrase, Encryptor.SaltValue);
                    strPersistedSerialNumber = cr.DecryptString(strLicense);
                }

            }
        }

        if (true == canConnectToInternet)
        {
            if (true == canConnectToAmazonS3)
            {
                // A persisted key longer than 6 characters must exist as an object in the key
                // folder. If it does not, all local license files are deleted and registration
                // fails without showing the license window.
                if (strPersistedLicenseKey.Length > 6)
                {
                    if (!await Licensor.GetObject(eWhichAccount, strLicenseKeyFolder, strPersistedLicenseKey))
                    {
                        Delete(strWhichApp);
                        string str = string.Format("The persisted license key {0} is not valid.", strPersistedLicenseKey);
                        await MyMessageBox.ShowSimple("INVALID LICENSE KEY", str, 500, 800);
                        return rcFalse;
                    }
                }
            }
        }

        // A serial number shorter than 10 characters is treated as no device attached, and the
        // flow fails before any offline fallback is tried.
        if (Device.SerialNumber.Length < 10)
        {
            await MyMessageBox.ShowCouldNotConnect();
            return rcFalse;
        }

        // Offline, the only test is whether the encrypted serial in the license file matches the
        // attached device; without that match the user is told to connect.
        if (false == canConnectToInternet)
        {
            if (!IsValid(strWhichApp, Device.SerialNumber))
            {
                string str = string.Format("The application needs to register the license key with the license server in the clouds -- however, there is no Internet connection.\n\nPlease connect to the Internet and use your license key to register the application.", Array.Empty<object>());
                await MyMessageBox.ShowSimple("NO INTERNET", str, 500, 800);
                return rcFalse;
            }
        }

        // Whenever S3 is unreachable, including fully offline, a device is accepted at once if its
        // license file matches and its encrypted serial appears anywhere in the serials file.
        // Contains is a substring search, because entries are appended with no separator.
        if (false == canConnectToAmazonS3)
        {
            if (true == IsValid(strWhichApp, Device.SerialNumber) && File.Exists(AppData.Filename_SERIALS))
            {
                Encryptor.ProductCode = strWhichApp;    
                if (Encryptor.ProductCode.Length >= 3)
                {
                    CRijndael cr = new(Encryptor.PassPhrase, Encryptor.SaltValue);
                    string strSerialX = cr.RemoveExtraneousCharacters(strAttachedSerialNumber);
                    var rcCR = cr.EncryptString(strSerialX);

                    char[] charsToTrim2 = { '\r', '\n', '\t', ' ' };
                    string rcSerial = rcCR.Trim(charsToTrim2);

                    var serialsBytes = File.ReadAllBytes(AppData.Filename_SERIALS);
                    if (System.Text.Encoding.UTF8.GetString(serialsBytes).Contains(rcSerial))
                    {
                        return rcTrue;
                    }
                }
            }
        }

        // This rejects only when the license file does not match. An offline device whose file
        // matches but whose serial is missing from the serials file falls through to the license
        // window.
        if ((false == canConnectToAmazonS3) && !IsValid(strWhichApp, Device.SerialNumber))
        {
            string str = string.Format("The application needs to register the license key with the license server in the clouds -- however, the Amazon server is not currently available.\n\nPlease check again for access to the Amazon server and use your license key to register the application.", Array.Empty<object>());
            await MyMessageBox.ShowSimple("NO SERVER", str, 500, 800);
            return rcFalse;
        }

        // A deactivated key deletes the local files and shows a message, but does not return.
        // bDeactivated only stops the two branches below, so the flow still reaches the license
        // window.
        bool bDeactivated = false;
        if (true == canConnectToInternet)
        {
            if (true == canConnectToAmazonS3)
            {
                if (strPersistedLicenseKey.Length > 6)
                {
                    if (await Licensor.IsDeactivated(eWhichAccount, strPersistedLicenseKey))
                    {
                        Delete(strWhichApp);
                        string str = string.Format("The license key {0} has been deactivated.  Registration requires a valid license key.", strPersistedLicenseKey);
                        await MyMessageBox.ShowSimple("DEACTIVATED LICENSE", str, 500, 800);
                        bDeactivated = true;
                    }
                }
            }
        }
        // Silent online acceptance needs a persisted key plus Licensor.AssociatedSerialNumber and
        // the attached serial each longer than 6 characters. Licensor.AssociatedSerialNumber must
        // then equal both the attached serial and the decrypted persisted serial. Any mismatch
        // shows a message and continues to the license window.
        if ((false == bDeactivated) &&
            (true == canConnectToInternet) && 
            (true == canConnectToAmazonS3) && 
            (strPersistedLicenseKey.Length > 6) &&
            (Licensor.AssociatedSerialNumber.Length > 6) &&
            (strAttachedSerialNumber.Length > 6))
        {
            if (false == Licensor.AssociatedSerialNumber.Equals(strAttachedSerialNumber))
            {
                string str = string.Format("The serial number {0} for the attached device does not match with the license key {1}.  Each license key can be associated with only one RF Explorer S/N.", strAttachedSerialNumber, strPersistedLicenseKey);
                await MyMessageBox.ShowSimple("S/N MISMATCH", str, 500, 800);
            }
            else
            {
                if (false == Licensor.AssociatedSerialNumber.Equals(strPersistedSerialNumber)) 
                {
                    string str = string.Format("The serial number {0} for the attached device does not match with the license key {1}.  Each license key can be associated with only one RF Explorer S/N.", strAttachedSerialNumber, strPersistedLicenseKey);
                    await MyMessageBox.ShowSimple("S/N MISMATCH", str, 500, 800);
                }
                else
                {
                    AppData.RegistrationStatus = 1;
                    return rcTrue;
                }
            }
        }
        else if ((false == bDeactivated) && (true == canConnectToInternet)) 
        {
            if (true == canConnectToAmazonS3)
            {
                if (strPersistedLicenseKey.Length > 6)
                {
                    Delete(strWhichApp);
                }
            }
        }

        // The splash screen is hidden so the license window is not covered.
        if (null != splashScreen)
        {
            splashScreen.Hide();
        }

        var window = new LicenseWindow { DataContext = AppData.m_LicenseViewModel };
        AppData.m_LicenseWindow = window;
        // -1 means pending. It is set before Show so the polling loop cannot see an older value
        // and return at once.
        AppData.RegistrationStatus = -1;
        window.Show();

        // Polls once per second until RegistrationStatus leaves -1. If it never changes, this
        // await never completes.
        do
        {
            await Task.Delay(1000);
        }
        while (-1 == AppData.RegistrationStatus);

        // Only 1 counts as success; any other value returns rcFalse. On success, the attached
        // device's encrypted serial is added to the serials file once, so later launches without
        // S3 pass the fallback. For example, the first success creates the file with one token; a
        // second success for the same device finds it and appends nothing.
        if (1 == AppData.RegistrationStatus)  
        {
            Encryptor.ProductCode = strWhichApp;
            if (Encryptor.ProductCode.Length >= 3)
            {
                CRijndael cr = new(Encryptor.PassPhrase, Encryptor.SaltValue);
                string strSerialX = cr.RemoveExtraneousCharacters(strAttachedSerialNumber);
                var rcCR = cr.EncryptString(strSerialX);

                char[] charsToTrim2 = { '\r', '\n', '\t', ' ' };
                string rcSerial = rcCR.Trim(charsToTrim2);
                if (!File.Exists(AppData.Filename_SERIALS))
                {
                    // AppendAllText creates the file when it is missing, so both branches write
                    // the same way.
                    File.AppendAllText(AppData.Filename_SERIALS, rcSerial);
                }
                else
                {
                    var serialsBytes = File.ReadAllBytes(AppData.Filename_SERIALS);
                    if (!System.Text.Encoding.UTF8.GetString(serialsBytes).Contains(rcSerial))
                    {
                        File.AppendAllText(AppData.Filename_SERIALS, rcSerial);
                    }
                }
            }

            return rcTrue;
        }

        return rcFalse;
    }

    /// <summary>
    /// Counts trial launches per device as objects in an S3 folder and allows three. Unlike
    /// licensed mode, it requires both internet and S3, and every failure returns rcFalse. The
    /// splash screen is hidden before each message so the dialog is visible.
    /// </summary>
    public static async Task<Foo> HandleTrialPeriod(SplashScreen? splashScreen)
    {
        Foo rcFalse = new() { Result = false };
        Foo rcTrue = new() { Result = true };

        string strSerialFolder = "trial-clearwaves";

        Licensor.WhichAWSAccount eWhichAccount = Licensor.WhichAWSAccount.Account102;

        bool canConnectToInternet = false;
        bool canConnectToAmazonS3 = false;

        // This code detects the Internet connection.
        if (Licensor.CanConnectToInternet())
        {
            canConnectToInternet = true;
            canConnectToAmazonS3 = await Licensor.CanAccessAmazonS3(eWhichAccount);
        }

        string strAttachedSerialNumber = Device.SerialNumber;

        // The same under-10-character rule treats the device as absent.
        if (Device.SerialNumber.Length < 10)
        {
            if (null != splashScreen) 
            {
                splashScreen.Hide();
            }
            await MyMessageBox.ShowCouldNotConnect();
            return rcFalse;
        }
        
        if (false == canConnectToInternet)
        {
            if (null != splashScreen)
            {
                splashScreen.Hide();
            }
            string strMessage = string.Format("The application needs to communicate with the trial server in the clouds -- however, there is no Internet connection.\n\nPlease connect to the Internet and try again.", Array.Empty<object>());
            await MyMessageBox.ShowSimple("NO INTERNET", strMessage, 500, 800);
            return rcFalse;
        }

        if (false == canConnectToAmazonS3) 
        {
            if (null != splashScreen)
            {
                splashScreen.Hide();
            }
            string strMessage = string.Format("The application needs to communicate with the trial server in the clouds -- however, the server is not currently available.\n\nPlease try again later.", Array.Empty<object>());
            await MyMessageBox.ShowSimple("NO SERVER", strMessage, 500, 800);
            return rcFalse;
        }

        // The number of objects the listing returns for this serial is taken as the number of
        // launches already used.
        Licensor.BucketList bucketList = await Licensor.ListBucketContentsAsync(eWhichAccount, strSerialFolder, strAttachedSerialNumber);
        int iCount_Keys = bucketList.contents.Count;

        // Worked example: a count of 2 passes this check, creates the object ".3", reports 3 of 3
        // and returns true; the next launch lists 3 objects and ends the trial.
        if (iCount_Keys >= 3)
        {
            if (null != splashScreen)
            {
                splashScreen.Hide();
            }
            string strMessage = string.Format("The trial period has ended with 3 launches of the application for RF Explorer device {0}.\n\nThank you for trying ClearWaves.", Device.SerialNumber);
            await MyMessageBox.ShowSimple("TRIAL ENDED", strMessage, 500, 800);
            return  rcFalse;  
        }

        // The new object name uses count + 1, so the names for a device run serial.1, serial.2,
        // serial.3.
        await Licensor.CreateObject(eWhichAccount, strSerialFolder, string.Format("{0}.{1}", strAttachedSerialNumber, iCount_Keys+1));

        if (null != splashScreen)
        {
            splashScreen.Hide();
        }
        string strMessage2 = string.Format("The trial period is active -- you have used {0} of 3 available application launches for RF Explorer device {1}.\n\nThank you for trying ClearWaves.", (iCount_Keys + 1), Device.SerialNumber);
        await MyMessageBox.ShowSimple("TRIAL ACTIVE", strMessage2, 500, 800);
        return rcTrue;
    }

    /// <summary>
    /// Returns false only when S3 is reachable and the invalid-version folder lists at least one
    /// object for this version's key. Without internet or S3, every version is treated as valid.
    /// </summary>
    public static async Task<Foo> IsValidAppVersion(SplashScreen? splashScreen)
    {
        Foo rcFalse = new() { Result = false };
        Foo rcTrue = new() { Result = true };

        string strInvalidVersionFolder = "invalid-app-version";
        Licensor.WhichAWSAccount eWhichAccount = Licensor.WhichAWSAccount.Account102;

        bool canConnectToInternet = false;
        bool canConnectToAmazonS3 = false;

        // This code detects the Internet connection.
        if (Licensor.CanConnectToInternet())
        {
            canConnectToInternet = true;
            canConnectToAmazonS3 = await Licensor.CanAccessAmazonS3(eWhichAccount);
        }

        string strInvalidVersionKey = string.Format("CWAVES-{0}", AppData.VersionNumber);

        // No connectivity is a pass, not a failure, so an offline start is never blocked by the
        // version check.
        if ((false == canConnectToInternet) || (false == canConnectToAmazonS3))
            return rcTrue;

        Licensor.BucketList bucketList = await Licensor.ListBucketContentsAsync(eWhichAccount, strInvalidVersionFolder, strInvalidVersionKey);
        int iCount_Keys = bucketList.contents.Count;

        if (iCount_Keys >= 1)
        {
            if (null != splashScreen)
            {
                splashScreen.Hide();
            }
            string strDownloadLink = "https://downloads.example/clearwaves/";
            string strMessage = string.Format("This version of the application is no longer valid. Please download / install an updated version of the application by visiting the link below:\n\n{0}", strDownloadLink); 
            await MyMessageBox.ShowSimple("INVALID VERSION", strMessage, 500, 800);
            return rcFalse;
        }
        return rcTrue;
    }

#region - layered software support

                                                                    /// <summary>
                                                                    /// Paths shared by CreateAndStore, IsValid and
                                                                    /// Delete. They are empty until
                                                                    /// ComposePersistedLicenseKeyFolderAndFiles_I runs,
                                                                    /// and each of those methods recomposes them first.
                                                                    /// </summary>
                                                                    public static string LicenseKeyFolder = "";

                                                                    public static string Filename_LIC = "";


                                                                    public static string Filename_INFO = "";

                                                                    public static string Filename_DEBUG = "";

                                                                    public static string Filename_LOG = "";

                                                                    public static string Filename_SERIALS = "";


                                                                    /// <summary>
                                                                    /// Scan-data paths filled by
                                                                    /// ComposeScanDataFolderAndFiles_I, which also
                                                                    /// overwrites the shared LicenseKeyFolder.
                                                                    /// </summary>
                                                                    public static string Filename_Data = "";

    public static string Filename_Settings = "";

    public static string Filename_Stats = "";

    /// <summary>
    /// Builds the license folder and five file paths for the current OS and creates the folder if
    /// needed. On any platform other than Windows or OSX, none of the ref arguments change, so the
    /// fields keep their earlier values.
    /// </summary>
    public static void ComposePersistedLicenseKeyFolderAndFiles(string strWhichApp, ref string strLicenseKeyFolder, ref string strFilename_LIC, ref string strFilename_INFO, ref string strFilename_DEBUG, ref string strFilename_LOG, ref string strFilename_SERIALS)
    {
        if (OSPlatform.Windows == AppData.OurOperatingSystemType)
        {
            string myLicenseKeyFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            strLicenseKeyFolder = myLicenseKeyFolder + @"\RFExplorer\" + strWhichApp;

            if (!Directory.Exists(strLicenseKeyFolder))
            {
                Directory.CreateDirectory(strLicenseKeyFolder);
            }

            // All five files share the base name strWhichApp and differ only by extension.
            strFilename_LIC = strLicenseKeyFolder + @"\" + strWhichApp + ".LIC";
            strFilename_INFO = strLicenseKeyFolder + @"\" + strWhichApp + ".INFO";
            strFilename_DEBUG = strLicenseKeyFolder + @"\" + strWhichApp + ".DEBUG";
            strFilename_LOG = strLicenseKeyFolder + @"\" + strWhichApp + ".LOG";
            strFilename_SERIALS = strLicenseKeyFolder + @"\" + strWhichApp + ".SERIALS";
        }
        else if (OSPlatform.OSX == AppData.OurOperatingSystemType)
        {
            string myLicenseKeyFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // If LocalApplicationData is null, shorter than 5 characters, or missing, the folder
            // falls back to MyDocuments with "/Documents" appended.
            if ((null == myLicenseKeyFolder) || (myLicenseKeyFolder.Length < 5) || (false == Directory.Exists(myLicenseKeyFolder)))
            {
                myLicenseKeyFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Documents";
            }

            strLicenseKeyFolder = myLicenseKeyFolder + @"/ObvaNia/" + strWhichApp;

            if (!Directory.Exists(strLicenseKeyFolder))
            {
                Directory.CreateDirectory(strLicenseKeyFolder);
            }

            strFilename_LIC = strLicenseKeyFolder + "/" + strWhichApp + ".LIC";
            strFilename_INFO = strLicenseKeyFolder + "/" + strWhichApp + ".INFO";
            strFilename_DEBUG = strLicenseKeyFolder + "/" + strWhichApp + ".DEBUG";
            strFilename_LOG = strLicenseKeyFolder + "/" + strWhichApp + ".LOG";
            strFilename_SERIALS = strLicenseKeyFolder + "/" + strWhichApp + ".SERIALS";
        }
    }

    /// <summary>
    /// Uses the same folder logic as the license paths. The data file name reads
    /// Licensor.AssociatedLicenseKey and Licensor.AssociatedSerialNumber at call time; for example,
    /// key K and serial S give "K.S.DATA.csv".
    /// </summary>
    public static void ComposeScanDataFolderAndFiles(string strWhichApp, ref string strLicenseKeyFolder, ref string strFilename_Data, ref string strFilename_SETTINGS, ref string strFilename_STATS)
    {
        if (OSPlatform.Windows == AppData.OurOperatingSystemType)
        {
            string myLicenseKeyFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            strLicenseKeyFolder = myLicenseKeyFolder + @"\RFExplorer\" + strWhichApp;

            if (!Directory.Exists(strLicenseKeyFolder))
            {
                Directory.CreateDirectory(strLicenseKeyFolder);
            }

            strFilename_Data = strLicenseKeyFolder + @"\" + string.Format("{0}.{1}.DATA.csv", Licensor.AssociatedLicenseKey, Licensor.AssociatedSerialNumber);

            strFilename_SETTINGS = strLicenseKeyFolder + @"\__REMOTE.SETTINGS.txt";

            strFilename_STATS = strLicenseKeyFolder + @"\AMAZON_STATS.txt";
        }
        else if (OSPlatform.OSX == AppData.OurOperatingSystemType)
        {
            string myLicenseKeyFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if ((null == myLicenseKeyFolder) || (myLicenseKeyFolder.Length < 5) || (false == Directory.Exists(myLicenseKeyFolder)))
            {
                myLicenseKeyFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Documents";
            }

            strLicenseKeyFolder = myLicenseKeyFolder + @"/ObvaNia/" + strWhichApp;

            if (!Directory.Exists(strLicenseKeyFolder))
            {
                Directory.CreateDirectory(strLicenseKeyFolder);
            }

            strFilename_Data = strLicenseKeyFolder + @"/" + string.Format("{0}.{1}.DATA.csv", Licensor.AssociatedLicenseKey, Licensor.AssociatedSerialNumber);

            strFilename_SETTINGS = strLicenseKeyFolder + @"/__REMOTE.SETTINGS.txt";

            strFilename_STATS = strLicenseKeyFolder + @"/AMAZON_STATS.txt";
        }
    }


    /// <summary>
    /// Writes the composed license paths into the static fields, so later file operations in this
    /// class use them.
    /// </summary>
    public static void ComposePersistedLicenseKeyFolderAndFiles_I(string strWhichApp)
    {
        ComposePersistedLicenseKeyFolderAndFiles(strWhichApp, ref LicenseKeyFolder , ref Filename_LIC, ref Filename_INFO, ref Filename_DEBUG, ref Filename_LOG, ref Filename_SERIALS);
    }

    /// <summary>
    /// Writes the composed scan-data paths into the static fields; the Windows and OSX branches
    /// also overwrite LicenseKeyFolder.
    /// </summary>
    public static void ComposeScanDataFolderAndFiles_I(string strWhichApp)
    {
        ComposeScanDataFolderAndFiles(strWhichApp, ref LicenseKeyFolder, ref Filename_Data, ref Filename_Settings, ref Filename_Stats);
    }

    /// <summary>
    /// Encrypts the cleaned serial number and rewrites both license files from scratch. It returns
    /// false when ProductCode is shorter than 3 characters or when any step throws.
    /// </summary>
    public static bool CreateAndStore(string strWhichApp, string strLicenseKey, string strSerialNumber)
    {
        bool bResult = true;
        string rc = "";
        try
        {
            Encryptor.ProductCode = strWhichApp;
            if (Encryptor.ProductCode.Length < 3)
            {
                return false;
            };

            CRijndael objRijndael = new(Encryptor.PassPhrase, Encryptor.SaltValue);
            // Extraneous characters are removed first; IsValid and HandleRegistration clean the
            // serial the same way before encrypting, so their encrypted text can equal what is
            // stored here.
            strSerialNumber = objRijndael.RemoveExtraneousCharacters(strSerialNumber);
            var rcCR = objRijndael.EncryptString(strSerialNumber);

            char[] charsToTrim = { '\r', '\n', '\t', ' ' };
            rc = rcCR.Trim(charsToTrim);

            ComposePersistedLicenseKeyFolderAndFiles_I(strWhichApp);
            if (!Directory.Exists(LicenseKeyFolder))
            {
                Directory.CreateDirectory(LicenseKeyFolder);
            }

            // Both files are deleted before writing, so a failure between the two writes can leave
            // a single file, which HandleRegistration then removes as an unpaired file.
            if (File.Exists(Filename_LIC))
            {
                File.Delete(Filename_LIC);
            }

            if (File.Exists(Filename_INFO))
            {
                File.Delete(Filename_INFO);
            }

            using (StreamWriter w = new(Filename_LIC, false))
            {
                w.WriteLine(rc.ToString());
            }

            using (StreamWriter w = new(Filename_INFO, false))
            {
                w.WriteLine(strLicenseKey);
            }

            string c1 = objRijndael.DecryptString(rc);

            using (var fileReader = new StreamReader(Filename_LIC))
            {
                string strLicense = fileReader.ReadToEnd().TrimEnd(new char[] { '\r', '\n' });
                string c2 = objRijndael.DecryptString(strLicense);
            }
            bResult = true;
        }
        catch (Exception e)
        {
            // Any exception shows a dialog over the main window without awaiting it and makes the
            // method return false.
            string strMsg = string.Format("ERROR: File:{0}, Line{1}, Message: {2}", __FILE__(), __LINE__(784), e.Message);
            _ = MessageBoxManager.GetMessageBoxStandardWindow("PERSIST ERROR", strMsg, ButtonEnum.Ok, MessageBox.Avalonia.Enums.Icon.None, Avalonia.Controls.WindowStartupLocation.CenterScreen).ShowDialog((Window)AppData.m_MainWindow);

            bResult = false;
        }
        return bResult;
    }

    /// <summary>
    /// Returns true only when the license file's text, minus trailing CR/LF, equals the encryption
    /// of the cleaned serial. A missing folder or file, or any exception, gives false.
    /// </summary>
    public static bool IsValid(string strWhichApp, string strSerialNumber)
    {
        bool bResult = true;
        string rc = "";
        try
        {
            Encryptor.ProductCode = strWhichApp;
            if (Encryptor.ProductCode.Length < 3)
            {
                return false;
            };

            CRijndael objRijndael = new(Encryptor.PassPhrase, Encryptor.SaltValue);
            strSerialNumber = objRijndael.RemoveExtraneousCharacters(strSerialNumber);
            var rcCR = objRijndael.EncryptString(strSerialNumber);

            char[] charsToTrim = { '\r', '\n', '\t', ' ' };
            // Trimming the whitespace from the encrypted text matches how CreateAndStore trimmed
            // it before writing, so the two strings can compare equal.
            rc = rcCR.Trim(charsToTrim);

            ComposePersistedLicenseKeyFolderAndFiles_I(strWhichApp);
            if (!Directory.Exists(LicenseKeyFolder))
            {
                return false;
            }

            if (!File.Exists(Filename_LIC))
            {
                return false;
            }

            string strLicense = "";
            using (StreamReader sourceStream = new StreamReader(Filename_LIC))
            {
                string line = sourceStream.ReadToEnd();
                strLicense = line.TrimEnd(new char[] { '\r', '\n' });
            }

            // The comparison is exact and case-sensitive, so a license written for another
            // device's serial fails here.
            if (!strLicense.Equals(rc.ToString()))
            {
                return false;
            }

            bResult = true;
        }
        catch (Exception e)
        {
            string strMsg = string.Format("ERROR: File:{0}, Line{1}, Message: {2}", __FILE__(), __LINE__(848), e.Message);
            _ = MessageBoxManager.GetMessageBoxStandardWindow("PERSIST ERROR", strMsg, ButtonEnum.Ok, MessageBox.Avalonia.Enums.Icon.None, Avalonia.Controls.WindowStartupLocation.CenterScreen).ShowDialog((Window)AppData.m_MainWindow);
            bResult = false;
        }
        return bResult;
    }

    /// <summary>
    /// Removes the license, key and serials files, which also clears the offline fallback list.
    /// Missing files are skipped, and an exception reports the error and returns false.
    /// </summary>
    public static bool Delete(string strWhichApp)
    {
        bool bResult = true;
        try
        {
            ComposePersistedLicenseKeyFolderAndFiles_I(strWhichApp);

            if (File.Exists(Filename_LIC))
            {
                File.Delete(Filename_LIC);
            }

            if (File.Exists(Filename_INFO))
            {
                File.Delete(Filename_INFO);
            }

            if (File.Exists(Filename_SERIALS))
            {
                File.Delete(Filename_SERIALS);
            }

            bResult = true;
        }
        catch (Exception e)
        {
            string strMsg = string.Format("ERROR: File:{0}, Line{1}, Message: {2}", __FILE__(), __LINE__(891), e.Message);
            _ = MessageBoxManager.GetMessageBoxStandardWindow("PERSIST ERROR", strMsg, ButtonEnum.Ok, MessageBox.Avalonia.Enums.Icon.None, Avalonia.Controls.WindowStartupLocation.CenterScreen).ShowDialog((Window)AppData.m_MainWindow);
            bResult = false;
        }
        return bResult;
    }
#endregion - layered software support

    /// <summary>
    /// Carries a single pass/fail flag. Dispose does nothing, so using blocks around it free
    /// nothing.
    /// </summary>
    public sealed class Foo : IDisposable
    {
        public bool Result = false;
        public Foo()
        {
        }

        public void Dispose()
        {
        }
    }
}
