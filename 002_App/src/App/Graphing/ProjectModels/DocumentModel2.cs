/*
 * Builds a document model from a collection of entities by picking out the pieces it needs by
 * type. The first archive entry and the whole collection feed a tree synchronizer, and every item
 * node becomes one version wrapper. The first dump buffer and the first diff ROM become the source
 * and target of a single object link. A project view is added only when a project info entity is
 * present. The name-only constructor stores the name and leaves all of these unset.
 */
using System.Collections.Generic;
using System.Linq;


namespace App.Graphing.ProjectModels
{
	public partial class DocumentModel2
	{
		private object sourceName;

		private Contexts2.ObjectLink actions;

		private ParentRefs.TreeSynchronizer maps;

		private ProjectData.ProjectView projectView;

		private List<ProjectModels2.ProjectModelWrapper> versions;

		private bool isLoaded = false;

		private bool isReadOnly;

		private Documents.EntityCollection document;

		public Contexts2.ObjectLink GetActions()
		{
			return actions;
		}

		public void SetActions(Contexts2.ObjectLink value)
		{
			actions = value;
		}

		public ParentRefs.TreeSynchronizer Maps
		{
			get
			{
				return maps;
			}
			set
			{
				maps = value;
			}
		}

		public ProjectData.ProjectView GetProjectView()
		{
			return projectView;
		}

		public void SetProjectView(ProjectData.ProjectView value)
		{
			projectView = value;
		}

		public List<ProjectModels2.ProjectModelWrapper> Versions
		{
			get
			{
				return versions;
			}
			private set
			{
				versions = value;
			}
		}

		public bool GetIsLoaded()
		{
			return isLoaded;
		}

		public void SetIsLoaded(bool value)
		{
			isLoaded = value;
		}

		public bool GetIsReadOnly()
		{
			return isReadOnly;
		}

		public void SetIsReadOnly(bool value)
		{
			isReadOnly = value;
		}

		public DocumentModel2(string name)
		{
			// Both constructors run the diagnostics bootstrap first, so it has already happened
			// before any field is assigned.
			ResetState();
			RegisterInstance(this);
			sourceName = name;
		}

		public Documents.EntityCollection Document
		{
			get
			{
				return document;
			}
			private set
			{
				document = value;
			}
		}

		public DocumentModel2(Documents.EntityCollection entities)
		{
			ResetState();
			RegisterInstance(this);
			Document = entities;
			Blocks.ArchiveEntry archive = entities.OfType<Blocks.ArchiveEntry>().FirstOrDefault();
			// The synchronizer gets the first archive entry (null if there is none) together with
			// the full collection, not a filtered subset.
			Maps = new ParentRefs.TreeSynchronizer(archive, entities);
			System.Collections.Generic.IEnumerable<global::ItemNode> disasmFile = entities.OfType<global::ItemNode>();
			// Produces one wrapper per item node, in collection order, so Versions is empty rather
			// than null when no item nodes exist.
			Versions = disasmFile.Select<global::ItemNode, ProjectModels2.ProjectModelWrapper>(CreateVersion).ToList();
			App.Dumps.DumpBuffer dump = entities.OfType<App.Dumps.DumpBuffer>().FirstOrDefault();
			Contexts2.ObjectLink link = new Contexts2.ObjectLink();
			BindAction(link, new FileBuffers.BufferedFile((Buffers.Bytes.ByteBuffer)dump));
			// The link must be stored before the next line, because InvokeAction reads it back
			// through GetActions to set its target.
			SetActions(link);
			InvokeAction(GetActions(), new FileBuffers.BufferedFile((Buffers.Bytes.ByteBuffer)entities.OfType<DumpDiffBytes.DiffRom>().FirstOrDefault()));
			Entities.Entity<SollaBex.Core.ProjectInfo> projectEntity = entities.OfType<Entities.Entity<SollaBex.Core.ProjectInfo>>().FirstOrDefault();
			// Without a project info entity the constructor stops here and the project view stays
			// null.
			if (projectEntity == null)
			{
				return;
			}
			SetProjectView(new ProjectData.ProjectView(projectEntity.GetEntity()));
		}

		/// <summary>
		/// The parameter is typed object so the method fits the Select call above, and it is cast
		/// back to an item node.
		/// </summary>
		private static ProjectModels2.ProjectModelWrapper CreateVersion(object node)
		{
			return new ProjectModels2.ProjectModelWrapper((global::ItemNode)node);
		}

		internal static bool IsAvailable() { return true; }

		internal static bool IsUnavailable() { return false; }

		internal static void ResetState()
		{
		    Diagnostics2.Bootstrapper.Initialize();
		}

		/// <summary>
		/// Sets the link's source; both arguments are cast, so they must really be an object link
		/// and a buffered file.
		/// </summary>
		internal static void BindAction(object link, object file) => ((Contexts2.ObjectLink)link).SetSource((FileBuffers.BufferedFile)file);

		/// <summary>
		/// The same as BindAction, but it sets the link's target instead of the source.
		/// </summary>
		internal static void InvokeAction(object link, object file) => ((Contexts2.ObjectLink)link).SetTarget((FileBuffers.BufferedFile)file);
		internal static void RegisterInstance(object a) { }
	}
}
