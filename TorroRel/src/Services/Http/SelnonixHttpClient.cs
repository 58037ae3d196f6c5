/*
 * Sends requests for the API services and reports each outcome as a status-tagged result. The
 * typed overloads add a bearer header or a JSON body and then pass the request to SendAsync<T>.
 * That method times the call and maps 200 to Success with the Newtonsoft-parsed body, 401 to
 * Unauthorized, and any other code or exception to Fail. The untyped SendAsync returns the raw
 * status and text. Logged bodies of token-bearing types are replaced by their length.
 */
using TorroRel.Models.Base;
using TorroRel.Models.Enums;
using log4net;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using TorroRel.Models;


namespace TorroRel.Services.Http {
    public sealed class SelnonixHttpClient : ISelnonixHttpClient {
        private readonly HttpClient _client;
        private readonly ILog _logger = LogManager.GetLogger("HttpClient");
        public SelnonixHttpClient(HttpClient client) {
            _client = client;
            // The timeout is set on the injected HttpClient, so it applies to every request sent
            // through it; 1000 seconds is about 16.7 minutes.
            _client.Timeout = TimeSpan.FromSeconds(1000);
            // ServicePointManager is process-wide, so this protocol choice affects every HTTP
            // connection in the process, not only this client's.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;          
        }

        public async Task<BaseApiDto<T>> SendPostAsJsonAsync<T>(string jsonPayload, string url, string token) {
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, url);

            AddAuthToken(httpRequestMessage, token);
            httpRequestMessage.Content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");

            return await SendAsync<T>(httpRequestMessage);
        }

        public async Task<BaseApiDto<T>> SendAsync<T>(HttpRequestMessage httpRequest, string token) {
            AddAuthToken(httpRequest, token);
            return await SendAsync<T>(httpRequest);
        }



        /// <summary>
        /// Failures while sending, reading or parsing come back in the dto with Status and Error
        /// set rather than as exceptions.
        /// </summary>
        public async Task<BaseApiDto<T>> SendAsync<T>(HttpRequestMessage httpRequest) {
            var httpTime = new Stopwatch();
            httpTime.Start();
            _logger.Info("REQUEST: " + httpRequest.RequestUri.OriginalString);

            BaseApiDto<T> dto = new BaseApiDto<T>();
            
            try {
                var response = await _client.SendAsync(httpRequest).ConfigureAwait(false);
                var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                httpTime.Stop();

                _logger.Info($"RESPONSE [{httpTime.Elapsed.TotalSeconds}sec]: {response.StatusCode}");

                if (response.StatusCode == HttpStatusCode.Unauthorized) {
                    dto.Status = Status.Unauthorized;
                    _logger.Info(is_sensitive_payload_type(typeof(T))
                        ? $"HTTP 401 body hidden (sensitive type {typeof(T).Name}, len={content?.Length ?? 0})"
                        : content);
                }

                else if (response.StatusCode == HttpStatusCode.OK) {

                    // A body of "null" or an empty body parses to null and is treated as failure
                    // instead of a Success with a null Value; malformed JSON throws and lands in
                    // the catch block.
                    var result = JsonConvert.DeserializeObject<T>(content);
                    if (result == null) {
                        dto.Status = Status.Fail;
                        dto.Error = "Empty or invalid JSON response body";
                        _logger.Error(is_sensitive_payload_type(typeof(T))
                            ? $"DeserializeObject<{typeof(T).Name}> returned null (тело скрыто: sensitive-тип, len={content?.Length ?? 0})"
                            : $"DeserializeObject<{typeof(T).Name}> returned null for content='{content}'");
                        return dto;
                    }

                    dto.Status = Status.Success;
                    dto.Value = result;
                } 
                else if (response.StatusCode == HttpStatusCode.InternalServerError 
                    && typeof(T).Name == typeof(DimensionQueryResponse).Name) {
                    // Only query responses get this special 500 message. The check compares type
                    // names, so a 500 for any other type falls through to the generic branch.
                    dto.Status = Status.Fail;
                    var body = string.IsNullOrEmpty(content) ? "(empty body)" : content;
                    dto.Error = "Сервер не поддерживает вашу конфигурацию. Server response: " + body;
                    _logger.Error("HTTP 500 for " + typeof(T).Name + ": " + body);
                }

                else {
                    dto.Status = Status.Fail;
                    // For token-bearing types the body is replaced by a length summary in both the
                    // log and Error. For example, a 400 with a 52-character body for TokenResponse
                    // yields "HTTP 400 body hidden (sensitive type TokenResponse, len=52)".
                    var safe_err = is_sensitive_payload_type(typeof(T))
                        ? $"HTTP {(int)response.StatusCode} body hidden (sensitive type {typeof(T).Name}, len={content?.Length ?? 0})"
                        : content;
                    dto.Error = safe_err;
                    _logger.Error(safe_err);
                }

                return dto;
            }
            catch (Exception ex){
                httpTime.Stop();
                dto.Status = Status.Fail;
                // Uses the inner exception's message when there is one, which for wrapped
                // HttpClient failures usually holds the concrete cause.
                dto.Error = "[Exception]:" + (ex.InnerException?.Message ?? ex.Message);
                _logger.Error($"RESPONSE [{httpTime.Elapsed.TotalSeconds}sec] exception: {dto.Error}", ex);
                return dto;
            }
        }

        /// <summary>
        /// Unlike the typed path, this overload does not parse the body and logs it unhidden. An
        /// exception is reported as InternalServerError with content prefixed by "[Exception]:", so
        /// by status alone callers cannot tell it from a real 500.
        /// </summary>
        public async Task<(HttpStatusCode StatusCode, string Content)> SendAsync(HttpRequestMessage httpRequest, string token) {
            AddAuthToken(httpRequest, token);
            _logger.Info("REQUEST: " + httpRequest.RequestUri.OriginalString);
          
            try {
                var response = await _client.SendAsync(httpRequest).ConfigureAwait(false);
                var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                _logger.Info($"RESPONSE: {response.StatusCode}");

                if (response.StatusCode == HttpStatusCode.Unauthorized) {
                    _logger.Info(content);
                }
                else if (response.StatusCode != HttpStatusCode.OK) {
                    _logger.Error(content);
                }

                return (response.StatusCode,content);
            }
            catch (Exception ex) {
                _logger.Error("RESPONSE: " + ex.Message);
                return (HttpStatusCode.InternalServerError, "[Exception]:" + ex.Message);
            }
        }

      
        private void AddAuthToken(HttpRequestMessage httpRequest, string token) {
            // Only the overloads that take a token call this. The request-only SendAsync<T> adds
            // no header, and the auth service's token requests go through that overload.
            httpRequest.Headers.Add("Authorization", "Bearer " + token);
        }

        private static bool is_sensitive_payload_type(Type type)
        {
            // A type counts as token-bearing if it is TokenResponse or its simple name contains
            // "Token" in any case. Generic lists report a name like "List`1", so a List of
            // TokenResponse would not match.
            return type == typeof(TokenResponse) || type.Name.IndexOf("Token", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
