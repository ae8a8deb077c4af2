/*
 * After login, the page lays out a tab bar, the web view area and a status bar, and mirrors
 * StatusBarService records onto the status bar through the UI dispatcher. On its first appearance
 * it makes sure the desk has a position, asking the user when the stored configuration has none.
 * It then opens the HotelOnline URL in a fixed main tab and, if requested, starts the device loop.
 * Links that open a new window become closable tabs. Navigations that the URL helper marks as
 * downloads or browser openings are cancelled and handled by the app instead.
 */
using ApplicationCommon.InternalApi.Gateway;
using ApplicationCommon.InternalApi.HotelOnline;
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;
using CommunityToolkit.Maui.Storage;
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
using Microsoft.Maui.ApplicationModel;
using NLog;

namespace HotelOnlineStarter;

// After login: the HotelOnline web app in tabs, the status bar, and the start of the device loops and RabbitMQ
public class MainPage : ContentPage
{
    private readonly IConfiguration _configuration;
    private readonly RabbitMQService _rabbitMQService;
    private readonly MainDeviceLoopManager _mainDeviceLoopManager;
    private readonly FiscalPrint _fiscalPrint;
    private readonly ILogger _logger;
    private readonly IFileSaver _fileSaver;
    private readonly ICustomStringLocalizer _customStringLocalizer;
    private readonly ITranslationScopedService _translationScopedService;
    private readonly ISynchronizationService _synchronizationService;
    private readonly StarterConfigurationService _starterConfigurationService;
    private readonly GatewayInternalApiClient _gatewayInternalApiClient;
    private readonly GatewayInternalApiSettigns _gatewayInternalApiSettigns;
    private readonly HotelOnlineInternalApiClient _hotelOnlineInternalApiClient;
    private readonly HotelOnlineInternalApiSettings _hotelOnlineInternalApiSettings;
    private readonly PdfPrinterService _PdfPrinterService;
    private readonly TerminalService _TerminalService;
    private readonly DeviceConfigurationUpdateService _deviceConfigurationUpdateService;
    private readonly StatusBarService _statusBarService;
    private readonly ContextMenuService _contextMenuService;
    private readonly WebViewTabService _webViewTabService;
    /// <summary>
    /// When false (the default), OnAppearing does not start the device loop.
    /// </summary>
    private readonly bool _initDeviceLoop;

    private readonly FilesDownloadManager _filesDownloadManager;
    private readonly HorizontalStackLayout _tabsBar;
    private readonly Grid _webViewsGrid;
    private readonly BoxView _statusBarLight;
    private readonly Label _statusBarLabel;
    /// <summary>
    /// Makes the setup in OnAppearing run once, although the page can appear several times.
    /// </summary>
    private bool _started;

