/*
 * Provides one shared type registry for building page caches. The static constructor runs once and
 * registers six types. The two dump types get a binary serializer stored in their slot, while the
 * four metadata types only get a type record stored. Create passes this same registry to each
 * PageCache it returns, along with initial blob data when some is given.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Caching;
using GitBlobs;
using SollaBex.Core.Metadata;
using SollaBex.Core.Serializers;
using Registry;
using Serialization;

namespace SollaBex.Core
{
	/// <summary>
	/// Fabryka, podstawowy interfejs do pracy z GIT
	/// </summary>
	public sealed class WorkingCopyFactory
	{
		#region Fields

		/// <summary>
		/// Filled once in the static constructor and then only read by Create.
		/// </summary>
		private static readonly TypeRegistry Config;

		#endregion

		#region Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		static WorkingCopyFactory()
		{
			Config = new TypeRegistry();
			// Each registration result travels as object and is cast back inside its helper, so a
			// helper given the wrong kind of registration throws InvalidCastException.
			SerializeWith(Config.RegisterType<DumpData>(), new BinaryDumpElementSerializer());
			FlushMapData(Config.RegisterType<MapData>());
			FlushMapTreeNode(Config.RegisterType<MapTreeNode>());
			SerializeWith(Config.RegisterType<DumpDiffData>(), new BinaryDumpDiffSerializer());
			FlushProjectModData(Config.RegisterType<ProjectModData>());
			FlushProjectInfo(Config.RegisterType<ProjectInfo>());
		}

		#endregion

		#region Public

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PageCache Create(IDictionary<string, BlobData> data = null)
		{
			// A null dictionary selects the constructor without initial data, so callers can
			// simply omit the argument.
			return data != null ? new PageCache(Config, data) : new PageCache(Config);
		}

		#endregion

		#region Private

		/// <summary>
		/// The slot is cast to RegistrationSlot and the serializer to DumpSerializer before
		/// storing, so a mismatched argument fails at the cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SerializeWith(object slot, object serializer)
		{
			((TypeRegistry.RegistrationSlot)slot).Store((DumpSerializer)serializer);
		}

		/// <summary>
		/// The four Flush helpers differ only in the registration type they cast to before storing
		/// its type record.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushMapData(object registration)
		{
			((TypeRegistry.TypedRegistration<MapData>)registration).StoreTypeRecord();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushMapTreeNode(object registration)
		{
			((TypeRegistry.TypedRegistration<MapTreeNode>)registration).StoreTypeRecord();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushProjectModData(object registration)
		{
			((TypeRegistry.TypedRegistration<ProjectModData>)registration).StoreTypeRecord();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushProjectInfo(object registration)
		{
			((TypeRegistry.TypedRegistration<ProjectInfo>)registration).StoreTypeRecord();
		}

		#endregion
    }
}
