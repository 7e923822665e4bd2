/*
 * Picks a fixed result value for one input by testing conditions in the order they were added and
 * returning the value paired with the first condition that holds. Because the rules sit in a list,
 * the same value may appear in several rules. Each configuration call returns the resolver for
 * chaining. When no condition holds, the optional default action runs on the input and the default
 * result comes back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ValueResolution 
{
	public class ValueResolver<TIn, TOut>
	{
		#region Fields

		private readonly TIn input;
		/// <summary>
		/// Rules in the order added, each pairing a result value with its condition.
		/// </summary>
		private readonly List<KeyValuePair<TOut, Func<TIn, bool>>> rules;
		private TOut defaultResult;
		private Action<TIn> defaultAction;

		#endregion

		#region Instance Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValueResolver(TIn input)
		{
			this.rules = new List<KeyValuePair<TOut, Func<TIn, bool>>>();
			this.input = input;
			// Without SetDefault, Resolve returns default(TOut) when nothing matches, such as 0
			// for int or null for a reference type.
			this.defaultResult = default(TOut);
		}

		#endregion


		#region Configuration

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValueResolver<TIn, TOut> AddRule(Func<TIn, bool> func, TOut res)
		{
			this.rules.Add(new KeyValuePair<TOut, Func<TIn, bool>>(res, func));
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValueResolver<TIn, TOut> SetDefault(TOut res)
		{
			this.defaultResult = res;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValueResolver<TIn, TOut> SetDefaultAndAction(TOut res, Action<TIn> act)
		{
			this.defaultResult = res;
			this.defaultAction = act;
			return this;
		}

		#endregion

		#region Resolution

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TOut Resolve()
		{
			// The first matching rule, in the order added, wins.
			foreach(var dic in this.rules)
			{
				if(dic.Value(this.input))
					return dic.Key;
			}
			if(defaultAction != null)
				this.defaultAction(this.input);
			return this.defaultResult;
		}

		#endregion

	}
}
