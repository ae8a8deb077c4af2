/*
 * Shows the sign-in screen. The constructor stores twenty injected services, shows a spinner, and
 * starts loading translations in the background. When the translations arrive, the email,
 * password, error, login and language controls are built on the UI thread. A login checks the
 * credentials through the gateway client, saves a client configuration built from the result and
 * the chosen culture to a local database, resolves the hotel URL, refreshes both API clients'
 * tokens and pushes the main page, which receives every service. The language picker switches the
 * culture and relabels the form, and a native Enter key press runs the same login path as the
 * button.
 */
using CommunityToolkit.Maui.Storage;
using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.InternalApi.HotelOnline;
using ApplicationCommon.Localization;
using ApplicationCommon.StarterConfiguration;
using ApplicationCommon.Translations;
using HotelOnlineStarter.Core;
using HotelOnlineStarter.Core.Configuration;
using HotelOnlineStarter.Core.ContextMenu;
using HotelOnlineStarter.Core.FiscalPrinter;
using HotelOnlineStarter.Core.Localization;
using HotelOnlineStarter.Core.LoginManager;
using HotelOnlineStarter.Core.Printer;
using HotelOnlineStarter.Core.RabbitMQ;
using HotelOnlineStarter.Core.StatusBar;
using HotelOnlineStarter.Core.Terminal;
using HotelOnlineStarter.Core.WebViewTab;
using HotelOnlineStarter.DB;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Windows.Widgets.Hosts;
using NLog;
using System.Globalization;

namespace HotelOnlineStarter;

public class LoginPage : ContentPage
{
    private readonly IConfiguration _configuration;
    private readonly MainDeviceLoopManager _mainDeviceLoopManager;
    private readonly FiscalPrint _fiscalPrint;
    private readonly ILogger _logger;
    private readonly IFileSaver _fileSaver;
    private readonly ICustomStringLocalizer _customStringLocalizer;
    private readonly ITranslationScopedService _translationScopedService;
    private readonly ISynchronizationService  _synchronizationService;
    private readonly GatewayInternalApiClient _gatewayInternalApiClient;
    private readonly GatewayInternalApiSettigns _gatewayInternalApiSettigns;
    private readonly HotelOnlineInternalApiClient _hotelOnlineInternalApiClient;
    private readonly HotelOnlineInternalApiSettings _hotelOnlineInternalApiSettings;
    private readonly StarterConfigurationService _starterConfigurationService;
    private readonly RabbitMQService _rabbitMQService;
    private readonly PdfPrinterService _PdfPrinterService;
    private readonly TerminalService _TerminalService;
    private readonly DeviceConfigurationUpdateService _deviceConfigurationUpdateService;
    private readonly StatusBarService _statusBarService;
    private readonly ContextMenuService _contextMenuService;
    private readonly WebViewTabService _webViewTabService;

