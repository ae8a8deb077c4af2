/*
 * Builds the MAUI application. It registers colour styles that depend on the theme, opens the
 * login page from the service provider in a navigation window and, on start, checks for a newer
 * installation package and offers it in a popup over that page. OnStart uses the login page that
 * CreateWindow stores, so it relies on that page already existing.
 */
using ApplicationCommon.InstallHelper;
using ApplicationCommon.Localization;
using HotelOnlineStarter.Core.AppUpdate;
using Microsoft.Maui.ApplicationModel;
using NLog;

namespace HotelOnlineStarter;

public class App : Application
{
    private readonly IServiceProvider _services;
    private LoginPage _loginPage;

    public App(IServiceProvider services)
    {
        // Every page and service later comes from this provider, so a null provider is rejected at
        // once.
        _services = services ?? throw new ArgumentNullException(nameof(services));

        Resources["White"] = Colors.White;
        Resources["Black"] = Colors.Black;

        AddStyle(ResourceKeys.Backgrounds.Entry, typeof(Entry), VisualElement.BackgroundColorProperty,
                 Colors.WhiteSmoke, Color.FromArgb("#2B2B2B"));
        AddStyle(ResourceKeys.Backgrounds.ButtonDefoult, typeof(View), VisualElement.BackgroundColorProperty,
                 Color.FromArgb("#90CAF9"), Color.FromArgb("#1565C0"));
        AddStyle(ResourceKeys.Backgrounds.Label, typeof(Label), Label.TextColorProperty,
                 Colors.Black, Colors.White);
    }

    // The style under the key takes the colour of the current theme; both colours stay under the key's path.
    private void AddStyle(string key, Type targetType, BindableProperty property, Color lightThemeColor, Color darkThemeColor)
    {
        string path = ResourceAccessor.GetResourcePathKey(key);
        Resources[path + "-Light"] = lightThemeColor;
        Resources[path + "-Dark"] = darkThemeColor;
        // The setter's colour is picked once, from the theme at construction; a later theme change
        // does not update this style.
        Resources[key] = new Style(targetType)
        {
            Setters =
            {
                new Setter { Property = property, Value = RequestedTheme == AppTheme.Light ? lightThemeColor : darkThemeColor }
            }
        };
    }

    protected override Window CreateWindow(IActivationState activationState)
    {
        // The page comes from the container and is kept in a field for OnStart's popup and its
        // loader callbacks.
        _loginPage = _services.GetRequiredService<LoginPage>();
        var window = new Window(new NavigationPage(_loginPage));
        // an update downloaded for later (UpdatePopup, option 3) installs when the app is closed
        window.Destroying += Updater.UpdateApp;
        return window;
    }

    // Update check at start: a newer installation package offers the update (UpdatePopup) over the login page.
    protected override async void OnStart()
    {
        base.OnStart();
        var logger = _services.GetRequiredService<ILogger>();
        try
        {
            if (await StarterInstallHelper.IsUpdateAvailable(AppInfo.Current.Version))
            {
                var updatePopup = new UpdatePopup(_services.GetRequiredService<ICustomStringLocalizer>(), logger,
                                                  _loginPage.ShowLoader, _loginPage.HideLoader);
                await updatePopup.ShowAsync(_loginPage.Navigation);
            }
        }
        catch (Exception ex)
        {
            // OnStart is async void, so nothing awaits it. Any failure of the check or the popup
            // is logged here instead of escaping.
            logger.Error(ex);
        }
    }
}
