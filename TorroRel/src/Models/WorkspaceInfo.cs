/*
 * Pairs a workspace read from JSON with the role assigned for it.
 */
using Newtonsoft.Json;

namespace TorroRel.Models
{
    public class WorkspaceInfo
    {
        [JsonProperty("workspace")]
        public Workspace Workspace { get; set; }

        [JsonProperty("assignedRole")]
        public string AssignedRole { get; set; }
    }
}
