namespace HotelOnlineStarter;

/// <summary>
///     Keys of the app resources (App.Resources): each key names a style; its colours for the light and the dark
///     theme are stored under the key's path + "-Light" / "-Dark" (ResourceAccessor.GetResourcePathKey).
/// </summary>
public static class ResourceKeys
{
    /// <summary>
    /// These values are dictionary keys. Changing one here needs the same change in App.Resources.
    /// </summary>
    public static class Backgrounds
    {
        public const string Entry = "Backgrounds.Entry";
        public const string ButtonDefoult = "Backgrounds.ButtonDefoult";
        public const string Label = "Backgrounds.Label";
    }
}
