namespace HotelOnlineStarter;

/// <summary>
///     Reads the app resources (App.Resources) by the keys of ResourceKeys.
/// </summary>
public static class ResourceAccessor
{
    /// <summary>
    /// The cast throws when the stored value is not a T; no conversion is attempted.
    /// </summary>
    public static T GetResourceValue<T>(string key)
    {
        return (T)Application.Current.Resources[key];
    }

    /// <summary>
    ///     The path under which the theme colours of the resource are stored: path + "-Light" / path + "-Dark".
    /// </summary>
    public static string GetResourcePathKey(string key)
    {
        // The path is the key itself: "Backgrounds.Entry" gives "Backgrounds.Entry-Light".
        return key;
    }
}
