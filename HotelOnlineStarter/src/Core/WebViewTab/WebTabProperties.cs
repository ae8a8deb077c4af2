using System.Net;

namespace HotelOnlineStarter.Core.WebViewTab;

/// <summary>
///     Opcije je potrebno siriti ovde ako je potrebno custom podesavanje WebViewTab-a
/// </summary>
public class WebTabProperties
{
    public CustomWebView CustomWebView { get; set; }
    public Uri CurrentUri { get; set; }
    public CookieContainer SharedCookieContainer { get; set; }

    /// <summary>
    /// Both callbacks receive a Guid argument.
    /// </summary>
    public Action<Guid> OnWebViewTabClicked { get; set; }
    public Action<Guid> OnCloseWebViewButtonClicked { get; set; }
}
