/*
 * Wraps a MapEntity handle in an abstract record whose properties read and write the entity's
 * name, units, address, format and System flag. Each accessor passes the handle to an internal
 * static helper that casts its object argument and touches the entity directly. Parent maps the
 * entity's parent onto a collection wrapper according to the parent's runtime type. Create and
 * CreateWrapper pick a concrete subclass from the runtime type of a source object, and Create
 * attaches the owning document before returning the record.
 */
using Addressing;
using App.Dumps;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Maps.Derived;
using AxisDisplay;
using AxisViews;
using Axes;
using Blocks;
using DeviceMessages;
using DocumentItems;
using Documents;
using DocumentSaving;
using ElementSets;
using Elements2;
using GridBinding;
using Items;
using Model2;
using ParentRefs;
using MapViewModels;
using NodeTrees;
using Items3;
using MapTreeElementKinds;
using Wrappers2;
using MapTreeEntries;

namespace App.Graphing.Addressing
{
	public abstract partial class DataRecord : ChildView
	{
		/// <summary>
		/// Set only by the constructor; every accessor reads it through GetInnerHandle.
		/// </summary>
		private MapEntity innerHandle;

		/// <summary>
		/// Stays null until assigned; Create assigns it through SetDocument right after
		/// construction, and Parent hands it to TreeSynchronizer.
		/// </summary>
		private EntityCollection document;

		public abstract ItemValue Item
		{
			get;
			set;
		}

		public abstract PageNavigator GetNavigator();

		public abstract byte[] Save();

		public MapEntity GetInnerHandle()
		{
			return innerHandle;
		}

		private void SetInnerHandle(MapEntity entity)
		{
			innerHandle = entity;
		}

		public EntityCollection Document
		{
			get
			{
				return document;
			}
			set
			{
				document = value;
			}
		}

		protected DataRecord(MapEntity entity)
		{
			// Stores the handle but leaves Document unset; Create sets it afterwards.
			InitializeInstance(this);
			SetInnerHandle(entity);
		}

		public DataFormatAdapter GetFormatCode()
		{
			// Builds a new adapter on every call around the entity's native format value.
			return new DataFormatAdapter((SollaBex.Core.Metadata.DataFormat)GetFormatValue(GetInnerHandle()));
		}

		public void SetFormatCode(DataFormatAdapter format)
		{
			// Unwraps the adapter's Format and writes it back onto the entity.
			WriteFormat(GetInnerHandle(), ToNativeFormat(format));
		}

		public string Name
		{
			get
			{
				return (string)ReadName(GetInnerHandle());
			}
			set
			{
				WriteName(GetInnerHandle(), value);
			}
		}

		public string GetTitle()
		{
			// The title is stored as the entity's units string, which SetTitle also writes.
			return (string)ReadTitle(GetInnerHandle());
		}

		public void SetTitle(string title)
		{
			WriteTitle(GetInnerHandle(), title);
		}

		public int Address
		{
			get
			{
				return ReadAddress(GetInnerHandle());
			}
			set
			{
				WriteAddress(GetInnerHandle(), value);
			}
		}

		public NodeCollection Parent
		{
			get
			{
				// A BoundItem parent is skipped one level and its own parent is used. In both
				// branches an ArchiveEntry becomes a TreeSynchronizer bound to Document, and any
				// other node is cast to GuardedNodeList and wrapped in a NodeCollection.
				if (ReadParent(GetInnerHandle()) is BoundItem)
				{
					if (ReadParentNode(ReadParent(GetInnerHandle())) is ArchiveEntry)
					{
						return new TreeSynchronizer(ReadParentNode(ReadParent(GetInnerHandle())) as ArchiveEntry, Document);
					}
					return new NodeCollection((ContainerNode)(ReadParentNode(ReadParent(GetInnerHandle())) as GuardedNodeList));
				}
				if (ReadParent(GetInnerHandle()) is ArchiveEntry)
				{
					return new TreeSynchronizer(ReadParent(GetInnerHandle()) as ArchiveEntry, Document);
				}
				return new NodeCollection((ContainerNode)(ReadParent(GetInnerHandle()) as GuardedNodeList));
			}
			set
			{
			}
		}

