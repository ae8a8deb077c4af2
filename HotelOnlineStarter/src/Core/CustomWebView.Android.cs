using Android.Webkit;
using Java.Lang;
using System;
using System.Linq;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using WebView = Android.Webkit.WebView;
using Android.App;
using Java.Interop;
using Microsoft.Maui.Controls.Internals;
using NLog;

namespace HotelOnlineStarter.Core;

/// <summary>
/// JavaScript interface class, used to receive messages from a web page and process base64 data.
/// </summary>
public class JsBridge : Java.Lang.Object
{
	/// <summary>
	/// Android calls the JavascriptInterface methods on a WebView background thread, not the UI
	/// thread, so the CustomWebView handlers they forward to must marshal any UI work themselves.
	/// </summary>
	private readonly CustomWebView _webView;
	/// <summary>
	/// Initialize the JsBridge instance.
	/// </summary>
	/// <param name="webView">The CustomWebView instance associated with the JsBridge instance.</param>
	public JsBridge(CustomWebView webView)
	{
		_webView = webView;
	}

	/// <summary>
	/// This method will be exposed as a JavaScript interface, allowing web pages to call this method.
	/// </summary>
	/// <param name="message">The message received from the web page.</param>
	[global::Android.Webkit.JavascriptInterface]
	[Export("onMessage")]
	public void OnMessage(string message)
	{
		// The page's script calls these methods by their Export names, "onMessage" and
		// "processBase64Data", so those strings must stay as they are even if the C# names change.
		_webView.OnJsMessageReceived(message);
	}

	/// <summary>
	/// This method will be exposed as a JavaScript interface, allowing web pages to call this method.
	/// </summary>
	/// <param name="base64Data">The base64 data received from the web page.</param>
	/// <param name="fileName">The file name received from the web page.</param>
	[global::Android.Webkit.JavascriptInterface]
	[Export("processBase64Data")]
	public void ProcessBase64Data(string base64Data, string fileName)
	{
		_webView.ProcessBase64DataReceived(base64Data, fileName);
	}
}

/// <summary>
/// Class of CustomWebViewClient, which inherits from WebViewClient
/// </summary>
internal class CustomWebViewClient : WebViewClient
{
	private readonly CustomWebView _parentView;
	public CustomWebViewClient(CustomWebView parentView)
	{
		_parentView = parentView;
	}
	public override void OnPageFinished(WebView view, string url)
	{
		// Every finished page is reported as a successful Refresh with no source; failed loads
		// arrive separately through OnReceivedError.
		var navigatedEventArgs = new WebNavigatedEventArgs(WebNavigationEvent.Refresh, null, url, WebNavigationResult.Success);
		_parentView.OnPageFinishedEventInvoke(navigatedEventArgs);
	}

	public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
	{
		// Only Timeout and Unknown error codes reach the parent view; other codes are dropped
		// here.
		if (error != null)
		{
			if (error.ErrorCode == global::Android.Webkit.ClientError.Timeout)
				_parentView.OnReceivedTimeoutError();
			else if (error.ErrorCode == global::Android.Webkit.ClientError.Unknown)
				_parentView.OnReceivedFailureError();
		}
	}

	public override bool ShouldOverrideUrlLoading(WebView view, string url)
	{
		// The culture cookie is set once per view, for the host of the first URL followed.
		// Example: a two-letter name "de" gives ".AspNetCore.Culture=c=de|uic=de".
		if (!_parentView.firstRequested)
		{
			var currCulture = MauiProgram.GetProgramCulture();
			var cookieMgr = global::Android.Webkit.CookieManager.Instance;
			var cookieValue = @".AspNetCore.Culture=c=" + currCulture.TwoLetterISOLanguageName + @"|uic=" + currCulture.TwoLetterISOLanguageName;
			var uri = new Uri(url);
			cookieMgr.SetCookie(uri.Host, cookieValue);
			_parentView.firstRequested = true;
		}
		var navigatingEventArgs = new WebNavigatingEventArgs(WebNavigationEvent.Refresh, null, url);
		_parentView.OnShouldOverrideUrlLoading(navigatingEventArgs);
		// false lets the WebView load the URL itself; the parent is only notified.
		return false;
	}

	public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
	{
		var url = request.Url.ToString();
		if (!_parentView.firstRequested)
		{
			var currCulture = MauiProgram.GetProgramCulture();
			var cookieMgr = global::Android.Webkit.CookieManager.Instance;
			var cookieValue = @".AspNetCore.Culture=c=" + currCulture.TwoLetterISOLanguageName + @"|uic=" + currCulture.TwoLetterISOLanguageName;

			cookieMgr.SetCookie(request.Url.Host, cookieValue);
			_parentView.firstRequested = true;
		}

		var navigatingEventArgs = new WebNavigatingEventArgs(WebNavigationEvent.Refresh, null, url);
		// Hosts containing "runcsharp" are reported to the parent but not loaded, because true
		// cancels the load. Every other URL loads after the same notification.
		if (request.Url.Host != null && request.Url.Host.Contains("runcsharp"))
		{
			_parentView.OnShouldOverrideUrlLoading(navigatingEventArgs);
			return true;
		}
		_parentView.OnShouldOverrideUrlLoading(navigatingEventArgs);
		return false;
	}
}
