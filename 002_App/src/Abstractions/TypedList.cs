/*
 * Linear search returning the first element whose runtime type is assignable to the given type,
 * else default.
 */
using System;
using System.Collections.Generic;

namespace Abstractions;

public abstract class TypedList<T> : List<T>
{
	public T FindAssignable(Type type)
	{
		for (int index = 0; index < Count; index = checked(index + 1))
		{
			T item = this[index];
			if (type.IsAssignableFrom(item.GetType()))
			{
				return this[index];
			}
		}
		return default(T);
	}
}
