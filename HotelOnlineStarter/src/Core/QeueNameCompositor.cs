/*
 * Joins the client token and position token with an underscore, e.g. "abc" and "7" give "abc_7".
 */
namespace HotelOnlineStarter.Core;

internal static class QeueNameCompositor
{
    private const string _separator = "_";

    internal static string Compose(ApplicationCommon.StarterConfiguration.ClientConfiguration parametry)
    {
        return parametry.ClientToken + _separator + parametry.PositionToken;
    }
}
