/*
 * Builds tree nodes whose identity is the set of schema entries they combine. A node starts from
 * one entry. Derive returns a new node that adds one more entry and leaves the source node
 * unchanged. The new node gets fresh copies of the item list and both indexes, but these still
 * hold the same node references, and it keeps the same parent and origin. The Id is rebuilt from
 * all entry keys, so nodes holding the same entries in any order share an Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SchemaLookup;
namespace SchemaTree
{
    class SchemaNode
    {
        string id;
        public string Id { get { return id; } private set { id = value; } }
    
        ReadOnlyCollection<ISchemaEntry> entries;
        public ReadOnlyCollection<ISchemaEntry> GetEntries() => entries;
        void SetEntries(ReadOnlyCollection<ISchemaEntry> value) => entries = value;
        Dictionary<string, SchemaNode> childIndex;
        public Dictionary<string, SchemaNode> GetChildIndex() => childIndex;
        void SetChildIndex(Dictionary<string, SchemaNode> value) => childIndex = value;
        Dictionary<string, SchemaNode> aliasIndex;
        public Dictionary<string, SchemaNode> GetAliasIndex() => aliasIndex;
        void SetAliasIndex(Dictionary<string, SchemaNode> value) => aliasIndex = value;

        public List<SchemaNode> Items { get; private set; }
        SchemaNode parent;
        public SchemaNode GetParent() => parent;
        public void SetParent(SchemaNode a) => parent = a;
        SchemaNode origin;
        public SchemaNode GetOrigin() => origin;
        public void SetOrigin(SchemaNode a) => origin = a;
        public SchemaNode(ISchemaEntry a)
        {
            Items = new List<SchemaNode>();
            SetAliasIndex(new Dictionary<string, SchemaNode>());
            SetChildIndex(new Dictionary<string, SchemaNode>());
            SetEntries(new ReadOnlyCollection<ISchemaEntry>(new[] {a}));
            Id = ComputeId(GetEntries());
        }
        SchemaNode(SchemaNode a, ISchemaEntry b)
        {
            parent = a.GetParent();
            origin = a.GetOrigin();
            Items = new List<SchemaNode>(a.Items);
            SetChildIndex(new Dictionary<string, SchemaNode>(a.GetChildIndex()));
            SetAliasIndex(new Dictionary<string, SchemaNode>(a.GetAliasIndex()));
            // Union drops an entry that is already present, so deriving with an existing entry
            // leaves the entry set and Id unchanged.
            SetEntries(new ReadOnlyCollection<ISchemaEntry>(a.GetEntries().Union(new[] {b}).ToList()));
            Id = ComputeId(GetEntries());
        }
        public SchemaNode Derive(ISchemaEntry a) => new SchemaNode(this, a);
        public static string ComputeId(IEnumerable<ISchemaEntry> schemata)
        {
            var a = "_";
            // Keys are sorted ordinally and then joined with "_", so keys "b" and "a" give "a_b"
            // whatever order they arrive in.
            return string.Join(a, schemata.Select(s => (string)s.GetKey()).OrderBy(key => key, StringComparer.Ordinal).ToArray());
        }
    }
}
