/*
 * Carries the server base address and bearer token that the API calls take together.
 */
namespace TorroRel.Models {
    public struct PrepareRequestData {
        public string Domain { get; set; }
        public string Token { get; set; }
    }
}
