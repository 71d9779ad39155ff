using Avalonia.Controls;

namespace TouchstonePro.Views;

/// <summary>
/// The program's main window: the control panel and the spectrum analysis view.
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
