/*
 * Holds the client and position identity, printer and culture for a running client. AreDefinded is
 * true only when ClientToken and PositionToken are both non-blank. The constructor that takes a
 * gateway validation result sets only the two tokens and the culture, so that configuration
 * reports false until PositionToken is set.
 */
using ApplicationCommon.InternalApi.Gateway.DTO;

namespace ApplicationCommon.StarterConfiguration;

public class ClientConfiguration
{
    public ClientConfiguration() { }

    public ClientConfiguration(GatewwayCredentialValidationResultDTO gatewwayCredentialValidationResultDTO, string currentCultureName)
    {
        ClientToken = gatewwayCredentialValidationResultDTO.ClientToken;
        // The result's ApiClientToken fills ClientApiToken; ClientName, PositionToken,
        // PositionName and Printer stay null.
        ClientApiToken = gatewwayCredentialValidationResultDTO.ApiClientToken;
        CurrentCultureName = currentCultureName;
    }

    public ClientConfiguration(string clientToken, string clientName, string positionToken, string positionName, string printer, string currentCultureName,string clientApiToken)
    {
        ClientToken = clientToken;
        ClientName = clientName;
        PositionToken = positionToken;
        PositionName = positionName;
        Printer = printer;
        CurrentCultureName = currentCultureName;
        ClientApiToken = clientApiToken;
    }

    public string ClientToken { get; set; }

    public string ClientName { get; set; }

    public string PositionToken { get; set; }

    public string PositionName { get; set; }

    public string Printer { get; set; }

    public string CurrentCultureName { get; set; }

    public string ClientApiToken { get; set; }

    public bool AreDefinded()
    {
        if (string.IsNullOrWhiteSpace(ClientToken) || string.IsNullOrWhiteSpace(PositionToken))
        {
            return false;
        }

        return true;
    }
}
