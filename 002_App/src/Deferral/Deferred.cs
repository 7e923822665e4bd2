/*
 * Holds a factory delegate and runs it on the first read of Value, then returns the stored result
 * on later reads; an implicit conversion lets a Deferred<T> stand wherever a T is expected.
 */
namespace Deferral
{
	using System;
	using System.Runtime.CompilerServices;

	public class Deferred<T>
	{
		private Boolean _isEvaluated;
		private T _value;
		private Func<T> _factory;

		public T Value
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The flag is set only after the factory returns, so if it throws, the next read
				// calls it again.
				if (!_isEvaluated)
				{
					_value = GetFactory().Invoke();
					_isEvaluated = true;
				}

				return _value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Func<T> GetFactory() => _factory;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetFactory(Func<T> value) => _factory = value;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Deferred(Func<T> callback)
		{
			SetFactory(callback);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static implicit operator T(Deferred<T> future) => future.Value;
	}
}
