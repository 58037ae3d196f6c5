/*
 * Obtains OAuth tokens from the server's Keycloak realm and reads the server version. The
 * password, authorization-code and refresh grants each post a form to the same token endpoint
 * through the request-only typed send, so no bearer header is attached. The SSO flow chains three
 * steps. OpenBrowserForAuth opens the browser on the authorization URL and stores a fresh state in
 * _expected_state. WaitForRedirectAsync then takes the single local redirect and checks that
 * state. Finally the returned code is exchanged for tokens, so these steps must run in this order
 * on one instance.
 */
using System.Net.Http;
using System.Threading.Tasks;
using TorroRel.Models;
using TorroRel.Models.Base;
using TorroRel.Models.Enums;
using TorroRel.Services.Http;
using TorroRel.Services.Interfaces;
using System.Web;
using System.Diagnostics;
using log4net;
using System.Net;
using System.Security.Cryptography;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace TorroRel.Services.Implementation {
    /// <inheritdoc />
    public sealed class SelnonixAuthApiService : ISelnonixAuthApiService {
        private  static readonly RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
        private readonly ISelnonixHttpClient _httpClient;
        /// <summary>
        /// Written by OpenBrowserForAuth and read by WaitForRedirectAsync; until the first
        /// authorization request it is null, which makes every redirect fail the state check.
        /// </summary>
        private string _expected_state;
        /// <summary>
        /// Fills length bytes with non-zero random values and Base64-encodes them. The default 8
        /// bytes give 12 characters ending in one "=" pad, which HttpUtility.UrlEncode escapes in
        /// the URL.
        /// </summary>
        private string generate_nonce(int length = 8)
        {
            byte[] buffer = new byte[length];
            random.GetNonZeroBytes(buffer);

            return System.Convert.ToBase64String(buffer);
        }
        private readonly ILog logger = LogManager.GetLogger("SelnonixAuthApiService");

        public SelnonixAuthApiService(ISelnonixHttpClient httpClient) {
            _httpClient = httpClient;
        }
         
        /// <summary>
        /// Password grant: the credentials are sent form-url-encoded in the body, and the http
        /// client keeps the TokenResponse body out of its logs.
        /// </summary>
        public async Task<BaseApiDto<TokenResponse>> GetToken(string userName, string password, string domain) {

            logger.Info("Sending user-password type token query");

            var url = $"{domain}/keycloak/realms/Selnonix/protocol/openid-connect/token";

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, url);

            var dict = new Dictionary<string, string>
            {
                { "username", userName },
                { "password", password },
                { "grant_type", "password" },
                { "scope", "openid formula_engine workspace_service dashboard_service" },
                { "response_type", "id_token token" },
                { "client_id", "excel" }
            };

            httpRequest.Content = new FormUrlEncodedContent(dict);
            return await _httpClient.SendAsync<TokenResponse>(httpRequest);
        }

        /// <summary>
        /// Exchanges an authorization code. The redirect_uri must equal the one sent by
        /// OpenBrowserForAuth, as the OAuth code grant requires.
        /// </summary>
        public async Task<BaseApiDto<TokenResponse>> GetToken(string code, string domain) {

            logger.Info("Sending sso type token query");

            var url = $"{domain}/keycloak/realms/Selnonix/protocol/openid-connect/token";

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, url);

            var dict = new Dictionary<string, string>
            {
                { "code", code },
                { "grant_type", "authorization_code" },
                { "scope", "openid formula_engine workspace_service dashboard_service" },
                { "response_type", "id_token token" },
                { "client_id", "excel" },
                { "redirect_uri", "http://localhost:5000/callback" }
            };

            httpRequest.Content = new FormUrlEncodedContent(dict);
            return await _httpClient.SendAsync<TokenResponse>(httpRequest);
        }

        /// <summary>
        /// Trades a refresh token for a new token set at the same endpoint, with the same scope and
        /// client id as the other grants.
        /// </summary>
        public async Task<BaseApiDto<TokenResponse>> GetFreshToken(string refreshToken, string domain) {
            var url = $"{domain}/keycloak/realms/Selnonix/protocol/openid-connect/token";

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, url);

            var dict = new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "scope", "openid formula_engine workspace_service dashboard_service" },
                { "refresh_token", refreshToken },
                { "client_id", "excel" }
            };

            httpRequest.Content = new FormUrlEncodedContent(dict);
            return await _httpClient.SendAsync<TokenResponse>(httpRequest);
        }

        /// <summary>
        /// Unlike the token calls, this request carries the caller's bearer token from prep.
        /// </summary>
        public async Task<BaseApiDto<VersionResponse>> GetVersion(PrepareRequestData prep)
        { 
            var url = $"{prep.Domain}/version";

            var httpRequest = new HttpRequestMessage(HttpMethod.Get, url);
             
            return await _httpClient.SendAsync<VersionResponse>(httpRequest, prep.Token);
        }

        /// <summary>
        /// The default cancellation token never fires, so without a real one this call waits until
        /// a request reaches the callback listener.
        /// </summary>
        public async Task<BaseApiDto<TokenResponse>> get_sso_token(string domain, CancellationToken cancel_token = new CancellationToken()) {
            OpenBrowserForAuth(domain);

            var redirect_result = await WaitForRedirectAsync(cancel_token);
            // An empty code maps to Cancelled for a cancelled wait and otherwise to Fail, with any
            // recorded error text. For example, error=access_denied without a description yields
            // Fail with Error "access_denied".
            if (string.IsNullOrEmpty(redirect_result.Code))
            {
                var fail_response = new BaseApiDto<TokenResponse>();
                if (redirect_result.Cancelled)
                {
                    fail_response.Status = Status.Cancelled;
                }
                else
                {
                    fail_response.Status = Status.Fail;
                    if (!string.IsNullOrEmpty(redirect_result.IdpError))
                    {
                        fail_response.Error = redirect_result.IdpError;
                    }
                }

                return fail_response;
            }

            return await GetToken(redirect_result.Code, domain);
        }

        private void OpenBrowserForAuth(string domain)
        {
            string url = $"{domain}/keycloak/realms/Selnonix/protocol/openid-connect/auth";
            
            var dict = new Dictionary<string, string>();
            dict["scope"] = "openid formula_engine workspace_service dashboard_service";
            dict["response_type"] = "code";
            dict["client_id"] = "excel";
            // Each authorization request gets a new state that replaces any earlier one, so only a
            // redirect from the latest request passes the check.
            _expected_state = generate_nonce();
            dict["state"] = _expected_state;
            dict["redirect_uri"] = "http://localhost:5000/callback";
            dict["response_mode"] = "query";

            var list = new List<string>();
            foreach(var av in dict) {
                // Each value is URL-encoded separately, while the keys are fixed ASCII names and
                // are left as they are.
                list.Add(av.Key + "=" + HttpUtility.UrlEncode(av.Value));
            }

            url += "?" + (string.Join("&", list));
            logger.Info("Sending to browser");
            logger.Info(url);

            try
            {
                // UseShellExecute lets the OS open the URL in the default browser. A failure is
                // logged and rethrown to the caller of get_sso_token.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (System.Exception ex)
            {
                logger.Error("Process.Start for SSO redirect failed: " + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Outcome of the local redirect: Code is empty on any failure, Cancelled marks a cancelled
        /// wait, and IdpError holds error text when there is any.
        /// </summary>
        private struct SsoRedirectResult
        {
            public string Code;
            public bool Cancelled;
            public string IdpError;
        }

        /// <summary>
        /// Serves only the first request on the callback prefix, or gives up when cancel_token
        /// fires, and the finally block stops the listener on every path.
        /// </summary>
        private async Task<SsoRedirectResult> WaitForRedirectAsync(CancellationToken cancel_token)
        {
            var answer = new SsoRedirectResult { Code = "", Cancelled = false, IdpError = null };
            var listener = new HttpListener();
            // HttpListener prefixes must end with a slash; the redirect URI is .../callback without one.
            listener.Prefixes.Add("http://localhost:5000/callback/");
            try
            {
                listener.Start();
            }
            catch (System.Exception ex)
            {
                logger.Error("HttpListener.Start on http://localhost:5000/callback/ failed: " + ex.Message, ex);
                throw;
            }
            try
            {
                // GetContextAsync takes no cancellation token, so it races an endless delay that
                // ends only when cancel_token is cancelled.
                Task<HttpListenerContext> listen_task = listener.GetContextAsync();
                var delay_task = Task.Delay(System.Threading.Timeout.Infinite, cancel_token);

                // WhenAny returns the cancelled delay task without throwing, which leads to the
                // Cancelled branch.
                var completed = await Task.WhenAny(listen_task, delay_task);
                if (completed == listen_task)
                {
                    var context = listen_task.Result;
                    HttpListenerResponse response = context.Response;
                    const string responseString = "Ответ сервера получен, можете закрыть окно";

                    // Строка ответа преобразуется в байты и отправляется клиенту.
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
                    // The reply is sent before the query is checked, so the browser shows the same
                    // text whether the redirect succeeds or fails.
                    response.ContentLength64 = buffer.Length;
                    response.ContentType = "text/plain; charset=utf-8";
                    using (Stream responseOutput = response.OutputStream)
                    {
                        await responseOutput.WriteAsync(buffer, 0, buffer.Length);
                    }

                    var query = context.Request.QueryString;
                    logger.Info("path=" + context.Request.Url?.AbsolutePath);
                    var returned_state = query.GetValues("state")?.FirstOrDefault();
                    // Ordinal comparison; a missing state parameter gives null, which never equals
                    // a non-empty expected value.
                    if (string.IsNullOrEmpty(_expected_state) || !string.Equals(returned_state, _expected_state, System.StringComparison.Ordinal))
                    {
                        answer.Code = "";
                        answer.IdpError = "SSO state mismatch";
                        logger.Error("SSO redirect state does not match the authorization request");
                        return answer;
                    }
                    answer.Code = query.GetValues("code")?.FirstOrDefault() ?? "";
                    // IdP / Keycloak errors often come as error + error_description instead of code.
                    if (string.IsNullOrEmpty(answer.Code))
                    {
                        var err = query.GetValues("error")?.FirstOrDefault();
                        var err_desc = query.GetValues("error_description")?.FirstOrDefault();
                        if (!string.IsNullOrEmpty(err))
                        {
                            // With error=invalid_request and error_description=Bad scope, this
                            // gives "invalid_request: Bad scope".
                            answer.IdpError = string.IsNullOrEmpty(err_desc) ? err : err + ": " + err_desc;
                            logger.Error("SSO IdP returned error: " + answer.IdpError);
                        }
                    }
                }
                else
                {
                    answer.Cancelled = true;
                    logger.Info("listener cancelled");
                }
            }
            finally
            {
                try
                {
                    // Stop errors are only logged, so they cannot replace the result or the
                    // exception already on its way out.
                    listener.Stop();
                }
                catch (System.Exception ex)
                {
                    logger.Error("HttpListener.Stop failed: " + ex.Message);
                }
            }

            return answer;
        }
    }
}