		public bool System
		{
			get
			{
				// Reads the entity's System flag.
				return ReadEnabled(GetInnerHandle());
			}
			set
			{
				WriteEnabled(GetInnerHandle(), value);
			}
		}

		public ElementType Type
		{
			get
			{
				// The same value is returned for every instance.
				return ElementType.Value;
			}
		}

		public static DataRecord Create(object source, object document)
		{
			// MapEntityView becomes a DocumentWrapper, DerivedMapDataProvider a DocumentBinder,
			// and any other source a PageNavigator. Each branch attaches the document before
			// returning.
			if (source is MapEntityView)
			{
				DocumentWrapper wrapper = new DocumentWrapper(source as MapEntityView);
				SetDocument(wrapper, document);
				return wrapper;
			}
			if (source is DerivedMapDataProvider)
			{
				DocumentBinder binder = new DocumentBinder(source as DerivedMapDataProvider);
				SetDocument(binder, document);
				return binder;
			}
			PageNavigator navigator = new PageNavigator(source as BlockStartKey, (DumpBuffer)null);
			SetDocument(navigator, document);
			return navigator;
		}

		public static Axis CreateWrapper(object source)
		{
			// Checked before the type tests, so every source first goes through IsReady's cast to
			// AxisWrapper. When it reports a source dump, the result is a DeviceRecord. Otherwise
			// an AxisSeries becomes a RangeAdapter and anything else a ListAdapter.
			if (IsReady(source))
			{
				return new DeviceRecord(source as AxisValueView);
			}
			if (source is AxisSeries)
			{
				return new RangeAdapter(source as AxisSeries);
			}
			return new ListAdapter(source as AxisSelector);
		}

		internal static object GetFormatValue(object entity)
		{
			// Each helper casts its object argument, so an argument of another type throws
			// InvalidCastException.
			return ((MapEntity)entity).GetFormat();
		}

		internal static object ToNativeFormat(object format)
		{
			return ((DataFormatAdapter)format).Format;
		}

		internal static void WriteFormat(object entity, object format)
		{
			((MapEntity)entity).SetFormat((SollaBex.Core.Metadata.DataFormat)format);
		}

		internal static object ReadName(object entity)
		{
			return ((MapEntity)entity).Name;
		}

		internal static void WriteName(object entity, object name)
		{
			((MapEntity)entity).Name = (string)name;
		}

		internal static object ReadTitle(object entity)
		{
			return ((MapEntity)entity).GetUnits();
		}

		internal static void WriteTitle(object entity, object title)
		{
			((MapEntity)entity).SetUnits((string)title);
		}

		internal static int ReadAddress(object entity)
		{
			return ((MapEntity)entity).Address;
		}

		internal static void WriteAddress(object entity, int address)
		{
			((MapEntity)entity).Address = address;
		}

		internal static object ReadParent(object entity)
		{
			return ((MapEntity)entity).Parent;
		}

		internal static object ReadParentNode(object node)
		{
			// Used by Parent to step from a BoundItem to the node that holds it.
			return ((ContainerNode)node).Parent;
		}

		internal static bool ReadEnabled(object entity)
		{
			return ((MapEntity)entity).System;
		}

		internal static void WriteEnabled(object entity, bool enabled)
		{
			((MapEntity)entity).System = enabled;
		}

		internal static void SetDocument(object record, object document)
		{
			((DataRecord)record).Document = (EntityCollection)document;
		}

		internal static bool IsReady(object axis)
		{
			return ((AxisWrapper)axis).GetIsSourceDump();
		}
		internal static void InitializeInstance(object a) { }
	}
}
