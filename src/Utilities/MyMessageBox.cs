using System.Threading.Tasks;
using Avalonia.Controls;
using MessageBox.Avalonia;
using MessageBox.Avalonia.Enums;
using TouchstonePro.Models;

namespace TouchstonePro.Utilities;

/// <summary>
/// The program's message boxes, shown through MessageBox.Avalonia.
/// </summary>
public static class MyMessageBox
{
    //======================================================================================
    // Shows a box of the given size; owned by the main window once it is open
    //======================================================================================
    public static async Task ShowSimple(string strTitle, string strMessage, int iHeight, int iWidth)
    {
        MessageBoxStandardWindow box = MessageBoxManager.GetMessageBoxStandardWindow(strTitle, strMessage, ButtonEnum.Ok, Icon.None, WindowStartupLocation.CenterScreen);
        box.Height = iHeight;
        box.Width = iWidth;
        Window? owner = (true == AppData.m_MainWindow?.IsVisible) ? AppData.m_MainWindow : null;
        await box.ShowDialog(owner);
    }

    public static Task ShowCouldNotConnect()
    {
        return ShowSimple("COULD NOT CONNECT", "The attached device could not be reached.\n\nPlease connect the device and start the application again.", 300, 600);
    }
}
