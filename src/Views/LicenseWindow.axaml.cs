using System;
using Avalonia.Controls;
using TouchstonePro.Models;

namespace TouchstonePro.Views;

/// <summary>
/// Asks for the licence key; closing it unregistered answers "not registered".
/// </summary>
public partial class LicenseWindow : Window
{
    public LicenseWindow()
    {
        InitializeComponent();
    }

    protected override void OnClosed(EventArgs e)
    {
        if (-1 == AppData.RegistrationStatus)
        {
            AppData.RegistrationStatus = 0;
        }
        base.OnClosed(e);
    }
}
