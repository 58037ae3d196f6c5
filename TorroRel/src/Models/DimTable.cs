/*
 * Plain property bags for the parts of a dataset model: tables with their columns and measures,
 * roles with their per-table permissions, and relationships between tables. The property names
 * follow the JSON's own lowercase style without attributes, and Newtonsoft also matches names
 * case-insensitively, so they bind directly when DataSetInfo is deserialized.
 */
using System;
using System.Collections.Generic;

namespace TorroRel.Models
{
    /// <summary>
    /// One table of the model; columns and measures are nested lists, and a key missing from the
    /// JSON leaves its list null rather than empty.
    /// </summary>
    public class Table
    {
        public string id { get; set; }
        public string modelId { get; set; }
        public string name { get; set; }
        public DateTime modifiedTime { get; set; }
        public bool isHidden { get; set; }
        public List<Column> columns { get; set; }
        public List<Measure> measures { get; set; }
        public List<object> extendedProperties { get; set; }
        public bool isBlockedForUpdate { get; set; }
        public string source { get; set; }
        public string state { get; set; }
    }

    public class TablePermission
    {
        public string id { get; set; }
        public string roleId { get; set; }
        public string tableId { get; set; }
        public string filterExpression { get; set; }
        public DateTime modifiedTime { get; set; }
        public string state { get; set; }
        public string metadataPermission { get; set; }
    }

    /// <summary>
    /// A role groups its TablePermission entries, each pointing at a table through tableId and
    /// carrying its filter expression as plain text.
    /// </summary>
    public class Role
    {
        public string id { get; set; }
        public string modelId { get; set; }
        public string name { get; set; }
        public List<TablePermission> tablePermissions { get; set; }
        public DateTime modifiedTime { get; set; }
    }

    public class Column
    {
        public string id { get; set; }
        public string tableId { get; set; }
        public string name { get; set; }
        public DateTime modifiedTime { get; set; }
        public string dataType { get; set; }
        public bool isUnique { get; set; }
        public bool isKey { get; set; }
        public bool isNullable { get; set; }
        public bool isHidden { get; set; }
        public string alignment { get; set; }
        public string summarizeBy { get; set; }
        public List<object> extendedProperties { get; set; }
        public string formatString { get; set; }
    }
    /// <summary>
    /// A relationship names both ends by id strings, fromTableId/fromColumnId and
    /// toTableId/toColumnId, and keeps cardinality and filtering behaviour as the raw strings the
    /// server sends.
    /// </summary>
    public class Relationship {
        public string id { get; set; }
        public string modelId { get; set; }
        public string name { get; set; }
        public DateTime modifiedTime { get; set; }
        public bool isActive { get; set; }
        public string crossFilteringBehavior { get; set; }
        public string joinOnDateBehavior { get; set; }
        public string fromTableId { get; set; }
        public string fromColumnId { get; set; }
        public string fromCardinality { get; set; }
        public string toTableId { get; set; }
        public string toColumnId { get; set; }
        public string toCardinality { get; set; }
        public string securityFilteringBehavior { get; set; }
        public bool isBlockedForUpdate { get; set; }
        public List<object> extendedProperties { get; set; }
    }
}
