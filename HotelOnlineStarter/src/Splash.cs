namespace HotelOnlineStarter;

/// <summary>
///     What the start screen shows of the app: the logo, and whether an update restarts through the store view
///     (UpdatePopup then offers option 2 instead of option 3).
/// </summary>
public static class Splash
{
    /// <summary>
    /// UpdatePopup reads this while building its options, so set it before creating the popup.
    /// </summary>
    public static bool RestartWithStoreView { get; set; }

    public static ImageSource Logo { get; set; } = ImageSource.FromFile("logo.png");
}
