using Avalonia.Controls;

namespace TouchstonePro.Views;

/// <summary>
/// Shown while the program starts; the licence check hides it.
/// </summary>
public partial class SplashScreen : Window
{
    public SplashScreen()
    {
        InitializeComponent();
    }
}
