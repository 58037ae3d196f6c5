// Stand-in for the Selnonix analytics server, which can't be had here. It serves the paths that
// the TorroRel services build from their domain, issues and checks its own random tokens and
// answers from its data file (data.json). It is not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace SelnonixServer
{
    public sealed class SelnonixStubServer
    {
        private const string Realm = "/keycloak/realms/Selnonix/protocol/openid-connect";
        private const string ClientId = "excel";
        /// <summary>
        /// These lifetimes are only reported in the token answer: this stub never drops a token
        /// when they run out, unlike a Keycloak realm, whose tokens expire after their lifespan.
        /// </summary>
        private const int AccessLifetime = 300;
        private const int RefreshLifetime = 1800;
        private const string TopnSkip = @"TOPNSKIP\s*\(\s*(?<n>\d+)\s*,\s*(?<skip>\d+)\s*,\s*'(?<table>(?:[^']|'')+)'\s*\)";
        private static readonly Regex DaxQuery = new Regex(
            @"^\s*(?:DEFINE\s+VAR\s+(?<var>\w+)\s*=\s*" + TopnSkip + @"\s*EVALUATE\s+\k<var>|EVALUATE\s+" + TopnSkip + @")\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex ModelPath = new Regex("^/formula-engine/api/v1/workspaces/([^/]+)/datasets/([^/]+)/model(/query)?$");

        private readonly JsonObject _data;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, JsonObject> _accessTokens = new Dictionary<string, JsonObject>();
        private readonly Dictionary<string, JsonObject> _refreshTokens = new Dictionary<string, JsonObject>();
        private readonly Dictionary<string, (JsonObject User, string RedirectUri)> _codes = new Dictionary<string, (JsonObject, string)>();

        public SelnonixStubServer(string dataPath)
        {
            _data = JsonNode.Parse(File.ReadAllText(dataPath)).AsObject();
        }

        public void Start(int port)
        {
            _listener.Prefixes.Add($"http://localhost:{port}/");
            _listener.Start();
            Task.Run(Serve);
        }

        public void Stop() => _listener.Close();

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                (int Status, string Body, string Location) answer;
                try
                {
                    answer = Handle(context.Request);
                }
                catch (Exception ex)
                {
                    answer = (500, Error(ex.Message.Split('\n')[0]), null);
                }
                var (status, body, location) = answer;
                var response = context.Response;
                response.StatusCode = status;
                if (location != null)
                {
                    response.RedirectLocation = location;
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                response.ContentType = "application/json; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
        }

        private (int Status, string Body, string Location) Handle(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            if (path == Realm + "/token" && request.HttpMethod == "POST")
            {
                var (status, answer) = Token(HttpUtility.ParseQueryString(body));
                return (status, answer, null);
            }
            if (path == Realm + "/auth" && request.HttpMethod == "GET")
            {
                return Authorize(request.QueryString);
            }

            var header = request.Headers["Authorization"] ?? "";
            var token = header.StartsWith("Bearer ") ? header.Substring("Bearer ".Length) : "";
            if (!_accessTokens.TryGetValue(token, out var user))
            {
                return (401, Error("not authorized"), null);
            }
            var roles = user["roles"].AsObject();

            if (path == "/version" && request.HttpMethod == "GET")
            {
                return (200, _data["versions"].ToJsonString(), null);
            }
            if (path == "/workspace-service/api/v1/evaluate-workspaces-with-role" && request.HttpMethod == "POST")
            {
                var list = new JsonArray();
                foreach (var workspace in _data["workspaces"].AsArray().Where(w => roles.ContainsKey((string)w["id"])))
                {
                    list.Add(new JsonObject { ["workspace"] = workspace.DeepClone(), ["assignedRole"] = roles[(string)workspace["id"]].DeepClone() });
                }
                return (200, list.ToJsonString(), null);
            }
            if (path == "/formula-engine/api/v1/shared-datasets" && request.HttpMethod == "GET")
            {
                var list = new JsonArray(_data["datasets"].AsArray()
                    .Where(d => roles.ContainsKey((string)d["workspaceId"])).Select(d => d.DeepClone()).ToArray());
                return (200, list.ToJsonString(), null);
            }

            var match = ModelPath.Match(path);
            if (!match.Success)
            {
                return (404, Error("no such path"), null);
            }
            var workspaceId = Uri.UnescapeDataString(match.Groups[1].Value);
            var datasetId = Uri.UnescapeDataString(match.Groups[2].Value);
            var known = roles.ContainsKey(workspaceId) && _data["datasets"].AsArray()
                .Any(d => (string)d["id"] == datasetId && (string)d["workspaceId"] == workspaceId);
            if (!known || _data["models"][datasetId] is not JsonObject model)
            {
                return (404, Error($"no model for dataset {datasetId} in workspace {workspaceId}"), null);
            }
            if (!match.Groups[3].Success && request.HttpMethod == "GET")
            {
                return (200, Describe(model).ToJsonString(), null);
            }
            if (match.Groups[3].Success && request.HttpMethod == "POST")
            {
                return Evaluate(model, (string)JsonNode.Parse(body)?["query"] ?? "");
            }
            return (404, Error("no such path"), null);
        }

        private (int, string) Token(System.Collections.Specialized.NameValueCollection form)
        {
            JsonObject user;
            switch (form["grant_type"])
            {
                case "password":
                    user = _data["users"].AsArray().OfType<JsonObject>()
                        .FirstOrDefault(u => (string)u["userName"] == form["username"] && (string)u["password"] == form["password"]);
                    if (user == null || form["client_id"] != ClientId)
                    {
                        return (401, Error("invalid user credentials"));
                    }
                    break;
                case "refresh_token":
                    // The refresh and code grants here ignore client_id, unlike Keycloak, which
                    // refuses a refresh token or code that was issued to another client.
                    if (form["refresh_token"] == null || !_refreshTokens.Remove(form["refresh_token"], out user))
                    {
                        return (400, Error("invalid refresh token"));
                    }
                    break;
                case "authorization_code":
                    if (form["code"] == null || !_codes.Remove(form["code"], out var grant) || grant.RedirectUri != form["redirect_uri"])
                    {
                        return (400, Error("invalid code"));
                    }
                    user = grant.User;
                    break;
                default:
                    return (400, Error("unsupported grant type"));
            }

            var access = NewSecret();
            var refresh = NewSecret();
            _accessTokens[access] = user;
            _refreshTokens[refresh] = user;
            var answer = new JsonObject
            {
                ["access_token"] = access,
                ["refresh_token"] = refresh,
                ["expires_in"] = AccessLifetime,
                ["refresh_expires_in"] = RefreshLifetime,
                ["token_type"] = "Bearer"
            };
            return (200, answer.ToJsonString());
        }

        /// <summary>
        /// The sign-in page: the data file's first user counts as signed in already.
        /// </summary>
        private (int, string, string) Authorize(System.Collections.Specialized.NameValueCollection query)
        {
            var redirectUri = query["redirect_uri"];
            if (string.IsNullOrEmpty(redirectUri) || query["response_type"] != "code" || query["client_id"] != ClientId)
            {
                return (400, Error("invalid authorization request"), null);
            }
            var code = NewSecret();
            _codes[code] = (_data["users"][0].AsObject(), redirectUri);
            var location = redirectUri + "?code=" + Uri.EscapeDataString(code) + "&state=" + Uri.EscapeDataString(query["state"] ?? "");
            return (302, "{}", location);
        }

        /// <summary>
        /// The model without its rows, with the ids that tie its parts together.
        /// </summary>
        private static JsonObject Describe(JsonObject model)
        {
            var answer = model.DeepClone().AsObject();
            var modelId = (string)model["id"];
            foreach (var table in answer["tables"].AsArray().OfType<JsonObject>())
            {
                table.Remove("rows");
                table["modelId"] = modelId;
                foreach (var part in table["columns"].AsArray().Concat(table["measures"].AsArray()).OfType<JsonObject>())
                {
                    part["tableId"] = (string)table["id"];
                }
            }
            foreach (var part in answer["relationships"].AsArray().Concat(answer["roles"].AsArray()).OfType<JsonObject>())
            {
                part["modelId"] = modelId;
            }
            return answer;
        }

        private static (int, string, string) Evaluate(JsonObject model, string query)
        {
            var match = DaxQuery.Match(query);
            if (!match.Success)
            {
                return (500, Error("cannot evaluate the query: only TOPNSKIP over a table is supported"), null);
            }
            var tableName = match.Groups["table"].Value.Replace("''", "'");
            var table = model["tables"].AsArray().OfType<JsonObject>()
                .FirstOrDefault(t => string.Equals((string)t["name"], tableName, StringComparison.OrdinalIgnoreCase));
            if (table == null)
            {
                return (500, Error($"table '{tableName}' not found"), null);
            }

            var cols = new JsonArray(table["columns"].AsArray()
                .Select(c => (JsonNode)new JsonObject { ["field"] = $"{table["name"]}[{c["name"]}]", ["dataType"] = (string)c["dataType"] })
                .ToArray());
            var rows = table["rows"].AsArray()
                .Skip(int.Parse(match.Groups["skip"].Value)).Take(int.Parse(match.Groups["n"].Value))
                .Select(r => r.DeepClone()).ToArray();
            var result = new JsonObject { ["cols"] = cols, ["values"] = new JsonArray(rows) };
            return (200, new JsonObject { ["results"] = new JsonArray(result) }.ToJsonString(), null);
        }

        private static string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

        /// <summary>
        /// Error bodies here hold only one error text, unlike Keycloak, which answers OAuth errors
        /// with an error code and an error_description.
        /// </summary>
        private static string Error(string message) => new JsonObject { ["error"] = message }.ToJsonString();
    }
}
