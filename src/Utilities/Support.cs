using System.Linq;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

namespace TouchstonePro.Utilities;

/// <summary>
/// Error reporting and window helpers.
/// </summary>
public static class Support
{
    //======================================================================================
    // Shows an ERROR box with the file, line and message; never throws to the caller
    //======================================================================================
    public static void MyException(string strFile, int iLine, string strMessage)
    {
        string strMsg = string.Format("ERROR: File:{0}, Line{1}, Message: {2}", strFile, iLine, strMessage);
        _ = MyMessageBox.ShowSimple("ERROR", strMsg, 300, 700);
    }

    public static string __FILE__([CallerFilePath] string strFile = "") => strFile;

    public static int __LINE__([CallerLineNumber] int iLine = 0) => iLine;

    //======================================================================================
    // Closes every open window of the desktop lifetime
    //======================================================================================
    public static void CloseAllWindows()
    {
        if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            foreach (Window window in desktop.Windows.ToList())
            {
                window.Close();
            }
        }
    }
}
