namespace HotelOnlineStarter.WinUI;

/// <summary>
///     The WinUI application of the Windows head: it starts the MAUI app of MauiProgram.
/// </summary>
public partial class App : MauiWinUIApplication
{
    public App()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Services and configuration all come from MauiProgram.CreateMauiApp.
    /// </summary>
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
