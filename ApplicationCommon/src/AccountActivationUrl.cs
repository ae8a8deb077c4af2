/*
 * Builds paths for confirming an account email: a direct path carrying the user id and code, and a
 * gateway path that nests the direct path under a client id.
 */
using Microsoft.AspNetCore.WebUtilities;
using System.Text;

namespace ApplicationCommon
{
    public class AccountActivationUrl
    {
        public static readonly string UrlSegmentName = "AccountActivation";

        public static string ActivationHotelOnlinePath(string userId, string code)
        {
            return $"/Account/ConfirmEmail?userId={userId}&code={code}";
        }

        public static string GenerateGatewayActivationPath(string clientId, string userId, string code)
        {
            var path = ActivationHotelOnlinePath(userId, code);
            // Base64Url output has no '+', '/' or '=', so the whole direct path, with its own '?'
            // and '&', travels as a single query value.
            path = WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(path));
            return $"/app/{UrlSegmentName}/{clientId}?path={path}";
        }
    }
}
