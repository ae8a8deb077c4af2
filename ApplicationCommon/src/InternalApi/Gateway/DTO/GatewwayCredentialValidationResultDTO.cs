/*
 * Result of a gateway credential check: a validity flag, the client and API tokens, and a failure
 * reason taken from the enum below.
 */
using System;

namespace ApplicationCommon.InternalApi.Gateway.DTO
{
    public enum GatewwayCredentialValidationResultDTOFaliureReason
    {
        /// <summary>
        /// This is the first member, so a defaulted reason reads as none.
        /// </summary>
        none,
        General,
        unauthorized,
        userNotFound,
        IncorrectPassword,
        deviceIdentificationClaimsValidationFaliure,
        deviceSubscriptionInvalid,
        deviceSubscriptionExpired,
        serviceToken
    }
    public class GatewwayCredentialValidationResultDTO
    {
        /// <summary>
        /// Leaves IsValid false, both tokens null and the reason none.
        /// </summary>
        public GatewwayCredentialValidationResultDTO() { }
        /// <summary>
        /// The reason defaults to none. GatewayInternalApiClient passes General with null tokens
        /// for its own failures.
        /// </summary>
        public GatewwayCredentialValidationResultDTO(bool isValid, String? clientToken, string? apiClientToken, GatewwayCredentialValidationResultDTOFaliureReason gatewwayCredentialValidationResultDTOFaliureReason = GatewwayCredentialValidationResultDTOFaliureReason.none)
        {
            this.IsValid = isValid;
            this.ClientToken = clientToken;
            this.ApiClientToken = apiClientToken;
            this.FaliureReason = gatewwayCredentialValidationResultDTOFaliureReason;
        }

        public bool IsValid { get; set; }
        public String? ClientToken { get; set; }
        public string? ApiClientToken { get; set; }
        public GatewwayCredentialValidationResultDTOFaliureReason FaliureReason { get; set; }
    }
}