    Entry _userEmailEntry;
    Entry _passwordEntry;
    Button _loginButton;
    Picker _languagePicker;
    /// <summary>
    /// Culture saved with the client configuration at login. It stays "pl" unless the picker
    /// handler runs, which replaces it with the chosen CultureInfo.Name, such as "en" for an item
    /// whose two-letter name is "en".
    /// </summary>
    string selectedCulture = "pl";
    /// <summary>
    /// Read once when the page is created, so the "White" and "Black" keys must already be in the
    /// application resources. The page and frame backgrounds use whichever colour matches the theme
    /// at build time.
    /// </summary>
    Color lightThemeColor = (Color)Application.Current.Resources["White"];
    Color darkThemeColor = (Color)Application.Current.Resources["Black"];
    private Label _ErrorLabel;
    /// <summary>
    /// Inner layout that first holds only the spinner and is later refilled by BuildContent.
    /// </summary>
    private Grid _grid;
    private ActivityIndicator _loadingIndicator;
    /// <summary>
    /// Semi-transparent full-page cover toggled by ShowLoader and HideLoader.
    /// </summary>
    private Grid _overlayGrid;
    public LoginPage(IConfiguration configuration,
        MainDeviceLoopManager mainDeviceLoopManager,
        FiscalPrint fiscalPrint,
        ILogger logger,
        IFileSaver fileSaver,
        ICustomStringLocalizer customStringLocalizer,
        ITranslationScopedService translationScopedService,
        ISynchronizationService synchronizationService,
        GatewayInternalApiClient gatewayInternalApiClient,
        GatewayInternalApiSettigns gatewayInternalApiSettigns,
        HotelOnlineInternalApiClient hotelOnlineInternalApiClient,
        HotelOnlineInternalApiSettings hotelOnlineInternalApiSettings,
        StarterConfigurationService starterConfigurationService,
        RabbitMQService rabbitMQService,
        PdfPrinterService pdfPrinterService,
        TerminalService terminalService,
        DeviceConfigurationUpdateService deviceConfigurationUpdateService,
        StatusBarService statusBarService,
        ContextMenuService contextMenuService,
        WebViewTabService webViewTabService)
    {        
        // Each dependency is rejected when null, because they are all forwarded unchanged to
        // MainPage after a successful login.
        _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        _mainDeviceLoopManager = mainDeviceLoopManager ?? throw new ArgumentNullException(nameof(mainDeviceLoopManager));
        _fiscalPrint = fiscalPrint ?? throw new ArgumentNullException(nameof(fiscalPrint));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _fileSaver = fileSaver ?? throw new ArgumentNullException(nameof(fileSaver));
        _customStringLocalizer = customStringLocalizer ?? throw new ArgumentNullException(nameof(customStringLocalizer));
        _translationScopedService = translationScopedService ?? throw new ArgumentNullException(nameof(translationScopedService));
        _synchronizationService = synchronizationService ?? throw new ArgumentNullException(nameof(synchronizationService));
        _gatewayInternalApiClient = gatewayInternalApiClient ?? throw new ArgumentNullException(nameof(gatewayInternalApiClient));
        _gatewayInternalApiSettigns = gatewayInternalApiSettigns ?? throw new ArgumentNullException(nameof(gatewayInternalApiSettigns));
        _hotelOnlineInternalApiClient = hotelOnlineInternalApiClient ?? throw new ArgumentNullException(nameof(hotelOnlineInternalApiClient));
        _hotelOnlineInternalApiSettings = hotelOnlineInternalApiSettings ?? throw new ArgumentNullException(nameof(hotelOnlineInternalApiSettings));
        _starterConfigurationService = starterConfigurationService ?? throw new ArgumentNullException(nameof(starterConfigurationService));
        _rabbitMQService = rabbitMQService ?? throw new ArgumentNullException(nameof(rabbitMQService));
        _PdfPrinterService = pdfPrinterService ?? throw new ArgumentNullException(nameof(pdfPrinterService));
        _TerminalService = terminalService ?? throw new ArgumentNullException(nameof(terminalService));
        _deviceConfigurationUpdateService = deviceConfigurationUpdateService ?? throw new ArgumentNullException(nameof(deviceConfigurationUpdateService));
        _statusBarService = statusBarService ?? throw new ArgumentNullException(nameof(statusBarService));
        _contextMenuService = contextMenuService ?? throw new ArgumentNullException(nameof(contextMenuService));
        _webViewTabService = webViewTabService ?? throw new ArgumentNullException(nameof(webViewTabService));

        // Ustawianie tła całej strony
        _grid = new Grid
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Padding = 20,
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto }
            },
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Auto }
            },
            BackgroundColor = Application.Current.RequestedTheme == AppTheme.Light
                                 ? lightThemeColor
                                 : darkThemeColor
        };

        // Spinner visible while translations load, before any form exists.
        _loadingIndicator = new ActivityIndicator
        {
            IsRunning = true,
            IsVisible = true,
            HorizontalOptions = LayoutOptions.Center,
            Color = Colors.Black,
        };

        // Not awaited; the indicator grows to twice its size over 250 ms while the constructor
        // continues.
        _loadingIndicator.ScaleTo(2, 250);

        _grid.Add(_loadingIndicator, 0, 0);

        // Loader over the whole page (ShowLoader / HideLoader)
        _overlayGrid = new Grid
        {
            IsVisible = false,
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.5),
            Children = { new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center } }
        };

        // Both children share the single cell. The overlay is added last, so it draws above the
        // form and covers it whenever it is visible.
        Content = new Grid { Children = { _grid, _overlayGrid } };
        // Returns at once; the form appears later, when the background load dispatches
        // BuildContent.
        LoadTranslationContent();
    }

    //Load CustomSting in selected language
    private void LoadTranslationContent()
    {
        // Runs on a pool thread so the translation fetch does not block the UI, and all control
        // work is sent back through the dispatcher.
        Task.Run(async () =>
        {
            // Starts empty so that a failed load still hands BuildContent a list, leaving the
            // picker with no items.
            List<ITranslationLanguage> languages = new List<ITranslationLanguage>();
            try
            {
                // Fills the shared language store that the next line reads; nothing is read if
                // this throws.
                await _starterConfigurationService.InitializeTranslations(_logger, _translationScopedService, _gatewayInternalApiClient);
                languages = LanguagesTranslationsStore.Languages.Values.ToList();
            }
            catch (Exception ex)
            {
                // Only a fixed message is logged, and the page still loads without languages.
                _logger.Error($" InitializeTranslations : falied!");
            }
            finally
            {
                // Placed in finally so the form is built whether the load succeeded or not. The
                // controls must be created on the main thread, hence Dispatch.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    // Wypełnienie Content na UI thread
                    BuildContent(languages);
                });
            }
        });
    }

    /// <summary>
    /// Builds the sign-in form, swaps it in for the startup spinner and, on desktop, hooks the
    /// Enter key.
    /// </summary>
    async void BuildContent(List<ITranslationLanguage> languages)
    {
        _userEmailEntry = new Entry
        {
            Style = ResourceAccessor.GetResourceValue<Style>(ResourceKeys.Backgrounds.Entry),
            Placeholder = _customStringLocalizer.GetString(Translations.LoginWindowEmail),
            FontSize = 16, // Font size of the placeholder text
        };

        if (OperatingSystem.IsWindows())
        {
            // The native TextBox only exists after a handler is attached, so its font style is set
            // to normal each time the handler changes.
            _userEmailEntry.HandlerChanged += (s, e) =>
            {
                var nativeView = _userEmailEntry.Handler.PlatformView as Microsoft.UI.Xaml.Controls.TextBox;

                if (nativeView is not null)
                {
                    nativeView.FontStyle = Windows.UI.Text.FontStyle.Normal;
                }
            };
        }

        _passwordEntry = new Entry
        {
            Style = ResourceAccessor.GetResourceValue<Style>(ResourceKeys.Backgrounds.Entry),
            Placeholder = _customStringLocalizer.GetString(Translations.LoginWindowPassword),
            FontSize = 16,
            IsPassword = true // Hide the password text
        };

        _loginButton = new Button
        {
            Style = ResourceAccessor.GetResourceValue<Style>(ResourceKeys.Backgrounds.ButtonDefoult),
            Text = _customStringLocalizer.GetString(Translations.LoginWindowLogin),
        };

        // Items are ITranslationLanguage objects, and only their two-letter code is shown.
        _languagePicker = new Picker
        {
            Style = ResourceAccessor.GetResourceValue<Style>(ResourceKeys.Backgrounds.ButtonDefoult),
            ItemDisplayBinding = new Binding("TwoLetterISOLanguageName", stringFormat: "{0}"),  // Only display TwoLetterISOLanguageName
        };

        _ErrorLabel = new Label
        {
            Padding = new Thickness(12, 2, 12, 0),
            FontSize = 14,
            Style = ResourceAccessor.GetResourceValue<Style>(ResourceKeys.Backgrounds.Label),
        };
        _languagePicker.ItemsSource = languages;
        // Subscribed before SelectedItem is assigned, so the initial selection fires the handler.
        // For example, a UI culture of "de-DE" matches the item "de", and the handler then sets
        // the culture, selectedCulture and the labels.
        _languagePicker.SelectedIndexChanged += _languagePicker_SelectedIndexChanged;
        // chosen among the items, so set after them
        _languagePicker.SelectedItem = languages.FirstOrDefault(x => x.TwoLetterISOLanguageName == Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);

        // The Enter key handler calls the same method, so both paths share one login flow.
        _loginButton.Clicked += OnLoginButtonClicked;

        string themeLabelPath = ResourceAccessor.GetResourcePathKey(ResourceKeys.Backgrounds.Label);

        Label lbl = new Label();
        lbl.SetAppTheme(Label.TextColorProperty, (Color)Application.Current.Resources[themeLabelPath + "-Light"],
                                                 (Color)Application.Current.Resources[themeLabelPath + "-Dark"]);

        // Ustawianie ramki z cieniem
        var loginFrame = new Border
        {
            StrokeThickness = 1,
            BackgroundColor = Application.Current.RequestedTheme == AppTheme.Light
                             ? lightThemeColor
                             : darkThemeColor,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            Content = new VerticalStackLayout
            {
                Padding = new Thickness(20),
                Spacing = 15,
                Children =
                {
                    new Label
                    {
                        Text = _customStringLocalizer.GetString(Translations.LoginWindowLogin),
                        FontSize = 28,  // Larger font for title
                        Style = ResourceAccessor.GetResourceValue<Style>(ResourceKeys.Backgrounds.Label),
                        FontAttributes = FontAttributes.Bold,
                        HorizontalOptions = LayoutOptions.Center
                    },
                    _userEmailEntry,
 
                    _passwordEntry,
                    _ErrorLabel,
                    _loginButton,
                    _languagePicker
                }
            },
            
        };
        
        // Dodanie komponentów do strony
        _grid.Children.Clear();
        // The clear removed the startup spinner; the form takes row 0 and the spinner is re-added
        // below it in row 1.
        _grid.Add(loginFrame, 0, 0);
        _loadingIndicator.IsVisible = false; // shown again while logging in (OnLoginButtonClicked)
        _grid.Add(_loadingIndicator, 0, 1);

        if (OperatingSystem.IsWindows() || OperatingSystem.IsMacOS())
        {
            // the page's platform view (a panel on Windows); the page has it already when the form is built
            EventHandler wireEnterKey = (s, e) =>
            {
                if (this.Handler?.PlatformView is Microsoft.UI.Xaml.UIElement nativeView)
                {
                    nativeView.PreviewKeyDown += NativeView_PreviewKeyDown;
                }
            };
            // Covers later handler changes, while the direct call wires the key for the handler
            // the page already has.
            this.HandlerChanged += wireEnterKey;
            wireEnterKey(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Runs the whole login. It locks the button and shows the spinner, validates, stores the
    /// configuration, sets up the URL and tokens, then navigates. Every exit goes through finally,
    /// which restores the button and hides the spinner.
    /// </summary>
    private async void OnLoginButtonClicked(object sender, EventArgs e)
    {
        _loginButton.IsEnabled = false;             
        _loadingIndicator.IsVisible = true;
        _loadingIndicator.IsRunning = true;
        // Clears any message left by the previous attempt before a new result is shown.
        _ErrorLabel.Text = string.Empty;
        try
        {

            string email = _userEmailEntry.Text;
            string secret = _passwordEntry.Text;

            // Sends the raw entry texts, which may be null if the user typed nothing.
            var credentalsCheckResult = await _gatewayInternalApiClient.ValidateCredentialsAsync(email, secret);

            if (!credentalsCheckResult.IsValid)
            {
                // Turns the gateway failure reason into a localized message. Subscription invalid
                // and expired share one message.
                switch (credentalsCheckResult.FaliureReason)
                {
                    case ApplicationCommon.InternalApi.Gateway.DTO.GatewwayCredentialValidationResultDTOFaliureReason.deviceIdentificationClaimsValidationFaliure:
                        _ErrorLabel.Text = _customStringLocalizer.GetString(Translations.InvalidLoginDetails);
                        break;
                    case ApplicationCommon.InternalApi.Gateway.DTO.GatewwayCredentialValidationResultDTOFaliureReason.deviceSubscriptionInvalid:
                    case ApplicationCommon.InternalApi.Gateway.DTO.GatewwayCredentialValidationResultDTOFaliureReason.deviceSubscriptionExpired:
                        _ErrorLabel.Text = _customStringLocalizer.GetString(Translations.UnitNotRegiseterProperly);
                        break;
                    case ApplicationCommon.InternalApi.Gateway.DTO.GatewwayCredentialValidationResultDTOFaliureReason.serviceToken:
                        _ErrorLabel.Text = _customStringLocalizer.GetString(Translations.BadDeviceConfig);
                        break;
                    // Any other reason leaves the error label empty; the return below still goes
                    // through finally, which unlocks the button.
                    default:
                        break;
                }
                return;
            }

            if(credentalsCheckResult != null)
            {
                // The stored ClientConfiguration combines the validation result with the culture
                // chosen in the picker.
                var ClientConfigurationDatabaseOos = new MainLiteDBOos();
                var ConfigurationCreatedResult = ClientConfigurationDatabaseOos.Create(new ClientConfiguration(credentalsCheckResult,selectedCulture));

                // When the save fails, the user sees the invalid-login message, the failure is
                // logged, and the flow stops before any URL or token work.
                if (!ConfigurationCreatedResult)
                {
                    _ErrorLabel.Text = _customStringLocalizer.GetString(Translations.InvalidLoginDetails);
                    _logger.Error($" loginpage -> OnLoginButtonClicked : falied to save client configuration in db");
                    return;
                }

                // Reloads the configuration just saved, so the URL initialisation below works from
                // it.
                _starterConfigurationService.GetClientConfiguration();

                var urlInitialized = await MauiProgram.InitHotelOnlineUrl(_starterConfigurationService, 
                                                                          _configuration,
                                                                          _gatewayInternalApiClient,
                                                                          _gatewayInternalApiSettigns,
                                                                          _hotelOnlineInternalApiSettings);
                // An empty URL only raises an alert; once it is dismissed, the flow still
                // refreshes tokens and navigates.
                if (string.IsNullOrEmpty(urlInitialized))
                {
                    await DisplayAlert(_customStringLocalizer.GetString(Translations.IncorrectHotelOnlineUrl),
                                       _customStringLocalizer.GetString(Translations.MissingOrIncorrectConfigIpUrl),"OK");
                   
                }

                // Both clients refresh their API tokens only after the new configuration is in
                // place.
                _hotelOnlineInternalApiClient.UpdateClientApiToken();
                _gatewayInternalApiClient.UpdateClientApiToken();

                // Hands every injected service to the main page and asks it to start the device
                // loop.
                await Navigation.PushAsync(new MainPage(_configuration,
                                                        _rabbitMQService,
                                                        _mainDeviceLoopManager,
                                                        _fiscalPrint,
                                                        _logger,
                                                        _fileSaver,
                                                        _customStringLocalizer,
                                                        _translationScopedService,
                                                        _synchronizationService,
                                                        _starterConfigurationService,
                                                        _gatewayInternalApiClient,
                                                        _gatewayInternalApiSettigns,
                                                        _hotelOnlineInternalApiClient,
                                                        _hotelOnlineInternalApiSettings,
                                                        _PdfPrinterService,
                                                        _TerminalService,
                                                        _deviceConfigurationUpdateService,
                                                        _statusBarService,
                                                        _contextMenuService,
                                                        _webViewTabService, InitDeviceLoop : true));
            }
            
        }
        catch (Exception ex)
        {
            // Any exception from validation, saving, URL setup or navigation becomes one generic
            // localized error.
            _ErrorLabel.Text = _customStringLocalizer.GetString(Translations.LoginError);
            return;
        }
        finally
        {
            // Also runs after a successful navigation, so the page is usable again if the user
            // returns to it.
            _loginButton.IsEnabled = true;
            _loadingIndicator.IsVisible = false;
            _loadingIndicator.IsRunning = false;

        }
    }


    /// <summary>
    /// Native key hook; Enter starts a login with null event args, which OnLoginButtonClicked never
    /// reads.
    /// </summary>
    private void NativeView_PreviewKeyDown(object sender, Microsoft.UI.Xaml.Input.KeyRoutedEventArgs e)
    {
        // Sprawdź, czy naciśnięty klawisz to Enter
        if (e.Key == Windows.System.VirtualKey.Enter)
        {           
            OnLoginButtonClicked(sender, null); // Kliknij przycisk
        }
    }

    private void _languagePicker_SelectedIndexChanged(object? sender, EventArgs e)
    {
        try
        {
            // Builds the culture from the selected item's two-letter code, so an item "en" gives
            // CultureInfo "en".
            var selectedLanguage = CultureInfo.GetCultureInfo(((sender as Picker).SelectedItem as ITranslationLanguage).TwoLetterISOLanguageName);
            // The culture is applied first, so the GetString calls below already return text in
            // the new language.
            TranslationScopedService.SetCulture(selectedLanguage, _translationScopedService, _logger);
            // Stored for the ClientConfiguration created at the next successful login.
            selectedCulture = selectedLanguage.Name;

            // Relabels the two entries and the button so the visible form matches the new
            // language.
            _userEmailEntry.Placeholder = _customStringLocalizer.GetString(Translations.LoginWindowEmail);
            _passwordEntry.Placeholder = _customStringLocalizer.GetString(Translations.LoginWindowPassword);
            _loginButton.Text = _customStringLocalizer.GetString(Translations.LoginWindowLogin);

        }
        catch (Exception)
        {

            // Rethrows unchanged to the caller of the event.
            throw;
        }
    }
    /// <summary>
    /// Can be called from any thread, since the changes are dispatched to the UI thread. It covers
    /// the page and blocks the login button.
    /// </summary>
    internal void ShowLoader()
    {
        Application.Current.Dispatcher.Dispatch(() =>
        {
            _overlayGrid.IsVisible = true;
            _loginButton.IsEnabled = false;
        });
    }

    /// <summary>
    /// Reverses ShowLoader through the dispatcher and unlocks the login button.
    /// </summary>
    internal void HideLoader()
    {
        Application.Current.Dispatcher.Dispatch(() =>
        {
            _overlayGrid.IsVisible = false;
            _loginButton.IsEnabled = true;
        });
    }
}