    public MainPage(IConfiguration configuration,
        RabbitMQService rabbitMQService,
        MainDeviceLoopManager mainDeviceLoopManager,
        FiscalPrint fiscalPrint,
        ILogger logger,
        IFileSaver fileSaver,
        ICustomStringLocalizer customStringLocalizer,
        ITranslationScopedService translationScopedService,
        ISynchronizationService synchronizationService,
        StarterConfigurationService starterConfigurationService,
        GatewayInternalApiClient gatewayInternalApiClient,
        GatewayInternalApiSettigns gatewayInternalApiSettigns,
        HotelOnlineInternalApiClient hotelOnlineInternalApiClient,
        HotelOnlineInternalApiSettings hotelOnlineInternalApiSettings,
        PdfPrinterService pdfPrinterService,
        TerminalService terminalService,
        DeviceConfigurationUpdateService deviceConfigurationUpdateService,
        StatusBarService statusBarService,
        ContextMenuService contextMenuService,
        WebViewTabService webViewTabService,
        bool InitDeviceLoop = false)
    {
        // Every injected service is required. Only InitDeviceLoop, a plain bool, has a default.
        _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        _rabbitMQService = rabbitMQService ?? throw new ArgumentNullException(nameof(rabbitMQService));
        _mainDeviceLoopManager = mainDeviceLoopManager ?? throw new ArgumentNullException(nameof(mainDeviceLoopManager));
        _fiscalPrint = fiscalPrint ?? throw new ArgumentNullException(nameof(fiscalPrint));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _fileSaver = fileSaver ?? throw new ArgumentNullException(nameof(fileSaver));
        _customStringLocalizer = customStringLocalizer ?? throw new ArgumentNullException(nameof(customStringLocalizer));
        _translationScopedService = translationScopedService ?? throw new ArgumentNullException(nameof(translationScopedService));
        _synchronizationService = synchronizationService ?? throw new ArgumentNullException(nameof(synchronizationService));
        _starterConfigurationService = starterConfigurationService ?? throw new ArgumentNullException(nameof(starterConfigurationService));
        _gatewayInternalApiClient = gatewayInternalApiClient ?? throw new ArgumentNullException(nameof(gatewayInternalApiClient));
        _gatewayInternalApiSettigns = gatewayInternalApiSettigns ?? throw new ArgumentNullException(nameof(gatewayInternalApiSettigns));
        _hotelOnlineInternalApiClient = hotelOnlineInternalApiClient ?? throw new ArgumentNullException(nameof(hotelOnlineInternalApiClient));
        _hotelOnlineInternalApiSettings = hotelOnlineInternalApiSettings ?? throw new ArgumentNullException(nameof(hotelOnlineInternalApiSettings));
        _PdfPrinterService = pdfPrinterService ?? throw new ArgumentNullException(nameof(pdfPrinterService));
        _TerminalService = terminalService ?? throw new ArgumentNullException(nameof(terminalService));
        _deviceConfigurationUpdateService = deviceConfigurationUpdateService ?? throw new ArgumentNullException(nameof(deviceConfigurationUpdateService));
        _statusBarService = statusBarService ?? throw new ArgumentNullException(nameof(statusBarService));
        _contextMenuService = contextMenuService ?? throw new ArgumentNullException(nameof(contextMenuService));
        _webViewTabService = webViewTabService ?? throw new ArgumentNullException(nameof(webViewTabService));
        _initDeviceLoop = InitDeviceLoop;

        _filesDownloadManager = new FilesDownloadManager(_customStringLocalizer, _hotelOnlineInternalApiClient, _logger, _fileSaver);

        // Tabs on top, their web views below, the status bar at the bottom
        _tabsBar = new HorizontalStackLayout { Spacing = 2 };
        // Every tab's web view is added to this grid's single cell; which one is visible is left
        // to the tab's Select and Unselect.
        _webViewsGrid = new Grid();
        _statusBarLight = new BoxView { WidthRequest = 12, HeightRequest = 12, CornerRadius = 6, VerticalOptions = LayoutOptions.Center };
        _statusBarLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center };

