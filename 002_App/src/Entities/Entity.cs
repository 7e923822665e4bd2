using System;
using Common;
using Documents;
using Content;
using Identity3;

namespace Entities
{
	/// <summary>
	/// Reperesnetuje bazową klasę dla wszelkiego typu obiektów
	/// biznesowych do zapisu z wykorzystaniem UOW i controllerów.
	/// </summary>
	public class Entity<T> : ContentNode where T : GuidIdentified<T>
	{
		private Guid _entityGuid;
		private T _data;
		protected EntityCollection Document { get; private set; }

		public Guid EntityGuid
		{
			get { return _entityGuid; }
			set { _entityGuid = value; }
		}

		public T GetEntity()
		{
			return _data;
		}

		private void SetEntity(T value)
		{
			_data = value;
		}

		protected Entity()
		{
			
		}

		/// <summary>
		/// Tworzy instancje nowego obiektu typu Entity.
		/// </summary>
		public Entity(T entity, EntityCollection doc)
		{
			// Both arguments are required here. The protected parameterless constructor leaves the
			// data and Document unset.
			if (entity == null) throw new ArgumentNullException("entity");
			if (doc == null) throw new ArgumentNullException("doc");
			SetEntity(entity);
			this.Document = doc;
		}

		public DataBlock Data
		{
			// The stored object is cast to DataBlock, so this throws InvalidCastException when T
			// is not a DataBlock.
			get { return (DataBlock)(object)GetEntity(); }
		}
	}
}
