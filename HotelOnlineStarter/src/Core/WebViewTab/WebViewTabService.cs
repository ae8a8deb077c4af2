/*
 * Keeps the list of open web view tabs and builds each tab's header: a host label plus a close
 * button, with a tap gesture to select it. Clicks and taps are passed to callbacks from
 * WebTabProperties with the tab's Id. Selecting walks every tab, selecting the one with the
 * matching id and unselecting the rest. Closing removes the tab from the list and returns it so
 * the page can remove its views.
 */
using ApplicationCommon.Localization;

namespace HotelOnlineStarter.Core.WebViewTab;

/// <summary>
///     The web view tabs of MainPage: creates a tab (its header and its CustomWebView), selects and closes tabs.
/// </summary>
public class WebViewTabService
{
    private readonly ICustomStringLocalizer _customStringLocalizer;

    /// <summary>
    /// Kept in opening order; the page reselects index 0 after a close.
    /// </summary>
    public List<WebViewTabItem> Tabs { get; } = new List<WebViewTabItem>();

    public WebViewTabService(ICustomStringLocalizer customStringLocalizer)
    {
        _customStringLocalizer = customStringLocalizer ?? throw new ArgumentNullException(nameof(customStringLocalizer));
    }

    public WebViewTabItem CreateWebViewTab(WebTabProperties properties)
    {
        var tab = new WebViewTabItem(_customStringLocalizer)
        {
            CustomWebView = properties.CustomWebView,
            CurrentUri = properties.CurrentUri
        };
        // The web view starts loading the tab's URI as soon as the tab is created.
        tab.CustomWebView.Source = properties.CurrentUri;

        // Header: title and close button (WebViewTabItem.Hide/ShowCloseButton read the button as the second child)
        var closeButton = new Button { Text = "x", Padding = new Thickness(6, 0) };
        // Captures the tab, so the callback receives this tab's Id even after other tabs were
        // added or removed.
        closeButton.Clicked += (s, e) => properties.OnCloseWebViewButtonClicked?.Invoke(tab.Id);

        tab.WebViewTabContainer = new Border
        {
            Padding = new Thickness(10, 4),
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Children =
                {
                    new Label { Text = properties.CurrentUri.Host, TextColor = Colors.Black, VerticalOptions = LayoutOptions.Center },
                    closeButton
                }
            }
        };

        var tapGesture = new TapGestureRecognizer();
        tapGesture.Tapped += (s, e) => properties.OnWebViewTabClicked?.Invoke(tab.Id);
        tab.WebViewTabContainer.GestureRecognizers.Add(tapGesture);

        Tabs.Add(tab);
        return tab;
    }

    public void SelectWebViewTab(Guid id)
    {
        // An id that matches no tab unselects all of them.
        foreach (var tab in Tabs)
        {
            if (tab.Id == id)
            {
                tab.Select();
            }
            else
            {
                tab.Unselect();
            }
        }
    }

    public WebViewTabItem CloseWebViewTab(Guid id)
    {
        // First throws InvalidOperationException when no tab has this id.
        var tab = Tabs.First(t => t.Id == id);
        Tabs.Remove(tab);
        return tab;
    }
}
