//======================================================================================
//
// STAND-IN for the MessageBox.Avalonia package (the served one needs Avalonia 12).
// Only the members that the program calls: a plain window with a title, a text and an
// OK button.
//
//======================================================================================
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Layout;
using MessageBox.Avalonia.Enums;

namespace MessageBox.Avalonia.Enums
{
    public enum ButtonEnum { Ok }

    public enum Icon { None }
}

namespace MessageBox.Avalonia
{
    /// <summary>
    /// Builds the standard message box windows.
    /// </summary>
    public static class MessageBoxManager
    {
        public static MessageBoxStandardWindow GetMessageBoxStandardWindow(string strTitle, string strText, ButtonEnum eButtons, Icon eIcon, WindowStartupLocation eLocation)
        {
            return new MessageBoxStandardWindow(strTitle, strText, eLocation);
        }
    }

    /// <summary>
    /// A window with the text and an OK button that closes it.
    /// </summary>
    public class MessageBoxStandardWindow : Window
    {
        public MessageBoxStandardWindow(string strTitle, string strText, WindowStartupLocation eLocation)
        {
            Title = strTitle;
            Width = 500;
            Height = 250;
            WindowStartupLocation = eLocation;
            Button okButton = new() { Content = "OK", HorizontalAlignment = HorizontalAlignment.Right, Margin = new global::Avalonia.Thickness(12) };
            okButton.Click += (_, _) => Close();
            DockPanel panel = new();
            DockPanel.SetDock(okButton, Dock.Bottom);
            panel.Children.Add(okButton);
            panel.Children.Add(new TextBlock { Text = strText, TextWrapping = global::Avalonia.Media.TextWrapping.Wrap, Margin = new global::Avalonia.Thickness(12) });
            Content = panel;
        }

        /// <summary>
        /// Shows the box, modal to the owner when there is one; the task completes when it closes.
        /// </summary>
        public new Task ShowDialog(Window owner)
        {
            if (null != owner)
            {
                return base.ShowDialog(owner);
            }
            TaskCompletionSource closed = new();
            Closed += (_, _) => closed.TrySetResult();
            Show();
            return closed.Task;
        }
    }
}
