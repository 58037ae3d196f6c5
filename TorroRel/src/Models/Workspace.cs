/*
 * Maps the JSON keys id and name onto two string properties.
 */
using Newtonsoft.Json;

namespace TorroRel.Models
{
    public class Workspace
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
