/*
 * Wraps the platform WebView2 behind a MAUI WebView and re-raises its web messages and new-window
 * requests as this class's own events. Events are wired when a handler is attached. At each
 * navigation start it blocks back/forward moves and turns off autofill, the built-in error page
 * and the status bar. Only on the first navigation does it also set an ASP.NET Core culture cookie
 * for the target host. After each navigation the page's cookies replace the shared list in
 * MauiProgram.WindowsCookies. The new-window hook is attached to CoreWebView2 on tap, not when the
 * handler changes.
 */
using Microsoft.UI.Xaml;
using Microsoft.Web.WebView2.Core;
using System.Globalization;

namespace HotelOnlineStarter.Core;
public class CustomWebView : WebView
{
    public event NewWindowRequestedEventHandler NewWindowRequested;
    public event onMessageEvent OnMessage;
    private bool firstRequested = false;

    public CustomWebView()
    {
    }

    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
        // Events are wired only when the platform view is a WinUI WebView2. Otherwise none of the
        // handlers below are attached.
        if (Handler?.PlatformView is Microsoft.UI.Xaml.Controls.WebView2 view)
        {
            view.Tapped += WebView_Tapped;
            view.NavigationStarting += WebView_NavigationStarting;
            view.NavigationCompleted += WebView_NavigationCompleted;
            view.WebMessageReceived += WebView_WebMessageReceived;

        }
    }

    private void WebView_WebMessageReceived(Microsoft.UI.Xaml.Controls.WebView2 sender, CoreWebView2WebMessageReceivedEventArgs args)
    {
        OnMessage?.Invoke(args.TryGetWebMessageAsString());
    }

    private async void WebView_NavigationCompleted(Microsoft.UI.Xaml.Controls.WebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
    {
        // The session cookies of the HotelOnline web app, for the downloads the app makes itself (PdfPrinterService)
        var cookies = await sender.CoreWebView2.CookieManager.GetCookiesAsync(sender.CoreWebView2.Source);
        // Clearing before AddRange means the shared list holds only the cookies of the latest
        // page's source, not a union of all pages visited.
        MauiProgram.WindowsCookies.Clear();
        MauiProgram.WindowsCookies.AddRange(cookies);
    }

    private void WebView_NavigationStarting(Microsoft.UI.Xaml.Controls.WebView2 sender, CoreWebView2NavigationStartingEventArgs args)
    {
        //Onemoguceno vracanje nazad na browseru
        if (args.NavigationKind == CoreWebView2NavigationKind.BackOrForward)
        {
            //disable the back button in the WebView
            args.Cancel = true;
        }

        sender.CoreWebView2.Settings.IsGeneralAutofillEnabled = false;
        sender.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;

        sender.CoreWebView2.Settings.IsStatusBarEnabled = false;

        // firstRequested is never reset, so the culture cookie is written once per control
        // instance and later culture changes do not update it.
        if (!firstRequested)
        {
            Uri uri = new Uri(args.Uri);

            string domain = uri.Host;

            CultureInfo culture = MauiProgram.GetProgramCulture();

            var cm = sender.CoreWebView2.CookieManager;
            // For a culture whose two-letter name is "en", the value becomes "c=en|uic=en", scoped
            // to the navigated host with a null path.
            var cookie = cm.CreateCookie(".AspNetCore.Culture", 
                "c=" + culture.TwoLetterISOLanguageName + "|uic=" + culture.TwoLetterISOLanguageName,
                domain, null);
            cm.AddOrUpdateCookie(cookie);
            firstRequested = true;

        }

    }

    /// <summary>
    /// A file URI is left unhandled so WebView2 applies its default behaviour. Any other URL is
    /// raised through NewWindowRequested and marked handled, which suppresses the default popup.
    /// Constructing the Uri throws on a relative or malformed string.
    /// </summary>
    private void CoreWebView2_NewWindowRequested(Microsoft.Web.WebView2.Core.CoreWebView2 sender, CoreWebView2NewWindowRequestedEventArgs args)
    {
        string newWindowUrl = args.Uri;

        Uri uri = new Uri(args.Uri);

        //Znaci da je DownloadFile
        if (uri.IsFile)
        {
            args.Handled = false;
            return ;
        }
        OnNewWindowRequested(newWindowUrl);
        args.Handled = true;
    }

    protected virtual void OnNewWindowRequested(string e)
    {
        NewWindowRequested?.Invoke(this, e);
    }

    private void WebView_Tapped(object sender, Microsoft.UI.Xaml.Input.TappedRoutedEventArgs e)
    {
        Microsoft.UI.Xaml.Controls.WebView2 view = (Microsoft.UI.Xaml.Controls.WebView2)sender;
        // Removing before adding keeps a single subscription even though Tapped fires on every
        // tap. CoreWebView2 must already be initialised at this point.
        view.CoreWebView2.NewWindowRequested -= CoreWebView2_NewWindowRequested;
        view.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
    }

    private void CoreWebView2_NavigationCompleted(CoreWebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
    {
    }


    public delegate void NewWindowRequestedEventHandler(object sender, string e);

    public delegate void onMessageEvent(string msg);

}
