/*
 * Holds the constant strings the client shares: settings key names, API URL templates, a DAX
 * result format name, HTTP header names and OpenID Connect request parameters. The ApiMap
 * templates use composite format placeholders, with {0} taking a base address such as
 * DefaultDomain.
 */
namespace TorroRel.Configuration
{
    public static class SelnonixConfiguration
    {
        /// <summary>
        /// Settings keys all share the "selnonix." prefix, for example "selnonix.userName".
        /// </summary>
        public static class Keys
        {
            public const string Source = "selnonix";
            /// <summary>
            /// Each key is Source plus a dot and a suffix, joined at compile time as a const, so
            /// UserName is "selnonix.userName"; changing Source renames every key.
            /// </summary>
            public const string UserName = Source + ".userName";
            public const string Password = Source + ".password";
            public const string AccessToken = Source + ".access_token";
            public const string RefreshToken = Source + ".refresh_token";
            public const string AccessTokenExpiresAt = Source + ".access_token_exp_at";
            public const string RefreshTokenExpiresAt = Source + ".refresh_token_exp_at";
            public const string TokenType = Source + ".token_type";
            public const string Version = Source + ".version";
            public const string Domain = Source + ".domain";
            public const string DefaultRowCount = Source + ".default_row_count";
            public const string DaxDataStyle = Source + ".dax_data_style";
        }

        public static class ApiMap
        {
            public const string DefaultDomain = "https://excel-connector.example/v3";
            /// <summary>
            /// Every template expects the base address in {0}; DatasetById and DaxQueryToModel also
            /// need a workspace id in {1} and a dataset id in {2}, in that order.
            /// </summary>
            public const string Workspaces = "{0}/workspace-service/api/v1/evaluate-workspaces-with-role";
            public const string Datasets = "{0}/formula-engine/api/v1/shared-datasets";
            public const string DatasetById = "{0}/formula-engine/api/v1/workspaces/{1}/datasets/{2}/model";
            public const string DaxQueryToModel = "{0}/formula-engine/api/v1/workspaces/{1}/datasets/{2}/model/query";
            /// <summary>
            /// Token and Auth share one realm path and differ only in the final segment, which the
            /// OpenID Connect path scheme uses for the token and authorization endpoints.
            /// </summary>
            public const string Token = "{0}/keycloak/realms/Selnonix/protocol/openid-connect/token";
            public const string Auth = "{0}/keycloak/realms/Selnonix/protocol/openid-connect/auth";
            public const string Version = "{0}/version";
        }

        public static class DaxQueries
        {
            public const string Format = "JsonCompact";
        }

        public static class Headers
        {
            public const string ApiVersion = "X-API-VERSION";
            /// <summary>
            /// Holds only the scheme name, with no trailing space or token value.
            /// </summary>
            public const string Bearer = "Bearer";
        }

        public static class Auth
        {
            /// <summary>
            /// "id_token token" is the OpenID Connect implicit-flow response type and "code"
            /// selects the authorization code flow; the three grant types cover password login,
            /// refresh and code exchange.
            /// </summary>
            public const string response_type_token = "id_token token";
            public const string response_type_code = "code";
            public const string client_id = "excel";
            public const string grant_type_password = "password";
            public const string grant_type_refresh_token = "refresh_token";
            public const string grant_type_authorization_code = "authorization_code";
            /// <summary>
            /// One space-separated string, as OAuth 2.0 expects for scopes; openid asks for an ID
            /// token alongside the service scopes.
            /// </summary>
            public const string Scope = "openid formula_engine workspace_service dashboard_service";
        }
    }
}
