/*
 * Presents an archive entry's tree of folders (GuardedNodeList containers) together with the
 * document's entity collection. Folders are handed out as NodeCollection wrappers bound to the
 * same document. Items change folders by being detached from their parent and added to the target.
 * GetSnapshot joins every folder's payload into one array, and RestoreSnapshot reads those
 * payloads back in order, adding each one as a folder.
 */
using System.Collections.Generic;
using System.Linq;

using SollaBex.Core.Metadata;
using Addressing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.ProjectModels;
using Blocks;
using Documents;
using DocumentModel;
using ElementSets;
using Items;
using Model2;
using NodeTrees;
using MapTreeEntries;

namespace ParentRefs {
	public class TreeSynchronizer:NodeCollection {
		readonly DocumentModel2 meta;
		readonly ArchiveEntry maps;
		readonly EntityCollection tracks;

		/// <summary>
		/// This constructor leaves meta unassigned, so Project returns null for instances built
		/// this way.
		/// </summary>
		public TreeSynchronizer(ArchiveEntry maps,EntityCollection tracks):base(maps) {
			this.maps=maps;
			this.tracks=tracks;
			Document=tracks;
		}

		/// <summary>
		/// The map tree of a project document (its archive) over the document's entities.
		/// </summary>
		public TreeSynchronizer(DocumentModel2 project):this(project.Document.OfType<ArchiveEntry>().FirstOrDefault(),project.Document) {
			meta=project;
		}

		public DocumentModel2 Project {
			get { return meta; }
		}

		public int ItemCount() {
			return maps.GetGuardedListCount();
		}

		public void RemoveAllChildren() {
			// ToList copies the children first, so removing them does not alter the sequence being
			// enumerated.
			maps.ToList<ItemValue>().ForEach(e=>maps.Remove(e));
		}

		public void AddNode(NodeCollection a) {
			a.Document=Document;
			maps.Add(a.GetNodeList());
		}

		public void NotifyRenamed(string a,string b) {
		}

		public void RemoveByName(string id) {
			var e=maps.OfType<GuardedNodeList>().FirstOrDefault(f=>f.Name==id);

			if(e==null)
				return;

			maps.Remove(e);
		}

		public void Link(PageNavigator a,NodeCollection b) {
			maps.MoveEntity(a.Context,b.GetNodeList());
		}

		public bool TryLink(PageNavigator a,DocumentNode b) {
			maps.MoveEntity(a.Context,b.GetItem());
			return true;
		}

		public NodeCollection[] GetNonSystemNodes() {
			return maps.OfType<GuardedNodeList>().Where(el=>!((MapTreeNode)el.Node).System).Select(el=>new NodeCollection((ContainerNode)el) {
				Document=Document
			}).ToArray();
		}

		public DocumentNode[] GetViewItems() {
			return maps.EnumerateDescendants().Select(el=>new DocumentNode(el) {
				Document=Document
			}).ToArray();
		}

		public IEnumerable<ChildView> QueryChildItems(bool addSystem=true) {
			// Folders are excluded. Nodes flagged System are kept only when addSystem is true.
			return maps.Where<ItemValue>(el=>!(el is GuardedNodeList)&&(!((MapTreeNode)el.Node).System||addSystem)).Select(el=>CreateEntry(el));
		}

		public bool TryAttach(DocumentNode a,NodeCollection b) {
			var parent=(ContainerNode)a.GetItem().Parent;

			// An item already in the target folder is left in place and still reports success.
			if((object)parent==b.GetNodeList())
				return true;

			parent.Remove(a.GetItem());
			b.GetNodeList().Add(a.GetItem());
			return true;
		}

		public NodeCollection FindOrCreateNode(string name) {
			var e=maps.OfType<GuardedNodeList>().FirstOrDefault(f=>f.Name==name);

			// Returns null when no folder has that name; nothing is created.
			if(e==null)
				return null;

			var c=new NodeCollection((ContainerNode)e);

			c.Document=tracks;
			return c;
		}

		public NodeCollection GetNodeAt(int idx) {
			// The index counts folders only, and ElementAt throws when it is out of range.
			NodeCollection e = new NodeCollection((ContainerNode)maps.OfType<GuardedNodeList>().ElementAt(idx)) {
				Document=tracks
			};

			return e;
		}

		/// <summary>
		/// The map-list file's bytes: every folder of the tree with its maps
		/// (NodeCollection.GetPayload), one after another.
		/// </summary>
		public byte[] GetSnapshot() {
			return maps.OfType<GuardedNodeList>().SelectMany(list=>new NodeCollection((ContainerNode)list) {
				Document=Document
			}.GetPayload()).ToArray();
		}

		/// <summary>
		/// Adds the folders of a map-list file to the tree, their maps to the document.
		/// </summary>
		public void RestoreSnapshot(byte[] d) {
			int offset=0;

			// FindCollection reports the bytes it consumed, for example payloads of 40 and 60
			// bytes move offset 0→40→100 and stop at d.Length; an empty array adds nothing.
			while(offset<d.Length) {
				int length;
				AddNode(NodeCollection.FindCollection(d,offset,out length,Document));
				offset+=length;
			}
		}

		public List<PageNavigator> GetSourceFiles() {
			return tracks.OfType<MapEntity>().Select(el=>(PageNavigator)DataRecord.Create(el,Document).GetNavigator()).ToList();
		}
	}
}