        // Auto, Star, Auto: the tab bar and status bar take their natural height and the web views
        // fill the rest.
        var grid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            }
        };
        grid.Add(new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = _tabsBar }, 0, 0);
        grid.Add(_webViewsGrid, 0, 1);
        grid.Add(new HorizontalStackLayout { Padding = new Thickness(8, 2), Spacing = 8, Children = { _statusBarLight, _statusBarLabel } }, 0, 2);
        Content = grid;

        NavigationPage.SetHasNavigationBar(this, false);

        // Shows a record posted before the page existed. Events can come from any thread, so each
        // update is dispatched to the page's dispatcher.
        ShowStatus(_statusBarService.Current);
        _statusBarService.StatusChanged += (s, record) => Dispatcher.Dispatch(() => ShowStatus(record));
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_started)
        {
            return;
        }
        // Set before the first await, so an OnAppearing that fires while this one is still
        // awaiting returns at once.
        _started = true;

        // In an async void method an uncaught exception would go to the synchronization context,
        // so every failure here is logged instead.
        try
        {
            // The desk's position: asked once, when the stored configuration has none
            var clientConfiguration = _starterConfigurationService.GetClientConfiguration();
            if (string.IsNullOrEmpty(clientConfiguration.PositionToken))
            {
                // The dictionary keys are position tokens and the values are display names, as
                // passed to SetPosition below.
                var positions = await _hotelOnlineInternalApiClient.GetPositionsInfoAsync(clientConfiguration.ClientToken);
                if (positions.Count == 0)
                {
                    // nothing to choose: the desk does not go on without a position
                    _logger.Error($" MainPage -> OnAppearing : the client has no positions");
                    await _statusBarService.ShowMessageOnStatusBar(_customStringLocalizer.GetString(Translations.StanowiskoJestWymagane), false);
                    return;
                }
                string positionName;
                do // a sheet closed without a choice (a click outside it, Esc) is asked again
                {
                    // No cancel and no destructive button are offered; the sheet only lists the
                    // position names.
                    positionName = await DisplayActionSheetAsync(_customStringLocalizer.GetString(Translations.Stanowisko), null, null, positions.Values.ToArray());
                } while (positionName == null || !positions.ContainsValue(positionName));
                // If two positions share a name, the first one in the dictionary is chosen.
                var position = positions.First(p => p.Value == positionName);

                // A failed save stops here, so no tab opens and the device loop is not started.
                if (!_starterConfigurationService.SetPosition(position.Key, position.Value))
                {
                    _logger.Error($" MainPage -> OnAppearing : falied to save the position in db");
                    return;
                }

                // Runs only after the position was saved; the earlier returns skip both this and
                // the token update.
                await MauiProgram.InitHotelOnlineUrl(_starterConfigurationService, _configuration, _gatewayInternalApiClient,
                                                     _gatewayInternalApiSettigns, _hotelOnlineInternalApiSettings);
                _hotelOnlineInternalApiClient.UpdateClientApiToken();
            }

            // Without a URL no main tab is opened, but the device loop below still starts if
            // requested.
            if (!string.IsNullOrEmpty(MauiProgram.HotelOnlineUrl))
            {
                OpenWebViewTab(MauiProgram.HotelOnlineUrl, false);
            }

            if (_initDeviceLoop)
            {
                await MauiProgram.StartDeviceLoop(IPlatformApplication.Current.Services);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
        }
    }

    /// <summary>
    /// The main tab is opened non-closable. Tabs from new-window requests are closable, and their
    /// own web views can open further tabs the same way.
    /// </summary>
    private void OpenWebViewTab(string url, bool closable)
    {
        var customWebView = new CustomWebView();
        customWebView.Navigating += CustomWebView_Navigating;
        customWebView.NewWindowRequested += (s, newWindowUrl) => OpenWebViewTab(newWindowUrl, true);

        var tab = _webViewTabService.CreateWebViewTab(new WebTabProperties
        {
            CustomWebView = customWebView,
            CurrentUri = new Uri(url),
            OnWebViewTabClicked = _webViewTabService.SelectWebViewTab,
            OnCloseWebViewButtonClicked = CloseWebViewTab
        });

        if (!closable)
        {
            tab.HideCloseButton();
        }

        _tabsBar.Add(tab.WebViewTabContainer);
        _webViewsGrid.Add(tab.CustomWebView);
        // The new tab becomes the selected one, so a new-window request switches to it at once.
        _webViewTabService.SelectWebViewTab(tab.Id);
    }

    private void CloseWebViewTab(Guid id)
    {
        var tab = _webViewTabService.CloseWebViewTab(id);
        _tabsBar.Remove(tab.WebViewTabContainer);
        _webViewsGrid.Remove(tab.CustomWebView);
        // Falls back to the first remaining tab, which is the non-closable main tab when that one
        // was opened first.
        _webViewTabService.SelectWebViewTab(_webViewTabService.Tabs[0].Id);
    }

    // The web app asks for downloads and the browser through the addresses NavigatingUrlHelper reads
    private async void CustomWebView_Navigating(object sender, WebNavigatingEventArgs e)
    {
        try
        {
            var navigatingUrlHelper = new NavigatingUrlHelper(e.Url);

            // Any other action leaves e.Cancel false, so the web view navigates normally.
            switch (navigatingUrlHelper.UrlAction)
            {
                case UrlAction.DownloadFile:
                    e.Cancel = true;
                    await _filesDownloadManager.DownloadFileFromBase64Async(navigatingUrlHelper.Parameters[ParameterName.Url],
                                                                            navigatingUrlHelper.Parameters[ParameterName.DownloadedFileName]);
                    break;
                case UrlAction.DownloadReportSheme:
                    e.Cancel = true;
                    await _filesDownloadManager.DownloadSchemeFileAsync(navigatingUrlHelper.Parameters[ParameterName.Url],
                                                                        navigatingUrlHelper.Parameters[ParameterName.DownloadedFileName]);
                    break;
                case UrlAction.OpenBrowser:
                    e.Cancel = true;
                    await Launcher.OpenAsync(navigatingUrlHelper.Parameters[ParameterName.Url]);
                    break;
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
        }
    }

    /// <summary>
    /// An empty record clears the text and makes the light transparent. Otherwise the text is the
    /// record's time and message, for example "14:05:09 " followed by the text.
    /// </summary>
    private void ShowStatus(StatusBarRecord record)
    {
        _statusBarLabel.Text = record == null ? string.Empty : $"{record.DateTime:HH:mm:ss} {record.Text}";
        _statusBarLight.Color = record == null ? Colors.Transparent : record.Light;
    }

    public static class Messages
    {
        // The chosen language has no stored texts (TranslationScopedService.SetCulture)
        public static void LanguageNotStored(Page page)
        {
            // Dispatched to the page's dispatcher, so it can be called from any thread; a null
            // page shows nothing.
            page?.Dispatcher.Dispatch(async () =>
                await page.DisplayAlertAsync("HotelOnlineStarter", "Brak zapisanych tłumaczeń wybranego języka.", "OK"));
        }
    }
}
