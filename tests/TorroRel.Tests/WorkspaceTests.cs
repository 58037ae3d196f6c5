/*
 * Reads workspaces, datasets, a model and DAX query results for the fixture user, and checks how
 * the workspace service reports a bad token and a query the server cannot evaluate. Tests that
 * need access sign in anew through SignIn. The expected names, ids and rows come from data.json,
 * and the server only returns workspaces and datasets whose workspace appears in the user's roles.
 * The last test posts through the HTTP client directly, building the URL and body itself.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorroRel.Configuration;
using TorroRel.Dax;
using TorroRel.Models;
using TorroRel.Models.Enums;
using Xunit;

namespace TorroRel.Tests
{
    public class WorkspaceTests : IClassFixture<StubServerFixture>
    {
        private readonly StubServerFixture _server;

        public WorkspaceTests(StubServerFixture server) => _server = server;

        /// <summary>
        /// Signs in with the fixture's password and returns the domain with the new access token,
        /// ready for any service call.
        /// </summary>
        private async Task<PrepareRequestData> SignIn()
        {
            var signed = await _server.Auth.GetToken(StubServerFixture.User, StubServerFixture.Password, _server.Domain);
            return new PrepareRequestData { Domain = _server.Domain, Token = signed.Value.AccessToken };
        }

        [Fact]
        public async Task Workspaces_datasets_and_the_model_are_read_for_the_user()
        {
            var prep = await SignIn();

            var workspaces = await _server.Workspaces.GetWorkspacesAsync(prep);
            Assert.Equal(Status.Success, workspaces.Status);
            // Order follows the workspaces in data.json that the user has a role in, and each role
            // comes from the user's own roles map.
            Assert.Equal(new[] { "Sales:Admin", "Human resources:Viewer" },
                workspaces.Value.Select(w => w.Workspace.Name + ":" + w.AssignedRole));

            var datasets = await _server.Workspaces.GetDatasetsAsync(prep);
            Assert.Equal(Status.Success, datasets.Status);
            // Each dataset is checked as workspaceId/id, in data file order, limited to workspaces
            // the user has a role in.
            Assert.Equal(new[] { "ws-sales/ds-sales", "ws-hr/ds-staff" }, datasets.Value.Select(d => d.WorkspaceId + "/" + d.Id));

            var model = await _server.Workspaces.GetDatasetByIdAsync("ws-sales", "ds-sales", prep);
            Assert.Equal(Status.Success, model.Status);
            var sales = model.Value.Tables.Single(t => t.name == "Sales");
            Assert.Equal(new[] { "Date", "ProductId", "Amount" }, sales.columns.Select(c => c.name));
            Assert.Equal(new[] { "Total Amount", "Sales Count" }, sales.measures.Select(m => m.Name));
            Assert.Equal("Totals", sales.measures[0].DisplayFolder);
            // The model has exactly one relationship and one role, or Single throws.
            Assert.Equal("t-product", model.Value.Relationships.Single().toTableId);
            Assert.Equal("Tea buyers", model.Value.Roles.Single().name);
        }

        [Fact]
        public async Task A_bad_token_is_unauthorized()
        {
            // A token the server never issued gets 401 on every protected path, which both calls
            // report as Unauthorized.
            var prep = new PrepareRequestData { Domain = _server.Domain, Token = "never-issued" };

            Assert.Equal(Status.Unauthorized, (await _server.Workspaces.GetWorkspacesAsync(prep)).Status);
            var query = new DaxQueryTableBuilder("Sales").TopnSkip(1);
            Assert.Equal(Status.Unauthorized, (await _server.Workspaces.ExecuteDaxAsStringAsync("ws-sales", "ds-sales", query, prep)).Status);
        }

        [Fact]
        public async Task ExecuteDaxAsync_gives_the_first_rows_with_their_headers()
        {
            var prep = await SignIn();

            // TopnSkip(2) gives "EVALUATE TOPNSKIP(2,0,'Sales')", so the server skips no rows and
            // returns the first two.
            var result = await _server.Workspaces.ExecuteDaxAsync("ws-sales", "ds-sales", new DaxQueryTableBuilder("Sales").TopnSkip(2), prep);

            Assert.Equal(Status.Success, result.Status);
            // Headers are Table[Column] names that the server builds from the table name and each
            // column name.
            Assert.Equal(new[] { "Sales[Date]", "Sales[ProductId]", "Sales[Amount]" }, result.Value.Cols.Headers.Select(h => h.Name));
            Assert.Equal(new[] { "2026-11-01|1|12.5", "2026-11-01|2|30" }, result.Value.Cols.Values.Select(r => string.Join("|", r)));
        }

        [Fact]
        public async Task ExecuteDaxAsStringAsync_gives_the_raw_answer()
        {
            var prep = await SignIn();
            // Builds "DEFINE VAR v = TOPNSKIP(3,4,'Sales') EVALUATE v", which skips four rows and
            // takes up to three; fewer come back when the table ends first, and here two are
            // expected.
            var dax = new DaxBuilder().Var("v", b => b.Write("TOPNSKIP(3,4,'Sales') ")).Evaluate("v").Build();

            var result = await _server.Workspaces.ExecuteDaxAsStringAsync("ws-sales", "ds-sales", dax, prep);

            Assert.Equal(Status.Success, result.Status);
            // The raw call returns the body unparsed, so the test reads results[0].values itself
            // and takes the first cell of each row.
            var values = (JArray)JObject.Parse(result.Value)["results"][0]["values"];
            Assert.Equal(new[] { "2026-11-04", "2026-11-05" }, values.Select(v => (string)v[0]));
        }

        [Fact]
        public async Task A_query_the_server_cannot_evaluate_fails()
        {
            var prep = await SignIn();

            // "EVALUATE Sales" is not a TOPNSKIP query, so the server answers 500 and the parsed
            // call reports Fail with a fixed message prefix followed by the server response.
            var parsed = await _server.Workspaces.ExecuteDaxAsync("ws-sales", "ds-sales", "EVALUATE Sales", prep);
            Assert.Equal(Status.Fail, parsed.Status);
            Assert.StartsWith("Сервер не поддерживает вашу конфигурацию. Server response: ", parsed.Error);

            // The raw call still reports Fail but keeps the server's body in Value, where the
            // error text can be read.
            var raw = await _server.Workspaces.ExecuteDaxAsStringAsync("ws-sales", "ds-sales", "EVALUATE Sales", prep);
            Assert.Equal(Status.Fail, raw.Status);
            Assert.Contains("cannot evaluate", raw.Value);
        }

        [Fact]
        public async Task SendPostAsJsonAsync_posts_a_query_body()
        {
            var prep = await SignIn();
            // The URL comes from the ApiMap format string filled with domain, workspace id and
            // dataset id, the same values the workspace service is given.
            var url = string.Format(SelnonixConfiguration.ApiMap.DaxQueryToModel, prep.Domain, "ws-sales", "ds-sales");
            var body = JsonConvert.SerializeObject(new { query = "EVALUATE TOPNSKIP(1,0,'Product')", resultsFormat = SelnonixConfiguration.DaxQueries.Format });

            var result = await _server.Http.SendPostAsJsonAsync<DimensionQueryResponse>(body, url, prep.Token);

            Assert.Equal(Status.Success, result.Status);
            // TOPNSKIP(1,0,'Product') returns exactly one row, whose cells joined give "1|Tea".
            Assert.Equal("1|Tea", string.Join("|", result.Value.Cols.Values.Single()));
        }
    }
}
