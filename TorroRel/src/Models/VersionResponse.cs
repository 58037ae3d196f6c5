/*
 * Maps a JSON version report keyed by service name to one VersionInfo per service; the hyphenated
 * names need JsonProperty because they are not valid C# identifiers.
 */
using Newtonsoft.Json;

namespace TorroRel.Models
{
    public class VersionResponse
    {
        /// <summary>
        /// A service missing from the JSON leaves its property null.
        /// </summary>
        [JsonProperty("selnonix-designer")]
        public VersionInfo SelnonixDesigner { get; set; }

        [JsonProperty("formula-engine")]
        public VersionInfo FormulaEngine { get; set; }

        [JsonProperty("dashboard-service")]
        public VersionInfo DashboardService { get; set; }

        [JsonProperty("data-management-service")]
        public VersionInfo DataManagementService { get; set; }

        [JsonProperty("workspace-service")]
        public VersionInfo WorkspaceService { get; set; }

        [JsonProperty("dashboard-viewer")]
        public VersionInfo DashboardViewer { get; set; }
    }

    public class VersionInfo
    {
        /// <summary>
        /// The JSON fields are upper case with underscores, and all five are kept as strings, so
        /// BUILD_DATE is not parsed as a date.
        /// </summary>
        [JsonProperty("BRANCH_COMMIT")]
        public string BranchCommit { get; set; }

        [JsonProperty("VERSION")]
        public string Version { get; set; }

        [JsonProperty("BUILD")]
        public string Build { get; set; }

        [JsonProperty("MASTER_COMMIT")]
        public string MasterCommit { get; set; }

        [JsonProperty("BUILD_DATE")]
        public string BuildDate { get; set; }
    }
}
