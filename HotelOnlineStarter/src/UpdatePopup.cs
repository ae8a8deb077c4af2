/*
 * Shows a modal update prompt and turns the user's choice into an update action. ShowAsync pushes
 * the page as a modal and then waits on a TaskCompletionSource. CloseAndSetResult completes that
 * source with "1", "2", "3" or "cancel" after popping the page. BuildUI builds the choices once,
 * at construction: option 1 always, plus either option 2 or option 3 depending on
 * Splash.RestartWithStoreView. Choice 1 downloads and applies the update in the foreground behind
 * the loader callbacks, choice 3 starts the download in the background, and cancel or 2 just close
 * the popup.
 */
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;

using HotelOnlineStarter.Core.AppUpdate;


using NLog;



namespace HotelOnlineStarter;

public class UpdatePopup : ContentPage
{
    private readonly ICustomStringLocalizer _customStringLocalizer;

    private readonly ILogger _logger;

    /// <summary>
    /// Optional callbacks, invoked with the null-conditional operator around the foreground
    /// download of choice 1.
    /// </summary>
    private readonly Action _showLoader;

    private readonly Action _hideLoader;

    /// <summary>
    /// Replaced on every ShowAsync call and completed by CloseAndSetResult. It is null until
    /// ShowAsync first runs, which the null-conditional in CloseAndSetResult tolerates.
    /// </summary>
    private TaskCompletionSource<string> _tcs;


