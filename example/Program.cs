// The caller's part, as the add-in does it: set the services up, sign in, read the version,
// renew the tokens, list workspaces and datasets, read the first dataset's model and query
// its first table.
// Usage: Example DOMAIN USER PASSWORD
//        Example DOMAIN --sso
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TorroRel.Dax;
using TorroRel.Models;
using TorroRel.Models.Base;
using TorroRel.Models.Enums;
using TorroRel.Services.Interfaces;
using Unity;

namespace TorroRel.Example
{
    public static class Program
    {
        /// <summary>
        /// Number of rows the final query asks for, passed to TopnSkip.
        /// </summary>
        private const int Rows = 5;

        public static async Task<int> Main(string[] args)
        {
            // Exactly three arguments mean password sign-in, and exactly two with "--sso" second
            // mean browser sign-in; anything else prints the usage and exits with code 2, so
            // "Example d u" is refused.
            if (args.Length != 3 && !(args.Length == 2 && args[1] == "--sso"))
            {
                Console.WriteLine("Usage: Example DOMAIN USER PASSWORD | Example DOMAIN --sso");
                return 2;
            }
            var domain = args[0];
            var container = new UnityContainer();
            // The services are resolved only after Configure has filled the container.
            TorroRelModule.Configure(container);
            var auth = container.Resolve<ISelnonixAuthApiService>();
            var workspaces = container.Resolve<ISelnonixWorkspaceApiService>();

            // Two arguments can only be the --sso form here, so sign-in goes through get_sso_token
            // with no cancellation; otherwise args[1] and args[2] are the user and password.
            var signed = Check("Sign-in", args.Length == 2
                ? await auth.get_sso_token(domain, CancellationToken.None)
                : await auth.GetToken(args[1], args[2], domain));
            Console.WriteLine($"Signed in: {signed.TokenType} token, expires in {signed.ExpiresIn} s");
            // Every later call takes this one object, so changing its Token below switches all
            // following calls to the renewed access token.
            var prep = new PrepareRequestData { Domain = domain, Token = signed.AccessToken };

            var version = Check("Version", await auth.GetVersion(prep));
            Console.WriteLine($"Version: formula-engine {version.FormulaEngine?.Version} (build {version.FormulaEngine?.Build}), "
                + $"workspace-service {version.WorkspaceService?.Version} (build {version.WorkspaceService?.Build})");

            // Renews with the refresh token from sign-in; the new access token then replaces the
            // old one in prep.
            var fresh = Check("Token renewal", await auth.GetFreshToken(signed.RefreshToken, domain));
            prep.Token = fresh.AccessToken;
            Console.WriteLine($"Tokens renewed: refresh token expires in {fresh.RefreshExpiresIn} s");

            foreach (var workspace in Check("Workspaces", await workspaces.GetWorkspacesAsync(prep)))
            {
                Console.WriteLine($"Workspace: {workspace.Workspace.Name} ({workspace.Workspace.Id}), role {workspace.AssignedRole}");
            }

            var datasets = Check("Datasets", await workspaces.GetDatasetsAsync(prep));
            foreach (var dataset in datasets)
            {
                Console.WriteLine($"Dataset: {dataset.Name} ({dataset.Id}) in workspace {dataset.WorkspaceId}");
            }
            // With no datasets there is no model to read, so the run ends with 0 before
            // datasets[0] is touched.
            if (datasets.Count == 0)
            {
                return 0;
            }

            var first = datasets[0];
            var model = Check("Model", await workspaces.GetDatasetByIdAsync(first.WorkspaceId, first.Id, prep));
            foreach (var table in model.Tables)
            {
                Console.WriteLine($"Table {table.name}: columns {string.Join(", ", table.columns.Select(c => c.name))}; "
                    + $"measures {string.Join(", ", table.measures.Select(m => m.Name + " = " + m.Expression))}");
            }

            // For a first table named Sales this gives "EVALUATE TOPNSKIP(5,0,'Sales')", the first
            // five rows with none skipped.
            var dax = new DaxQueryTableBuilder(model.Tables[0].name).TopnSkip(Rows);
            Console.WriteLine("Query: " + dax);
            var result = Check("Query", await workspaces.ExecuteDaxAsync(first.WorkspaceId, first.Id, dax, prep));
            Console.WriteLine(string.Join(" | ", result.Cols.Headers.Select(h => h.Name)));
            foreach (var row in result.Cols.Values)
            {
                Console.WriteLine(string.Join(" | ", row));
            }
            return 0;
        }

        /// <summary>
        /// Any status other than Success prints the step, status and error and ends the process
        /// with exit code 1, so the caller only ever receives Value from a successful answer.
        /// </summary>
        private static T Check<T>(string step, BaseApiDto<T> answer)
        {
            if (answer.Status != Status.Success)
            {
                Console.WriteLine($"{step} failed: {answer.Status} {answer.Error}");
                Environment.Exit(1);
            }
            return answer.Value;
        }
    }
}
