/*
 * Holds the UI pieces of one browser-style tab: a bordered container, its web view, the current
 * address and an identifier. It marks the tab selected or not by toggling visibility and
 * background. The close-button methods expect the container's content to be a StackLayout whose
 * second child is the button, and do nothing otherwise. WebViewTabContainer and CustomWebView must
 * be assigned before any method runs.
 */
using ApplicationCommon.Localization;
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Microsoft.Maui;
using HotelOnlineStarter;

namespace HotelOnlineStarter.Core.WebViewTab
{
    public class WebViewTabItem
    {
        private readonly ICustomStringLocalizer _customStringLocalizer;

        public Border WebViewTabContainer { get; set; }
        public CustomWebView CustomWebView { get; set; }
        public Uri CurrentUri { get; set; }
        public Guid Id { get; set; }

        public WebViewTabItem(ICustomStringLocalizer customStringLocalizer)
        {
            _customStringLocalizer = customStringLocalizer ?? throw new ArgumentNullException(nameof(customStringLocalizer));
            // Each instance gets a new random Guid, which stays distinct even when two tabs show
            // the same address.
            Id = Guid.NewGuid();
        }

        public void TestError()
        {
            CustomWebView.Source = new Uri("https://www.error-test.example");
        }

        /// <summary>
        /// Callers can't await this method. The visibility flags are set only after the fade to
        /// full opacity completes.
        /// </summary>
        public async void SelectAndShow()
        {
            WebViewTabContainer.Background = Colors.White;
            await WebViewTabContainer.FadeTo(1);
            WebViewTabContainer.IsVisible = true;
            CustomWebView.IsVisible = true;
        }

        /// <summary>
        /// Unlike SelectAndShow, there is no fade, and the container's visibility is left as it is.
        /// </summary>
        public void Select()
        {
            CustomWebView.IsVisible = true;
            WebViewTabContainer.Background = Colors.White;
        }

        /// <summary>
        /// Only the web view is hidden; the container stays shown with a dark gray background.
        /// </summary>
        public void Unselect()
        {
            CustomWebView.IsVisible = false;
            WebViewTabContainer.Background = Colors.DarkGray;
        }

        public void HideCloseButton()
        {
            var content = WebViewTabContainer.Content as StackLayout;
            if (content != null && content.Children.Count > 1)
            {
                // A child at index 1 that isn't a Button is left untouched.
                var closeButton = content.Children[1] as Button;
                if (closeButton != null)
                {
                    closeButton.IsVisible = false;
                }
            }
        }

        public void ShowCloseButton()
        {
            var content = WebViewTabContainer.Content as StackLayout;
            if (content != null && content.Children.Count > 1)
            {
                var closeButton = content.Children[1] as Button;
                if (closeButton != null)
                {
                    closeButton.IsVisible = true;
                }
            }
        }
    }
}