    public UpdatePopup(ICustomStringLocalizer customStringLocalizer,
        ILogger logger, Action showLoader, Action hideLoader)
    {
        _customStringLocalizer = customStringLocalizer; 
        _logger = logger;
        _showLoader = showLoader;
        _hideLoader = hideLoader;

        // A black backdrop at 70% alpha dims the page underneath the modal.
        BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0.7);
        BuildUI();
    }

    private void BuildUI()
    {
        // Spacing is zero because the gap comes from the 15-unit transparent BoxView added after
        // each option.
        var buttons = new StackLayout
        {
            Spacing = 0,
            Padding = new Microsoft.Maui.Thickness(0)
        };

        // Option 1
        var option1Border = CreateOptionView(_customStringLocalizer.GetString(Translations.UpdatePopup_Option1), 
            Colors.White, Colors.White);
        var option1Button = CreateOptionButton();
        option1Button.Clicked += (s, e) => CloseAndSetResult("1");
        // Two Auto rows are declared, but both views go into row 0, column 0, so the transparent
        // button sits over the bordered label and takes the tap. The second row stays empty.
        var option1Layout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto }
            }
        };
        option1Layout.Add(option1Border, 0, 0);
        // The button is added after the border so that it is drawn on top of it.
        option1Layout.Add(option1Button, 0, 0);
        buttons.Children.Add(option1Layout);
        buttons.Children.Add(new BoxView { HeightRequest = 15, Color = Microsoft.Maui.Graphics.Colors.Transparent });

        // The conditions for options 2 and 3 are complementary, so the popup always shows exactly
        // one of them next to option 1.
        if (Splash.RestartWithStoreView)
        {
            var option2Border = CreateOptionView(_customStringLocalizer.GetString(Translations.UpdatePopup_Option2),
                Colors.Gray, Colors.White);
            var option2Button = CreateOptionButton();
            option2Button.Clicked += (s, e) => CloseAndSetResult("2");
            var option2Layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            option2Layout.Add(option2Border, 0, 0);
            option2Layout.Add(option2Button, 0, 0);
            buttons.Children.Add(option2Layout);
            buttons.Children.Add(new BoxView { HeightRequest = 15, Color = Microsoft.Maui.Graphics.Colors.Transparent });
        }

        if (!Splash.RestartWithStoreView)
        {
            var option3Border = CreateOptionView(_customStringLocalizer.GetString(Translations.UpdatePopup_Option3),
                Colors.Gray, Colors.White);
            var option3Button = CreateOptionButton();
            option3Button.Clicked += (s, e) => CloseAndSetResult("3");
            var option3Layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            option3Layout.Add(option3Border, 0, 0);
            option3Layout.Add(option3Button, 0, 0);
            buttons.Children.Add(option3Layout);
            buttons.Children.Add(new BoxView { HeightRequest = 15, Color = Microsoft.Maui.Graphics.Colors.Transparent });
        }

        // The theme is read once, here, so the card's colours do not follow a theme change while
        // the popup is open. Both backgrounds are about 90% opaque: 0.9 as a float in light mode,
        // 230 of 255 as an int in dark mode.
        var card = new Border
        {
            Padding = new Microsoft.Maui.Thickness(30),
            Margin = new Microsoft.Maui.Thickness(20),
            BackgroundColor = Application.Current.RequestedTheme == AppTheme.Light
                ? Microsoft.Maui.Graphics.Color.FromRgba(255, 255, 255, 0.9)
                : Microsoft.Maui.Graphics.Color.FromRgba(30, 30, 30, 230),
            StrokeThickness = 2,
            Stroke = Application.Current.RequestedTheme == AppTheme.Light 
                ? Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0.1) 
                : Microsoft.Maui.Graphics.Color.FromRgba(255, 255, 255, 0.1),
            Content = new StackLayout
            {
                Spacing = 20,
                Children =
                {
                    new Image{ Source = Splash.Logo, Aspect = Aspect.AspectFit, HeightRequest = 50, HorizontalOptions = LayoutOptions.Center  },
                    new Label
                    {
                        Text = _customStringLocalizer.GetString(Translations.UpdatePopup_Title),
                        TextColor = Application.Current.RequestedTheme == AppTheme.Light
                            ? Microsoft.Maui.Graphics.Color.FromArgb("#212121") 
                            : Microsoft.Maui.Graphics.Color.FromArgb("#FAFAFA"),
                        FontSize = 16,
                        FontAttributes = FontAttributes.Bold,
                        MaxLines = 2,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 400
                    },
                    buttons
                }
            },
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new Microsoft.Maui.CornerRadius(12) },
            WidthRequest = 400,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.CenterAndExpand
        };

        // The outer border and its inner stack each add 20 units of vertical padding, giving 40
        // units above and below the card.
        Content = new Border
        {
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new Microsoft.Maui.CornerRadius(8) },
            Padding = new Microsoft.Maui.Thickness(0, 20),
            Content = new StackLayout
            {
                Padding = new Microsoft.Maui.Thickness(0, 20),
                Children = { card },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            }
        };
    }

    /// <summary>
    /// The label colour is picked by the current theme. Option 1 passes white for both themes,
    /// while options 2 and 3 pass gray for light and white for dark.
    /// </summary>
    private View CreateOptionView(string text, Microsoft.Maui.Graphics.Color lightThemeColor, Microsoft.Maui.Graphics.Color darkThemeColor)        
    {
            var normalColor = Application.Current.RequestedTheme == AppTheme.Light
                ? Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0.05)
                : Microsoft.Maui.Graphics.Color.FromRgba(255, 255, 255, 0.05);
        var hoverColor = Application.Current.RequestedTheme == AppTheme.Light
            ? Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0.2)
            : Microsoft.Maui.Graphics.Color.FromRgba(255, 255, 255, 0.2);
        var pressedColor = Application.Current.RequestedTheme == AppTheme.Light
            ? Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0.15)
            : Microsoft.Maui.Graphics.Color.FromRgba(255, 255, 255, 0.15);
        var borderColor = Application.Current.RequestedTheme == AppTheme.Light
            ? Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0.1)
            : Microsoft.Maui.Graphics.Color.FromRgba(255, 255, 255, 0.2);

        var border = new Border();

        border.BackgroundColor = normalColor;
        border.Stroke = borderColor;
        border.StrokeThickness = 1;
        border.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new Microsoft.Maui.CornerRadius(4) };
        border.Padding = new Microsoft.Maui.Thickness(15, 12);

        var label = new Label
        {
            Text = text,
            TextColor = Application.Current.RequestedTheme == AppTheme.Light ? lightThemeColor : darkThemeColor,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            FontAttributes = FontAttributes.Bold
        };

        border.Content = label;

        // Add pointer gesture for interaction feedback
        var pointerGesture = new PointerGestureRecognizer();

        // The background cycles normal 5% → hover 20% → pressed 15% → back to hover 20% on
        // release, and returns to normal on exit. The sender is the border the recognizer is
        // attached to; the pattern variable shadows the outer border.
        pointerGesture.PointerEntered += (s, e) =>
        {
            if (s is Border border)
                border.BackgroundColor = hoverColor;
        };

        pointerGesture.PointerExited += (s, e) =>
        {
            if (s is Border border)
                border.BackgroundColor = normalColor;
        };

        pointerGesture.PointerPressed += (s, e) =>
        {
            if (s is Border border)
                border.BackgroundColor = pressedColor;
        };

        pointerGesture.PointerReleased += (s, e) =>
        {
            if (s is Border border)
                border.BackgroundColor = hoverColor;
        };

        border.GestureRecognizers.Add(pointerGesture);

        return border;
    }

    // The option's clickable layer: a transparent button in the option border's grid cell
    private Button CreateOptionButton()
    {
        return new Button
        {
            BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent,
            BorderColor = Microsoft.Maui.Graphics.Colors.Transparent,
            BorderWidth = 0
        };
    }
     

     

    /// <summary>
    /// This is async void because it is called from event handlers. It pops the page without
    /// animation first and only then completes the task, so ShowAsync resumes after the modal is
    /// gone. TrySetResult leaves an earlier result in place if a second close arrives.
    /// </summary>
    private async void CloseAndSetResult(string result)
    {
        await Navigation.PopModalAsync(false);
        _tcs?.TrySetResult(result);
    }

    /// <summary>
    /// Returning true consumes the back press so the platform does not navigate on its own. The
    /// close instead goes through the same path as the buttons, with "cancel".
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        CloseAndSetResult("cancel");
        return true;
    }

    public async Task ShowAsync(INavigation navigation)
    {
        try
        {
            // A fresh source per call makes a reused instance wait for its own new choice rather
            // than an old result.
            _tcs = new TaskCompletionSource<string>();
            await navigation.PushModalAsync(this, false);
            var result = await _tcs.Task;

            // Results are only the fixed strings "1", "2", "3" and "cancel", so the Contains
            // checks select exactly one branch.
            if (string.IsNullOrEmpty(result))
                return;

            if (result.Contains("cancel"))
                return;

            if (result.Contains("1"))
            {
                _showLoader?.Invoke();

                // The loader is shown before the awaited download. If the download returns false,
                // an error alert is shown on the first window's page; otherwise UpdateApp runs
                // with this popup as sender. The loader is hidden in both cases.
                if (!await Updater.DownloadUpdate())
                {
                    await Application.Current.Windows[0].Page.DisplayAlert(_customStringLocalizer.GetString(Translations.Error), _customStringLocalizer.GetString(Translations.MissingUpdateUrl), "OK");
                }
                else
                {
                    Updater.UpdateApp(this, EventArgs.Empty);
                }

                _hideLoader?.Invoke();
            }
            else if (!result.Contains("2") && result.Contains("3"))
            {
                // The download is not awaited, so ShowAsync returns right after starting it. A
                // successful download does nothing further here.
                Task.Run(async () =>
                {
                    if (!await Updater.DownloadUpdate())
                    {
                        // The lambda runs on the thread pool, so the failure alert is dispatched
                        // back to the UI thread before it is displayed.
                        Application.Current.Dispatcher.Dispatch(async () =>
                        {
                            await Application.Current.Windows[0].Page.DisplayAlert(_customStringLocalizer.GetString(Translations.Error), _customStringLocalizer.GetString(Translations.MissingUpdateUrl), "OK");
                        });
                        return;
                    }
                });
            }
        }
        catch (Exception e)
        {
            // Exceptions from navigation, the foreground download or the alert on the awaited path
            // are logged and not rethrown. Exceptions inside the Task.Run lambda are not observed
            // here.
            _logger.Error(e); 
        }

    }
}
