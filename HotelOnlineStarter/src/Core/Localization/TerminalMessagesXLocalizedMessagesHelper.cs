/*
 * Maps raw messages received from a terminal to text for display: a known message is replaced by
 * its localized string, and any other text is returned unchanged.
 */
using ApplicationCommon.Localization;
using ApplicationCommon.Translations;

namespace HotelOnlineStarter.Core.Localization;

public class TerminalMessagesXLocalizedMessagesHelper
{
    private readonly ICustomStringLocalizer _customStringLocalizer;

    public TerminalMessagesXLocalizedMessagesHelper(ICustomStringLocalizer customStringLocalizer)
    {
        _customStringLocalizer = customStringLocalizer;
    }

    /// <summary>
    ///  Method using from every component instead of recreation messages
    /// </summary>
    /// <param name="messageFromTerminal"></param>
    /// <returns></returns>
    public string GetTranslatedMessage(string messageFromTerminal)
    {
        // Matching is exact and case-sensitive against the whole message. Anything not listed
        // falls to the default arm and comes back as it was.
        return messageFromTerminal switch
        {
            "Brak skonfigurowanego połączenia z urządzeniem" => _customStringLocalizer.GetString(Translations.noConfiguredConnection),
            "test1" => "test",
            "test2" => "test",
            _ => messageFromTerminal,
        };
    }
}
