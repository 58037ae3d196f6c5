/*
 * Holds the result of a model query as a list of data ranges, each with typed column headers and
 * rows of string values.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace TorroRel.Models
{
    public class DimensionQueryResponse
    {
        [JsonProperty("results")]
        public List<TableDataRange> Results { get; set; }

        /// <summary>
        /// Access is by position: Results[0] is Cols, [1] is Rows and [2] is Body. An index past
        /// the end yields null, so with two results Body is null.
        /// </summary>
        public TableDataRange Body => Results.Count <= 2 ? null : Results[2];
        public TableDataRange Cols => Results.Count <= 0 ? null : Results[0];
        public TableDataRange Rows => Results.Count <= 1 ? null : Results[1];

    }

    public class TableDataRange
    {
        [JsonProperty("cols")]
        public List<Header> Headers { get; set; }

        [JsonProperty("values")]
        public List<List<string>> Values { get; set; }
    }

    public class Header
    {
        [JsonProperty("field")]
        public string Name { get; set; }
        [JsonProperty("dataType")]
        public string DataType { get; set; }
    }
}
