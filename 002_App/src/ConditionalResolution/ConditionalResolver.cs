/*
 * Picks a result for one fixed input by testing condition delegates and computing the result with
 * the delegate paired with the first condition that holds. Rules are stored keyed by their result
 * delegate, and each configuration call returns the resolver so calls can be chained before
 * Resolve. When no condition holds, the optional default action runs on the input and the default
 * result is returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ConditionalResolution 
{
    public class ConditionalResolver<TIn, TOut>
    {
		#region Fields

		private readonly TIn input;
		private readonly Dictionary<Func<TIn, TOut>, Func<TIn, bool>> rules;
		private TOut defaultResult;
		private Action<TIn> defaultAction;

		#endregion

		#region Instance Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConditionalResolver(TIn input)
		{
			this.rules = new Dictionary<Func<TIn, TOut>, Func<TIn, bool>>();
			this.input = input;
			this.defaultResult = default(TOut);
		}

		#endregion


		#region Configuration

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConditionalResolver<TIn, TOut> AddRule(Func<TIn, bool> func, Func<TIn, TOut> res)
		{
			// The result delegate is the dictionary key, so adding the same result delegate twice
			// throws ArgumentException.
			this.rules.Add(res, func);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConditionalResolver<TIn, TOut> SetDefault(TOut res)
		{
			this.defaultResult = res;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConditionalResolver<TIn, TOut> SetDefaultAndAction(TOut res, Action<TIn> act)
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
			foreach(var dic in this.rules)
			{
				if(dic.Value(this.input))
					return dic.Key(this.input);
			}
			if(defaultAction != null)
				this.defaultAction(this.input);
			return this.defaultResult;
		}

		#endregion

	}
}
