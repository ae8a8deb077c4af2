/*
 * Holds one record of name, client id, position token and name, client API token and a numeric id.
 * The string properties start as empty strings, so a default-constructed record yields no null
 * strings until a setter assigns one.
 */
namespace ApplicationCommon.InternalApi.HotelOnline.DTO;

public class ServiceAppLisRecord
{
    public string Name { get; set; } = string.Empty;
    public string ClientId { get; set; } = string.Empty;
    public string PostToken { get; set; } = string.Empty;
    public string PositionName { get; set; } = string.Empty;
    public string ClinetApiToken { get; set; } = string.Empty;

    public ServiceAppLisRecord()
    {
    }

    public ServiceAppLisRecord(int id, string name, string clientId, string posToken, string posName, string clinetApiToken)
    {
        Id = id;
        Name = name;
        ClientId = clientId;
        PostToken = posToken;
        PositionName = posName;
        ClinetApiToken = clinetApiToken;
    }

    public int Id { get; set; }
}
